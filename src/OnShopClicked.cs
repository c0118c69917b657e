/*
 * Opens the shop screen and unblocks input half a second later.
 */
using UnityEngine;
using DG.Tweening;
using KHD;

public class OnShopClicked : MonoBehaviour {

	void Awake() {
		Messenger.AddListener("OnShopClicked", new Callback(Execute));
	}
	
	private void Execute() {
		GameController.Instance.ui.shopUI.Show();
		DelayedCaller.DelayedCall(0.5f, GameController.Instance.ui.DisBlock);
	}
}
