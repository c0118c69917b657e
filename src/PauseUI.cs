/*
 * Pauses the game and shows this panel when an "OnGameFocusIn" message arrives during play, and
 * the play button hides the panel and then resumes the game.
 */
using UnityEngine;

public class PauseUI : UIComponent
{
    public UIButton playButton;

    private void Awake()
    {
        Messenger.AddListener("OnGameFocusIn", () =>
        {
            // Only a Playing state triggers this, so a focus message in other states leaves the
            // panel hidden.
            if (GameController.Instance.currentState == GameState.Playing)
            {
                GameController.Instance.Pause();
                Show();
            }
        });

        playButton.OnButtonClicked = () =>
        {
            Hide();
            GameController.Instance.Resume();
        };
    }

    public override void Show()
    {
        Fade(1, 0, 0);
    }

    public override void Hide()
    {
        Fade(0, 0, 0);
    }

    public override void Reset()
    {

    }
}
