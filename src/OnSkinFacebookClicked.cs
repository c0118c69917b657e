/*
 * Opens the Facebook page and, 1.5 seconds later, offers a one-time skin roll unless that reward
 * was already claimed. The rolled skin is stored in slot 1 of the tier-0 unlocked list, the reward
 * flag is set and the data is saved; input is unblocked 2 seconds after the popup opens.
 */
using UnityEngine;
using KHD;

public class OnSkinFacebookClicked : MonoBehaviour {

	void Awake() {
	}
	
	public void Execute() {
		GameController.Instance.ui.Block();
		GameController.Instance.socialManager.OpenFaceBook();
		DelayedCaller.DelayedCall(1.5f, () => {
			if(GameController.Instance.Data.facebookRewarded) {
				GameController.Instance.ui.DisBlock();
				return;
			}
			GameController.Instance.ui.skinPopupUI.Show();
			GameController.Instance.ui.skinPopupUI.OnRollFinished = (skinData) => {
				GameController.Instance.ui.shopUI.UnlockFacebook(skinData);
				GameController.Instance.Data.unlockedSkins[0].ids[1] = skinData.id;
				GameController.Instance.Data.facebookRewarded = true;
				GameController.Instance.dataManager.SavePlayerData();
			};
			DelayedCaller.DelayedCall(2f, GameController.Instance.ui.DisBlock);
		});
	}
}
