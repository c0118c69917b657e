/*
 * Records a newly unlocked skin: it unlocks the skin in the shop category currently shown and
 * rebuilds the shop, appends its id to that category tier's unlocked list, increments the unlock
 * count and saves.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class OnSkinUnlocked : MonoBehaviour {

	void Awake() {
		Messenger.AddListener<SkinData>("OnSkinUnlocked", new Callback<SkinData>(Execute));
	}
	
	private void Execute(SkinData skinData) {
		// The tier is taken from whichever category is on screen and, cast to int, selects the
		// unlocked list.
		SkinTier tier = GameController.Instance.ui.shopUI.shopCategoryHolder.CurrentShopCategory.tier;
		GameController.Instance.ui.shopUI.shopCategoryHolder.CurrentShopCategory.UnlockSkin(skinData);
		GameController.Instance.ui.shopUI.Setup();
		GameController.Instance.Data.unlockedSkins[(int)tier].Add(skinData.id);
		GameController.Instance.Data.unlockedSkin++;
		GameController.Instance.dataManager.SavePlayerData();
		GameAnalytics.NewDesignEvent("SkinUnlock:" + skinData.id);
	}
}
