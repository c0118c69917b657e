/*
 * Spends the current tier price on a random skin roll. With too few coins it only makes the coin
 * display beep; otherwise it deducts the price, opens the roll popup and passes the rolled skin on
 * as OnSkinUnlocked.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class OnShopBuyClicked : MonoBehaviour {

	void Awake() {
		Messenger.AddListener("OnShopBuyClicked", new Callback(Execute));
	}
	
	private void Execute() {
		if(GameController.Instance.Coin < GameController.Instance.ui.shopUI.CurrentTierPrice) {
			GameController.Instance.ui.coinUI.Beep();
			return;
		}
		GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coin", GameController.Instance.ui.shopUI.CurrentTierPrice, "Skin", "Skin");
		GameController.Instance.Coin -= GameController.Instance.ui.shopUI.CurrentTierPrice;
		GameController.Instance.ui.Block();
		GameController.Instance.ui.skinPopupUI.Show();
		GameController.Instance.ui.skinPopupUI.OnRollFinished = (skinData) => {
			Messenger.Broadcast<SkinData>("OnSkinUnlocked", skinData);
		};

		// Input is unblocked after a fixed 2 seconds, independent of when the roll finishes.
		DelayedCaller.DelayedCall(2f, GameController.Instance.ui.DisBlock);
	}
}
