/*
 * Returns to the home screen on DoStartHome. It cancels pending delayed calls, sets the Home
 * state, shows the home and coin UI, and fades in from a fully opaque fader over half a second,
 * keeping input blocked until the fade ends.
 */
using UnityEngine;

public class DoStartHome : MonoBehaviour
{
    private void Awake()
    {
        Messenger.AddListener("DoStartHome", Execute);
    }

    private void Execute()
    {
        DelayedCaller.KillEvery();

        GameController.Instance.currentState = GameState.Home;
        GameController.Instance.ui.Block();

        GameController.Instance.ui.fader.Alpha = 1;

        GameController.Instance.ui.homeUI.Show();
        GameController.Instance.ui.homeUI.Alpha = 1;

        GameController.Instance.ui.coinUI.ShowImmediately();

        GameController.Instance.ui.fader.FadeIn(0.5f);
        DelayedCaller.DelayedCall(0.5f, () =>
        {
            GameController.Instance.ui.DisBlock();
        });
    }
}
