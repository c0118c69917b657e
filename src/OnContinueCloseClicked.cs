/*
 * When the continue screen is closed, cancels every pending delayed call, blocks input and hides
 * the screen, then broadcasts DoShowResult half a second later.
 */
using UnityEngine;
using DG.Tweening;
using KHD;

public class OnContinueCloseClicked : MonoBehaviour {

	void Awake() {
		Messenger.AddListener("OnContinueCloseClicked", new Callback(Execute));
	}
	
	private void Execute() {
		DelayedCaller.KillEvery();
		GameController.Instance.ui.Block();

		GameController.Instance.ui.continueUI.Hide();
		DelayedCaller.DelayedCall(0.5f, () => {
			Messenger.Broadcast("DoShowResult");
		});
	}
}
