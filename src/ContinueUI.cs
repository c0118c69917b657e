using UnityEngine;

public class ContinueUI : UIComponent
{
    public UIButton closeButton;
    public UIButton continueButton;

    void Awake()
    {
        closeButton.OnButtonClicked = () => {
            Messenger.Broadcast("OnContinueCloseClicked");
        };

        // DoContinueGame shows the rewarded video and continues when it is watched.
        continueButton.OnButtonClicked = () => {
            Messenger.Broadcast("DoContinueGame");
        };
    }

    public override void Reset()
    {
    }
}
