/*
 * Consumes an upgrade pickup: it hides the pickup, plays a sound and raises SnakeLevel once per
 * upgrade level, 0.05 seconds apart, then checks the challenge goal.
 */
using UnityEngine;

public class OnUpgradeHitBySnake : MonoBehaviour {

	void Awake() {
		Messenger.AddListener<Upgrade, Snake>("OnUpgradeHitBySnake", new Callback<Upgrade, Snake>(Execute));
	}
	
	private void Execute(Upgrade upgrade, Snake snake) {
		upgrade.gameObject.SetActive(false);
		
		GameController.Instance.soundManager.PlaySound("Upgrade");
		for (int i = 0; i < upgrade.Level; i++) {
				DelayedCaller.DelayedCall(i * 0.05f, () => {
				GameController.Instance.SnakeLevel++;
			});
		}

		// Timed just after the last increment; for Level 3, increments fall at 0, 0.05 and 0.1
		// seconds and the check at 0.15.
		DelayedCaller.DelayedCall(upgrade.Level * 0.05f, () => {
			if (GameController.Instance.currentMode == GameMode.Challenge && GameController.Instance.SnakeLevel >= GameController.Instance.challengeDataItem.goalLevel) {
				Messenger.Broadcast("OnChallengeSucceed");
			}
		});
	}
}
