/*
 * Moves the shop's selection mark: it deselects the item for the old current skin, makes the given
 * skin current, then selects the item that GetCurrentSkinItem now returns, so the order of these
 * steps matters.
 */
using UnityEngine;
using GameAnalyticsSDK;

public class OnSkinChanged : MonoBehaviour {

	void Awake() {
		Messenger.AddListener<SkinData>("OnSkinChanged", new Callback<SkinData>(Execute));
	}
	
	private void Execute(SkinData skinData) {
		GameController.Instance.ui.shopUI.GetCurrentSkinItem().Selected = false;
		GameController.Instance.CurrentSkinData = skinData;
		GameController.Instance.ui.shopUI.GetCurrentSkinItem().Selected = true;
		GameAnalytics.NewDesignEvent("ChangeSkin:" + skinData.id);
	}
}
