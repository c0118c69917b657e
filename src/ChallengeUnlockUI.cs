/// <summary>
/// A notice panel whose close button hides it; Reset does nothing.
/// </summary>
public class ChallengeUnlockUI : UIComponent
{
    public UIButton closeButton;

    void Awake()
    {
        closeButton.OnButtonClicked = Hide;
    }

    public override void Reset()
    {
    }
}
