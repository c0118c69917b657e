/*
 * Pays for a quick item, either with a rewarded video when the free badge is showing or with coins
 * otherwise, then applies it. ProcessItem cancels any running item effect on the bar and snakes
 * before starting the new one. Timed effects schedule their own undo through DelayedCaller, keyed
 * to the bar or to this handler so that a later item can cancel them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using KHD;
using GameAnalyticsSDK;

public class OnQuickItemClicked : MonoBehaviour {

	void Awake() {
		Messenger.AddListener<QuickItemButton>("OnQuickItemClicked", new Callback<QuickItemButton>(Execute));
	}
	
	private void Execute(QuickItemButton itemButton) {
		StartCoroutine(ExecuteCoroutine(itemButton));
	}

	private IEnumerator ExecuteCoroutine(QuickItemButton itemButton) {
		// An active free badge selects the ad path; otherwise the price is taken in coins.
		if(itemButton.free.gameObject.activeSelf) {
			// Both callbacks are assigned before the video is shown; on failure the screen just
			// closes and no item is granted.
			GameController.Instance.adsManager.OnAdsFailed = () => {
				GameController.Instance.timeScale = 1;
				DelayedCaller.DelayedCall(0.05f, () => {
					GameController.Instance.ui.quickItemUI.Hide();
				}, false, true);
			};
			GameController.Instance.adsManager.OnAdsSucceed = () => {
				GameController.Instance.timeScale = 1;
				DelayedCaller.DelayedCall(0.05f, () => {
					GameController.Instance.ui.quickItemUI.Hide();
					ProcessItem(itemButton.itemType);
					GameController.Instance.adsCounter = 0;
					GameAnalytics.NewDesignEvent("ADS:QuickItemAds");
				}, false, true);
			};
			GameController.Instance.adsManager.ShowRewardedVideo();
			// Time scale returns to 1 after 30 physics steps, whether or not an ad callback has
			// fired by then.
			for(int i=0; i<30; i++) {
                yield return new WaitForFixedUpdate();
            }
			GameController.Instance.timeScale = 1;
		}
		else {
			GameController.Instance.Coin -= GameController.Instance.balanceData.quickItemPrice;
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Coin", GameController.Instance.balanceData.quickItemPrice, "QuickItem", itemButton.itemType.ToString());
			GameController.Instance.timeScale = 1;
			DelayedCaller.DelayedCall(0.05f, () => {
				GameController.Instance.ui.quickItemUI.Hide();
				ProcessItem(itemButton.itemType);
			}, false, true);
		}
	}

	public void ProcessItem(Item.ItemType itemType) {
		FlurryAnalytics.Instance.LogEvent("QuickItem:" + itemType.ToString());
		GameAnalytics.NewDesignEvent("QuickItem:" + itemType.ToString());
		Bar bar = GameController.Instance.bar;

		GameController.Instance.soundManager.PlaySound("Item");
		GameController.Instance.effectManager.PlayEffect("Sparkling", GameController.Instance.bar.transform.position);

		// Sound and sparkle play in any state; only the item effect is skipped outside Playing.
		if (GameController.Instance.currentState != GameState.Playing) {
			return;
		}

		// Cancelling both keys stops the wide-bar shrink (keyed to the bar) and the fever or shoot
		// timers (keyed to this), so only one item effect is active at a time.
		DelayedCaller.KillOf(bar);
		DelayedCaller.KillOf(this);
		bar.ClearItemMode();

		foreach(Snake snake in GameController.Instance.snakes) {
			snake.FeverMode = false;
		}
		bar.Blink();

		switch (itemType) {
		case Item.ItemType.Bar:
			// Widens over 0.3 seconds, then after 20 seconds eases back to the normal size.
			DOTween.To(() => bar.Size, x => bar.Size = x, GameController.Instance.balanceData.barWideSize, 0.3f).SetEase(Ease.OutSine);
			DelayedCaller.DelayedCall(bar, 20f, () => {
				DOTween.To(() => bar.Size, x => bar.Size = x, GameController.Instance.balanceData.barSize, 0.3f).SetEase(Ease.InSine);
			});
			break;
		case Item.ItemType.Fever:
			foreach (Snake snake in GameController.Instance.snakes) {
				snake.FeverMode = true;
			}
			DelayedCaller.DelayedCall(this, 15f, () => {
				foreach (Snake snake in GameController.Instance.snakes) {
					snake.FeverMode = false;
				}
			});
			break;
		case Item.ItemType.Shoot:
			GameController.Instance.bar.ShootMode = true;
			DelayedCaller.DelayedCall(this, 15f, () => {
				GameController.Instance.bar.ShootMode = false;
			});
			break;
		case Item.ItemType.Snake:
			// Unlike the other items, the extra snake has no timer and is not undone.
			GameController.Instance.AddSnake();
			break;
		}
	}
}
