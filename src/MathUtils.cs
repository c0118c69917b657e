using System;

public static class MathUtils
{
    /// <summary>
    /// Rounds to the nearest int, so float error does not cut a value short (2.99f * 100 gives 299).
    /// </summary>
    public static int ToInt(float value)
    {
        return (int)Math.Round(value);
    }
}
