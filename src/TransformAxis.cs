/// <summary>
/// Axes a transform can be turned about; GameScene sets Z on the shine's TransformRotater.
/// </summary>
public enum TransformAxis
{
    X,
    Y,
    Z
}
