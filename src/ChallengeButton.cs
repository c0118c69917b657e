public class ChallengeButton : UIButton
{
}
