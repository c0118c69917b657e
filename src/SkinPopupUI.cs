/*
 * A popup that animates in, rolls through random locked skins and reveals the final pick. Show
 * hides both buttons, fades in, slides the holder from 600 down to 100 and starts RollSkin. The
 * roll reports its last skin through OnRollFinished, and the use button broadcasts that skin as
 * the chosen one before Hide fades the popup and slides it out.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

public class SkinPopupUI : UIComponent
{
	public const string ON_SKIN_UNLOCKED = "OnSkinUnlocked";

	public GameObject holder;
	public UIButton closeButton;
	public UIButton useButton;
	public Image icon;
	public System.Action<SkinData> OnRollFinished;

	private SkinData skinData;

	void Awake() {
		closeButton.OnButtonClicked = Hide;
		useButton.OnButtonClicked = () => {
			Messenger.Broadcast<SkinData>("OnSkinChanged", skinData);
			Hide();
		};
	}

	public override void Reset() {

	}

	public override void Show() {
		gameObject.SetActive(true);
		// Zero-duration scale tweens collapse the buttons, so they appear only when the roll ends.
		closeButton.transform.DOScale(0, 0);
		useButton.transform.DOScale(0, 0);
		Fade(1, 0.25f);
		holder.transform.localPosition = new Vector2(0, 600);
		holder.transform.DOLocalMoveY(100, 0.5f).SetEase(Ease.OutBack);
		StartCoroutine(RollSkin());
	}

	public IEnumerator RollSkin() {
		SkinData[] lockedSkins = GameController.Instance.GetLockedSkinDatas();
		skinData = null;

		// The wait grows by 10% each step from 0.01 until it reaches 0.2, which takes 32 picks.
		float interVal = 0.01f;
		// With no locked skin left nothing is picked, and the roll ends with no skin.
		while(interVal < 0.2f && lockedSkins.Length > 0) {
			yield return new WaitForSeconds(interVal);
			// Picks may repeat, and the last pick is the one unlocked.
			skinData = lockedSkins[Random.Range(0, lockedSkins.Length)];
			Sprite s = skinData.largeSprite;
			icon.sprite = s;
			// Sizes the image to the sprite's pixel rect so skins of different sizes are not
			// stretched.
			icon.GetComponent<RectTransform>().sizeDelta = new Vector2(s.rect.width, s.rect.height);
			interVal *= 1.1f;

			GameController.Instance.soundManager.PlaySound("Roll");
		}

		GameController.Instance.soundManager.PlaySound("Unlock");
		closeButton.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
		useButton.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);

		if (OnRollFinished != null) {
			OnRollFinished(skinData);
		}

	}

	public override void Hide()
	{
		Fade(0, 0.25f, 0.25f);
		holder.transform.DOLocalMoveY(600, 0.5f).SetEase(Ease.InBack);
	}
}
