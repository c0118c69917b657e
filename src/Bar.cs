/*
 * Drives the player paddle: while active and pressed it follows the horizontal mouse drag,
 * measured from where the press began and clamped to the play width. FixedUpdate flickers the
 * sprite and spawns bullets in shoot mode, and trigger contacts bounce snakes or broadcast
 * collected items. Awake caches the sprite renderer, collider and starting position, so Size,
 * ShootMode, Reset and the trigger dip all rely on Awake having run first.
 */
using UnityEngine;
using DG.Tweening;

public class Bar : MonoBehaviour {

	public const string ON_ITEM_COLLECTED = "OnItemCollected";

	public GameObject guide;
	public enum BarState {
		Active,
		Inactive,
	}

	public BarState currentState = BarState.Inactive;

	private bool shootMode = false;
	public bool Pressed {
		get {
			return pressed;
		}
	}
	private bool pressed = false;
	private SpriteRenderer spriteRenderer;
	private BoxCollider2D boxCollider;

	public float Size {
		get {
			return spriteRenderer.size.x;
		}
		set {
			// Sprite and collider widths are kept equal so the hit area always matches what is
			// drawn; the height is fixed at 0.35.
			spriteRenderer.size = new Vector2(value, 0.35f);
			boxCollider.size = new Vector2(value, 0.35f);
		}
	}

	public bool ShootMode {
		get {
			return shootMode;
		}
		set {
			// Resetting to white means turning shoot mode off never leaves the bar stuck yellow
			// partway through the flicker.
			spriteRenderer.color = Color.white;
			shootMode = value;
		}
	}

	public float X {
		get {
			return transform.position.x;
		}
		set {
			transform.position = new Vector3(value, transform.position.y, transform.position.z);
		}
	}

	void Awake() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		boxCollider = GetComponent<BoxCollider2D>();
		// Its y is the rest height that the hit dip in OnTriggerEnter2D returns to.
		initialPosition = transform.position;
	}

	public void Reset() {
		currentState = BarState.Inactive;
		spriteRenderer.color = Color.white;
		X = 0;
		counter = 0;
		Size = GameController.Instance.balanceData.barSize;
		guide.SetActive(false);
	}

	public void ClearItemMode() {
		// Kills colour tweens and the delayed calls keyed to this bar, such as the wide-bar
		// shrink, before restoring the default size and leaving shoot mode.
		DOTween.Kill(spriteRenderer, false);
		DelayedCaller.KillOf(this);
		Size = GameController.Instance.balanceData.barSize;
		ShootMode = false;
	}

	public void AddSnake(Snake snake) {
		snake.transform.parent = transform;
		snake.transform.localPosition = new Vector3(0, 0.5f, 0);
	}

	private float pressedBarX;
	private float pressedMouseX;
	Vector3 initialPosition;
	float target;
	void Update() {
		Vector3 mousePosition = GameController.Instance.gameCamera.CameraComponent.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 1f));
		// Starting point
		if (Input.GetMouseButtonDown(0)) {
			// A press while the quick item screen is open is ignored, so pressed stays false and
			// the bar does not move.
			if (GameController.Instance.ui.quickItemUI.Visible) return;
			if (!pressed) {
				pressed = true;
				GameController.Instance.ui.playUI.quickHand.StopAnimation();
			}
			// Movement is relative: the bar keeps its offset from the press point rather than
			// jumping under the cursor.
			pressedBarX = X;
			pressedMouseX = mousePosition.x;
		}

		if (Input.GetMouseButtonUp(0) && pressed) {
			pressed = false;
			GameController.Instance.ui.playUI.quickHand.StartAnimation();
		}

		if (currentState == BarState.Active && pressed) {
			float delta = mousePosition.x - pressedMouseX;
			// A drag of 2 world units moves the bar 3.
			delta *= 1.5f;
			target = pressedBarX + delta;

			// 5.4 is the half-width the bar centre may reach, less half the bar; with Size 2, left
			// is 4.4 and the centre stays within -4.4 to 4.4.
			float left = 5.4f - (Size / 2.0f);

			if (target < -left) {
				// Re-anchoring at the edge makes a drag back move the bar at once, instead of
				// first unwinding the overshoot.
				pressedMouseX = mousePosition.x;
				pressedBarX = -left;
				target = -left;
			}
			if (target > left) {
				pressedMouseX = mousePosition.x;
				pressedBarX = left;
				target = left;
			}

			// Apply movement with fps sensitivity
			float fpsDependency = Time.deltaTime / 0.016666668f;
			X = Mathf.Lerp(X, target, 0.97f * fpsDependency);
		}
	}

	int counter = 0;
	void FixedUpdate() {
		// Counts fixed steps and is set back to 0 in Reset; it paces bullet spawning.
		counter++;

		if (ShootMode) {
			// Swapping the colour every fixed step produces the shoot-mode flicker.
			if (spriteRenderer.color == Color.yellow) {
				spriteRenderer.color = Color.white;
			}
			else {
				spriteRenderer.color = Color.yellow;
			}
			
			// One bullet every fifth fixed step, spawned 1 unit above the bar.
			if (counter % 5 == 0) {
				GameObject bullet = Instantiate(GameController.Instance.bulletPrefab);
				bullet.transform.position = transform.position + new Vector3(0, 1, 0);
			}
		}
	}

	void OnTriggerEnter2D(Collider2D collision) {
		if (collision.gameObject.tag == "Snake") {
			Snake snake = collision.GetComponent<Snake>();
			// The bounce points from a spot half the bar width below its centre to the snake, so
			// hits nearer the ends leave at a wider angle; with Size 2 and the snake at offset (1,
			// 0.5), the velocity is (1, 1.5).
			snake.Velocity = snake.transform.position - (transform.position + new Vector3(0, -Size * 0.5f, 0));
			GameController.Instance.soundManager.PlaySound("Bounce");
			// A zero-length tween drops the bar 0.2 at once, and the next one eases it back over
			// 0.15 seconds.
			transform.DOLocalMoveY(initialPosition.y - 0.2f, 0).SetEase(Ease.InSine);
			transform.DOLocalMoveY(initialPosition.y, 0.15f).SetEase(Ease.OutSine);
		}
		if (collision.gameObject.tag == "Item") {
			Item item = collision.GetComponent<Item>();
			// The bar only announces the pickup; listeners to ON_ITEM_COLLECTED apply it.
			Messenger.Broadcast<Item>(ON_ITEM_COLLECTED, item);
			transform.DOLocalMoveY(initialPosition.y - 0.2f, 0).SetEase(Ease.InSine);
			transform.DOLocalMoveY(initialPosition.y, .15f).SetEase(Ease.OutSine);
		}
	}

	public void Blink() {
		spriteRenderer.color = Color.white;
		// Ten yoyo loops of 0.05 seconds give five fade-out-and-back flashes over 0.5 seconds,
		// ending fully opaque because the loop count is even.
		spriteRenderer.DOFade(0, 0.05f).SetLoops(10, LoopType.Yoyo);
	}
}
