using UnityEngine;

/// <summary>
/// Shot up by the bar in shoot mode; the first block it meets takes one hit.
/// </summary>
public class Bullet : MonoBehaviour
{
	private Rigidbody2D body;
	private bool used = false;

	void Awake()
	{
		body = GetComponent<Rigidbody2D>();
		body.velocity = new Vector2(0, 20f);
	}

	void Update()
	{
		if (transform.position.y > 10f)
			Destroy(gameObject);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (used)
			return;

		Block block = other.GetComponent<Block>();
		if (block != null)
			block.Hit(transform.position, body.velocity);

		if (block != null || other.GetComponent<StoneBlock>() != null)
		{
			used = true;
			Destroy(gameObject);
		}
	}
}
