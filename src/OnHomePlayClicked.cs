/*
 * When the home play message arrives, the inherited StartExecute runs a coroutine that cancels
 * delayed calls and blocks input. After 0.3 seconds it hides the home screen by zeroing its alpha
 * and broadcasts DoStartNormalMode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OnHomePlayClicked : CoroutineCommand {

	void Awake() {
		Messenger.AddListener("OnHomePlayClicked", new Callback(StartExecute));
	}
	
	protected override IEnumerator Execute() {
		DelayedCaller.KillEvery();
		GameController.Instance.ui.Block();

		yield return new WaitForSeconds(0.3f);

		GameController.Instance.ui.homeUI.Alpha = 0;
		
		Messenger.Broadcast("DoStartNormalMode");
	}
}
