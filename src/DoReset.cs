/*
 * Handles the DoReset message by cancelling every pending delayed call, setting the state to
 * Ready, and resetting the controller, UI and bar to level 1 with the drag guide shown.
 */
using UnityEngine;

public class DoReset : MonoBehaviour
{
    private void Awake()
    {
        Messenger.AddListener("DoReset", Execute);
    }

    public void Execute()
    {
        DelayedCaller.KillEvery();

        GameController.Instance.currentState = GameState.Ready;
        GameController.Instance.Reset();
        GameController.Instance.ui.Reset();
        GameController.Instance.ui.HideAll();
        GameController.Instance.ui.playUI.SetLevel(1);
        GameController.Instance.ui.playUI.dragGuide.Show();
        GameController.Instance.bar.Reset();
    }
}
