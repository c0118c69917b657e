using UnityEngine;

/// <summary>
/// The challenge list: button i starts challengeData.items[i] and is open once the challenges
/// before it are cleared.
/// </summary>
public class ChallengeUI : UIComponent
{
    public UITextButton[] itemButtons;
    public UIButton backButton;

    void Awake()
    {
        for (int i = 0; i < itemButtons.Length; ++i)
        {
            int index = i;
            // "DoReset" goes first so the challenge starts on a cleared board.
            itemButtons[i].OnButtonClicked = () => {
                GameController.Instance.ui.Block();
                Messenger.Broadcast("DoReset");
                Messenger.Broadcast<ChallengeDataItem>("DoStartChallengeMode", GameController.Instance.challengeData.items[index]);
            };
        }

        backButton.OnButtonClicked = Hide;
    }

    public override void Reset()
    {
        ChallengeDataItem[] items = GameController.Instance.challengeData.items;
        int cleared = GameController.Instance.Data.challengeCleared;
        for (int i = 0; i < itemButtons.Length; ++i)
        {
            itemButtons[i].text.text = "x" + items[i].goalLevel;
            itemButtons[i].Enabled = i <= cleared;
        }
    }

    public override void Show()
    {
        Reset();
        base.Show();
    }
}
