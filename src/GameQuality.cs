/// <summary>
/// Four quality levels listed from Low to Best; Low is the default.
/// </summary>
public enum GameQuality
{
    Low,
    Medium,
    High,
    Best
}
