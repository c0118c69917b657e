/*
 * Runs the death flow. It cancels pending delayed calls, sets the Died state, clears bar items,
 * hides quick items and blocks the UI. After 0.5 s it chooses between the continue offer and the
 * result screen.
 */
using UnityEngine;

public class OnDied : MonoBehaviour
{
    void Awake()
    {
        Messenger.AddListener("OnDied", Execute);
    }

    void Execute()
    {
        DelayedCaller.KillEvery();

        GameController.Instance.currentState = GameState.Died;
        GameController.Instance.bar.ClearItemMode();
        GameController.Instance.ui.quickItemUI.Hide();
        GameController.Instance.ui.Block();

        DelayedCaller.DelayedCall(0.5f, () =>
        {
            // Normal
            if (GameController.Instance.currentMode == GameMode.Normal)
            {
                // In Normal mode, a continue is offered only when all three hold: the score is
                // below the best, the player has not continued yet, and a rewarded video is ready.
                // A new best score goes straight to results.
                if (GameController.Instance.Score < GameController.Instance.Data.bestScore && GameController.Instance.continued == false && GameController.Instance.adsManager.GetRewardedVideoAvailable())
                {
                    Messenger.Broadcast("DoShowContinue");
                }
                else
                {
                    Messenger.Broadcast("DoShowResult");
                }
            }
            // Others
            else
            {
                // Other modes drop the best-score condition and check only the continue flag and
                // video availability.
                if (GameController.Instance.continued == false && GameController.Instance.adsManager.GetRewardedVideoAvailable())
                {
                    Messenger.Broadcast("DoShowContinue");
                }
                else
                {
                    Messenger.Broadcast("DoShowResult");
                }
            }
        });
        
    }
}
