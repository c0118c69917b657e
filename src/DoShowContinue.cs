/*
 * On DoShowContinue, cancels pending delayed calls, enters the Continue state with the bar
 * inactive and shows the continue screen, keeping UI input blocked for half a second.
 */
using UnityEngine;

public class DoShowContinue : MonoBehaviour
{
    private void Awake()
    {
        Messenger.AddListener("DoShowContinue", Execute);
    }

    public void Execute()
    {
        DelayedCaller.KillEvery();

        GameController.Instance.currentState = GameState.Continue;
        GameController.Instance.bar.currentState = Bar.BarState.Inactive;

        GameController.Instance.ui.Block();

        GameController.Instance.ui.continueUI.Show();

        DelayedCaller.DelayedCall(0.5f, GameController.Instance.ui.DisBlock);
    }
}
