using TMPro;
using UnityEngine;

/// <summary>
/// The board part of the scene: the bar, the block holder, the walls and deadzone, and the board's
/// prefabs.
/// </summary>
public static partial class GameScene
{
	/// <summary>
	/// Builds the root "Board", returned inactive for the caller to activate, and the board prefabs under
	/// `prefabs`; sets gc.bar, gc.blockHolder, gc.snakePrefab, gc.itemPrefab, gc.bulletPrefab and
	/// gc.hitMaterial.
	/// </summary>
	static GameObject BuildBoard(GameController gc, Transform prefabs)
	{
		GameObject board = Root("Board");
		Transform root = board.transform;

		// The bar: a trigger the snake bounces off, with the launch guide above it.
		SpriteRenderer barSprite = BoardSprite("bar", root, new Vector2(2f, 0.35f), Color.white);
		barSprite.transform.position = new Vector3(0, -7f, 0);
		BoardBox(barSprite.gameObject, new Vector2(2f, 0.35f), true);
		Bar bar = barSprite.gameObject.AddComponent<Bar>();
		bar.guide = BoardSprite("guide", barSprite.transform, new Vector2(0.1f, 3f), Color.white).gameObject;
		bar.guide.transform.localPosition = new Vector3(0, 2f, 0);
		gc.bar = bar;

		// Walls just outside the visible width of 10.8, a ceiling at the top of the screen and a
		// deadzone below the bar.
		BoardBox(Node("leftWall", root), new Vector2(1f, 30f), false).transform.position = new Vector3(-5.9f, 0, 0);
		BoardBox(Node("rightWall", root), new Vector2(1f, 30f), false).transform.position = new Vector3(5.9f, 0, 0);
		BoardBox(Node("ceiling", root), new Vector2(12.8f, 1f), false).transform.position = new Vector3(0, 10.1f, 0);
		GameObject deadzone = BoardBox(Node("deadzone", root), new Vector2(20f, 1f), true).gameObject;
		deadzone.transform.position = new Vector3(0, -9.5f, 0);
		deadzone.tag = "Deadzone";

		// Prefabs.
		GameObject snake = BoardSprite("snake", prefabs, new Vector2(0.5f, 0.5f), Color.white).gameObject;
		snake.tag = "Snake";
		snake.AddComponent<Rigidbody2D>();
		snake.AddComponent<CircleCollider2D>().radius = 0.25f;
		snake.AddComponent<Snake>();
		gc.snakePrefab = snake;

		GameObject item = BoardMover("item", prefabs, new Vector2(0.8f, 0.8f), Color.cyan);
		item.tag = "Item";
		item.AddComponent<Item>();
		gc.itemPrefab = item;

		GameObject bullet = BoardMover("bullet", prefabs, new Vector2(0.15f, 0.4f), Color.yellow);
		bullet.AddComponent<Bullet>();
		gc.bulletPrefab = bullet;

		GameObject block = BoardBox(BoardSprite("block", prefabs, new Vector2(1.5f, 1.5f), Color.white).gameObject, new Vector2(1.5f, 1.5f), false).gameObject;
		Block blockComponent = block.AddComponent<Block>();
		blockComponent.lifeText = Text("lifeText", block.transform, "1");

		GameObject stoneBlock = BoardBox(BoardSprite("stoneBlock", prefabs, new Vector2(1.5f, 1.5f), Color.gray).gameObject, new Vector2(1.5f, 1.5f), false).gameObject;
		stoneBlock.AddComponent<StoneBlock>();

		GameObject coin = BoardBox(BoardSprite("coin", prefabs, new Vector2(0.6f, 0.6f), Color.yellow).gameObject, new Vector2(0.6f, 0.6f), true).gameObject;
		coin.AddComponent<Coin>();

		GameObject upgrade = BoardBox(BoardSprite("upgrade", prefabs, new Vector2(0.8f, 0.8f), Color.green).gameObject, new Vector2(0.8f, 0.8f), true).gameObject;
		Upgrade upgradeComponent = upgrade.AddComponent<Upgrade>();
		upgradeComponent.levelText = Text("levelText", upgrade.transform, "+1");

		// The block holder lays its rows from these prefabs.
		BlockHolder blockHolder = Node<BlockHolder>("blockHolder", root);
		blockHolder.blockPrefab = block;
		blockHolder.stoneBlockPrefab = stoneBlock;
		blockHolder.coinPrefab = coin;
		blockHolder.upgradePrefab = upgrade;
		gc.blockHolder = blockHolder;

		gc.hitMaterial = new Material();
		return board;
	}

	static SpriteRenderer BoardSprite(string name, Transform parent, Vector2 size, Color color)
	{
		SpriteRenderer spriteRenderer = Node<SpriteRenderer>(name, parent);
		spriteRenderer.sprite = BlankSprite;
		spriteRenderer.size = size;
		spriteRenderer.color = color;
		return spriteRenderer;
	}

	static BoxCollider2D BoardBox(GameObject go, Vector2 size, bool isTrigger)
	{
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>
	/// A sprite moved by its velocity only: a kinematic body with a trigger.
	/// </summary>
	static GameObject BoardMover(string name, Transform parent, Vector2 size, Color color)
	{
		GameObject go = BoardSprite(name, parent, size, color).gameObject;
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		BoardBox(go, size, true);
		return go;
	}
}
