using UnityEngine;

/// <summary>
/// The result screen's row of small buttons.
/// </summary>
public class ButtonHolder : MonoBehaviour
{
    public UIButton homeButton;
    public UIButton restoreButton;
    public UIButton facebookButton;
    public UIButton weiboButton;

    void Awake()
    {
        // Back to the home screen the way the launch gets there.
        homeButton.OnButtonClicked = () => {
            GameController.Instance.ui.Block();
            Messenger.Broadcast("DoReset");
            Messenger.Broadcast("DoStartHome");
        };
    }

    public void Reset()
    {
        homeButton.Enabled = true;
    }
}
