/// <summary>
/// A UI panel holding one icon image; its Reset does nothing.
/// </summary>
public class ChallengeIconUI : UIComponent
{
    public override void Reset()
    {
    }
}
