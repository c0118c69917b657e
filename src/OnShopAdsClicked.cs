/*
 * Shows a rewarded video from the shop half a second after blocking input. Success grants and
 * saves the configured coin reward; either outcome unblocks the input.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class OnShopAdsClicked : MonoBehaviour {

	void Awake() {
		Messenger.AddListener("OnShopAdsClicked", new Callback(Execute));
	}
	
	private void Execute() {
		GameController.Instance.ui.Block();
		// The callbacks are set before the delayed show, so they are already in place when the ad
		// result arrives.
		GameController.Instance.adsManager.OnAdsSucceed = () => {
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, "Coin", GameController.Instance.balanceData.shopAdRewardCoin, "Reward", "Coin");
			GameAnalytics.NewDesignEvent("ADS:RewardedAds");
            GameController.Instance.Coin += GameController.Instance.balanceData.shopAdRewardCoin;
			GameController.Instance.dataManager.SavePlayerData();
			GameController.Instance.ui.DisBlock();
		};
		GameController.Instance.adsManager.OnAdsFailed = () => {
			GameController.Instance.ui.DisBlock();
		};
		DelayedCaller.DelayedCall(0.5f, () => {
			GameController.Instance.adsManager.ShowRewardedVideo();
		});
	}
}
