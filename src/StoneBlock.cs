using DG.Tweening;
using UnityEngine;

/// <summary>
/// A block that never breaks; the snake only bounces off it.
/// </summary>
public class StoneBlock : MonoBehaviour
{
	public void Hit(Vector2 contact, Vector2 velocity)
	{
		GameController.Instance.soundManager.PlaySound("Bounce");
		// Shrinks and comes back, so the punch never grows into the snake.
		transform.localScale = new Vector3(0.9f, 0.9f, 1f);
		transform.DOScale(1f, 0.1f).SetEase(Ease.OutSine);
	}
}
