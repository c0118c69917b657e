/// <summary>
/// A way to the challenge list: it works only once a run has reached level 5; before that a tap
/// beeps.
/// </summary>
public class ChallengeButton : UIButton
{
    protected override void Click()
    {
        if (GameController.Instance.Data.challengeUnlocked)
            base.Click();
        else
            GameController.Instance.soundManager.PlaySound("Beep");
    }
}
