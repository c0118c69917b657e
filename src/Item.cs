using UnityEngine;

/// <summary>
/// An item dropped by an octa block; it falls, and the bar catches it (OnItemCollected).
/// </summary>
public class Item : MonoBehaviour
{
	public enum ItemType
	{
		Bar,
		Fever,
		Shoot,
		Snake,
	}

	public ItemType itemType;

	void Awake()
	{
		itemType = (ItemType)Random.Range(0, 4);
		GetComponent<Rigidbody2D>().velocity = new Vector2(0, -4f);
	}

	void Update()
	{
		// Missed by the bar and gone below the screen.
		if (transform.position.y < -10f)
			Destroy(gameObject);
	}
}
