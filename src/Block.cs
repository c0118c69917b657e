using DG.Tweening;
using TMPro;
using UnityEngine;

/// <summary>
/// A breakable block: each hit takes one life, and the last one breaks it.
/// </summary>
public class Block : MonoBehaviour
{
	public enum BlockType
	{
		Normal,
		// Drops an item when it breaks.
		OctaBlock,
	}

	public const string ON_BLOCK_DESTROYED = "OnBlockDestroyed";

	public BlockType blockType = BlockType.Normal;
	public TextMeshProUGUI lifeText;
	// Run once when the block breaks, after ON_BLOCK_DESTROYED.
	public System.Action OnDestroyActions;

	private int life = 1;
	private bool destroyed = false;

	public int Life
	{
		get { return life; }
		set
		{
			life = value;
			lifeText.text = value.ToString();
		}
	}

	public void Hit(Vector2 contact, Vector2 velocity)
	{
		if (destroyed)
			return;

		Life--;
		lifeText.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		lifeText.transform.DOScale(1f, 0.2f).SetEase(Ease.OutSine);

		if (life > 0)
			return;

		destroyed = true;
		Messenger.Broadcast<Block>(ON_BLOCK_DESTROYED, this);
		if (OnDestroyActions != null)
			OnDestroyActions();

		GameController.Instance.effectManager.PlayEffect("Destroy", transform.position);
		DOTween.Kill(lifeText.transform);
		// Hidden at once so nothing meets it before it goes at the end of the frame.
		gameObject.SetActive(false);
		Destroy(gameObject);
	}
}
