using UnityEngine;

/// <summary>
/// The ball. It flies at a constant speed, bounces off walls, blocks and the bar, and tells the
/// commands what it hits.
/// </summary>
public class Snake : MonoBehaviour
{
	public enum SnakeStatus
	{
		Active,
		Hold,
		Freeze,
	}

	// World units per second at Speed 1.
	const float BASE_SPEED = 12f;

	public const string ON_BLOCK_HIT_BY_SNAKE = "OnBlockHitBySnake";
	public const string ON_STONE_BLOCK_HIT_BY_SNAKE = "OnStoneBlockHitBySnake";
	// Spelled as OnCoinHitBySnake listens.
	public const string ON_COIN_HIT_BY_SNAKE = "OnCoindHitBySnake";
	public const string ON_UPGRADE_HIT_BY_SNAKE = "OnUpgradeHitBySnake";
	public const string ON_DEADZONE_HIT_BY_SNAKE = "OnDeadzoneHitBySnake";

	public Block targetBlock;

	private Rigidbody2D body;
	private SpriteRenderer spriteRenderer;
	private SnakeStatus status = SnakeStatus.Hold;
	// The velocity to fly at while Active; kept while held, so Active resumes it.
	private Vector2 velocity;
	private Vector2 lastVelocity;
	private int level = 1;
	private float speed = 1f;
	private bool feverMode = false;
	private Color color = Color.white;

	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	void FixedUpdate()
	{
		if (status != SnakeStatus.Active)
		{
			body.velocity = Vector2.zero;
			return;
		}

		// Bounces turn the snake but never change its speed. A too flat course is tilted, so the
		// snake cannot bounce between the walls for ever.
		Vector2 direction = body.velocity.sqrMagnitude > 0 ? body.velocity.normalized : velocity.normalized;
		if (direction == Vector2.zero)
			return;
		if (Mathf.Abs(direction.y) < 0.2f)
			direction.y = direction.y < 0 ? -0.2f : 0.2f;
		Velocity = direction;

		// Recorded before this step's contacts, so a hit sees the velocity it came in with.
		lastVelocity = velocity;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		if (status != SnakeStatus.Active || GameController.Instance.currentState != GameState.Playing)
			return;

		Vector2 contact = collision.contacts[0].point;

		Block block = collision.gameObject.GetComponent<Block>();
		if (block != null)
			Messenger.Broadcast<Block, Snake, Vector2, Vector2>(ON_BLOCK_HIT_BY_SNAKE, block, this, contact, lastVelocity);

		StoneBlock stoneBlock = collision.gameObject.GetComponent<StoneBlock>();
		if (stoneBlock != null)
			Messenger.Broadcast<StoneBlock, Snake, Vector2, Vector2>(ON_STONE_BLOCK_HIT_BY_SNAKE, stoneBlock, this, contact, lastVelocity);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (status != SnakeStatus.Active || GameController.Instance.currentState != GameState.Playing)
			return;

		Coin coin = other.GetComponent<Coin>();
		if (coin != null)
			Messenger.Broadcast<Coin, Snake>(ON_COIN_HIT_BY_SNAKE, coin, this);

		Upgrade upgrade = other.GetComponent<Upgrade>();
		if (upgrade != null)
			Messenger.Broadcast<Upgrade, Snake>(ON_UPGRADE_HIT_BY_SNAKE, upgrade, this);

		if (other.gameObject.tag == "Deadzone")
			Messenger.Broadcast<Snake>(ON_DEADZONE_HIT_BY_SNAKE, this);
	}

	/// <summary>
	/// Hold and Freeze stop the snake where it is; Active flies on at the kept velocity.
	/// </summary>
	public SnakeStatus Status
	{
		get { return status; }
		set
		{
			status = value;
			body.velocity = status == SnakeStatus.Active ? velocity : Vector2.zero;
		}
	}

	/// <summary>
	/// Only the direction of a new value counts; the speed is always Speed times BASE_SPEED.
	/// </summary>
	public Vector2 Velocity
	{
		get { return body.velocity; }
		set
		{
			velocity = value.normalized * speed * BASE_SPEED;
			if (status == SnakeStatus.Active)
				body.velocity = velocity;
		}
	}

	public Vector2 LastVelocity
	{
		get { return lastVelocity; }
	}

	public int Level
	{
		get { return level; }
		set
		{
			level = value;
			// Grows with its level, up to one and a half times at level 11.
			float scale = 1f + Mathf.Min(level - 1, 10) * 0.05f;
			transform.localScale = new Vector3(scale, scale, 1f);
		}
	}

	public float Speed
	{
		get { return speed; }
	}

	public Color Color
	{
		get { return color; }
		set
		{
			color = value;
			if (!feverMode)
				spriteRenderer.color = value;
		}
	}

	/// <summary>
	/// A fever snake breaks every block in one hit and goes on through; it shows red.
	/// </summary>
	public bool FeverMode
	{
		get { return feverMode; }
		set
		{
			feverMode = value;
			spriteRenderer.color = value ? Color.red : color;
		}
	}

	public void Explode()
	{
		GameController.Instance.effectManager.PlayEffect("Explode", transform.position);
		Status = SnakeStatus.Freeze;
		gameObject.SetActive(false);
	}
}
