using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board of blocks: laid row by row, it comes down while playing and gets new rows above; a
/// block reaching the floor line ends the run.
/// </summary>
public class BlockHolder : MonoBehaviour
{
	public const string ON_BLOCK_HIT_FLOOR = "OnBlockHitFloor";

	// Six columns between the walls at x = ±5.4; rows and columns 1.6 apart.
	const int COLUMNS = 6;
	const float CELL = 1.6f;
	// World y of the lowest row of a fresh board, and the height up to which rows are added.
	const float BOTTOM = 2f;
	const float TOP = 10.4f;
	// A block this low ends the run; the bar is at -7.
	const float FLOOR = -5.5f;
	// World units per second of game time.
	const float FALL_SPEED = 0.15f;

	public GameObject blockPrefab;
	public GameObject stoneBlockPrefab;
	public GameObject coinPrefab;
	public GameObject upgradePrefab;

	public List<Block> blocks = new List<Block>();

	private List<GameObject> rows = new List<GameObject>();
	private int level = 1;
	private int nextRow = 0;
	private bool hitFloor = false;

	public float Y
	{
		get { return transform.position.y; }
	}

	/// <summary>
	/// Clears the board and lays a fresh one whose lives suit the level.
	/// </summary>
	public void Reset(int level)
	{
		this.level = level;
		foreach (GameObject row in rows)
			Destroy(row);
		rows.Clear();
		blocks.Clear();
		hitFloor = false;
		nextRow = 0;
		transform.position = new Vector3(0, BOTTOM, 0);
		Fill();
	}

	void Update()
	{
		GameState state = GameController.Instance.currentState;

		// A continue after the blocks reached the floor lifts the board by three rows.
		if (hitFloor && state == GameState.Ready)
		{
			hitFloor = false;
			transform.position += new Vector3(0, CELL * 3, 0);
		}

		if (state != GameState.Playing)
			return;

		transform.position += new Vector3(0, -FALL_SPEED * Time.deltaTime, 0);
		Fill();

		foreach (Block block in blocks)
		{
			if (block.transform.position.y <= FLOOR)
			{
				hitFloor = true;
				Messenger.Broadcast(ON_BLOCK_HIT_FLOOR);
				return;
			}
		}

		// A row this low holds no block; its stones, coins and upgrades go with it.
		while (rows.Count > 0 && rows[0].transform.position.y <= FLOOR)
		{
			Destroy(rows[0]);
			rows.RemoveAt(0);
		}
	}

	void Fill()
	{
		while (Y + nextRow * CELL <= TOP)
		{
			AddRow(nextRow);
			nextRow++;
		}
	}

	void AddRow(int index)
	{
		GameObject row = new GameObject("row" + index);
		row.transform.SetParent(transform, false);
		row.transform.localPosition = new Vector3(0, index * CELL, 0);
		rows.Add(row);

		// Rows follow the snake's level once it has grown past the board's.
		int lifeLevel = Mathf.Max(level, GameController.Instance.SnakeLevel);

		for (int column = 0; column < COLUMNS; column++)
		{
			float x = (column - (COLUMNS - 1) * 0.5f) * CELL;
			float roll = Random.Range(0f, 1f);
			if (roll < 0.5f)
			{
				Block block = Spawn(blockPrefab, row, x).GetComponent<Block>();
				// Higher rows are harder: the first row has the level itself, each row above one more at most.
				block.Life = Random.Range(lifeLevel, lifeLevel + index + 1);
				// About one block in ten is an octa block.
				if (Random.Range(0, 10) == 0)
				{
					block.blockType = Block.BlockType.OctaBlock;
					block.GetComponent<SpriteRenderer>().color = Color.yellow;
				}
				blocks.Add(block);
			}
			else if (roll < 0.56f)
			{
				Spawn(stoneBlockPrefab, row, x);
			}
			else if (roll < 0.63f)
			{
				Spawn(coinPrefab, row, x);
			}
			else if (roll < 0.66f)
			{
				Spawn(upgradePrefab, row, x).GetComponent<Upgrade>().Level = Random.Range(1, 3);
			}
		}
	}

	GameObject Spawn(GameObject prefab, GameObject row, float x)
	{
		GameObject cell = Instantiate(prefab);
		cell.transform.SetParent(row.transform, false);
		cell.transform.localPosition = new Vector3(x, 0, 0);
		return cell;
	}
}
