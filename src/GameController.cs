using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's controller: the board, the run's counters, the skins and the player data, reached by
/// every command through GameController.Instance.
/// </summary>
public class GameController : GameControllerBase
{
	public new static GameController Instance
	{
		get { return GameControllerBase.Instance as GameController; }
	}

	[Header("Game")]
	public UI ui;
	public Bar bar;
	public BlockHolder blockHolder;
	public GameCamera gameCamera;
	public Material hitMaterial;

	[Header("Prefabs")]
	public GameObject itemPrefab;
	public GameObject bulletPrefab;
	public GameObject snakePrefab;

	[Header("Data")]
	public BalanceData balanceData;
	public ChallengeData challengeData;
	[NonSerialized]
	public ChallengeDataItem challengeDataItem;
	// Every skin of the game, in shop order.
	public SkinData[] skinDatas;

	[Header("State")]
	public GameMode currentMode = GameMode.Normal;
	public GameState currentState = GameState.Home;
	public List<Snake> snakes = new List<Snake>();
	public bool continued = false;
	public int adsCounter = 0;
	// The level reached in this run; kept while no snake is on the board, so a continue restores it.
	public int lastLevel = 1;

	int score;
	int earnedCoin;
	float startTime;

	protected override void Initialize()
	{
		adsManager.adsMediator.Initialize();
		purchaseManager.Initialize();
		socialManager.SignIn();

		if (!Data.noads)
			adsManager.ShowBanner();
	}

	// Read through the data manager every time, since loading replaces the object.
	public PlayerDataExample Data
	{
		get { return dataManager.GetPlayerData<PlayerDataExample>(); }
	}

	public int Coin
	{
		get { return Data.coin; }
		set
		{
			// Only gains count as earned in this run; spending does not lower it.
			if (value > Data.coin)
				earnedCoin += value - Data.coin;
			Data.coin = value;
			ui.playUI.SetCoin(value);
			ui.coinUI.SetCoin(value);
		}
	}

	public int Score
	{
		get { return score; }
		set
		{
			score = value;
			ui.playUI.SetScore(value);
		}
	}

	public int BreakedBlock { get; set; }

	public int SnakeLevel
	{
		get { return PrimarySnake != null ? PrimarySnake.Level : lastLevel; }
		set
		{
			foreach (Snake snake in snakes)
			{
				if (snake != null)
					snake.Level = value;
			}
			ui.playUI.SetLevel(value);
			lastLevel = value;
		}
	}

	public int EarnedCoin
	{
		get { return earnedCoin; }
	}

	/// <summary>
	/// Seconds of game time since the run was reset.
	/// </summary>
	public float ElapsedTime
	{
		get { return Time.time - startTime; }
	}

	/// <summary>
	/// The chosen skin, kept with the player data; until one is chosen, the default skin.
	/// </summary>
	public SkinData CurrentSkinData
	{
		get { return GetSkinData(Data.currentSkin); }
		set
		{
			Data.currentSkin = value.id;
			dataManager.SavePlayerData();
		}
	}

	public SkinTier CurrentSkinTier
	{
		get { return CurrentSkinData.tier; }
	}

	public Snake PrimarySnake
	{
		get { return snakes.Count > 0 ? snakes[0] : null; }
	}

	/// <summary>
	/// A new run: the board is cleared and laid again, and the run's counters start from zero.
	/// </summary>
	public void Reset()
	{
		DestroySnakes();
		foreach (Item item in FindObjectsOfType<Item>())
			Destroy(item.gameObject);
		foreach (Bullet bullet in FindObjectsOfType<Bullet>())
			Destroy(bullet.gameObject);

		Score = 0;
		BreakedBlock = 0;
		earnedCoin = 0;
		continued = false;
		lastLevel = 1;
		startTime = Time.time;

		blockHolder.Reset(1);
	}

	/// <summary>
	/// One new snake at level 1, held; the caller puts it on the bar. lastLevel is left alone so a
	/// continue can restore it.
	/// </summary>
	public void ResetSnake()
	{
		DestroySnakes();

		Snake snake = Instantiate(snakePrefab).GetComponent<Snake>();
		snake.Color = CurrentSkinData.skinColor;
		snake.Level = 1;
		snake.Status = Snake.SnakeStatus.Hold;
		snakes.Add(snake);
	}

	void DestroySnakes()
	{
		foreach (Snake snake in snakes)
		{
			if (snake != null)
				Destroy(snake.gameObject);
		}
		snakes.Clear();
	}

	/// <summary>
	/// One more snake where the first one is, with its level and fever, flying mirrored.
	/// </summary>
	public void AddSnake()
	{
		Snake primary = PrimarySnake;
		if (primary == null)
			return;

		Snake snake = Instantiate(snakePrefab).GetComponent<Snake>();
		snake.transform.position = primary.transform.position;
		snake.Color = CurrentSkinData.skinColor;
		snake.Level = primary.Level;
		snake.FeverMode = primary.FeverMode;
		snake.Status = Snake.SnakeStatus.Active;

		Vector2 velocity = primary.LastVelocity;
		if (velocity == Vector2.zero)
			velocity = new Vector2(1, 6);
		// Mirrored, and pushed a little further sideways so the two part even on a vertical course.
		snake.Velocity = new Vector2(-velocity.x - Mathf.Sign(velocity.x), velocity.y);
		snakes.Add(snake);
	}

	public void HideAds()
	{
		adsManager.HideBanner();
	}

	/// <summary>
	/// The unlocked skins of a tier, slot by slot as saved; an empty slot is null.
	/// </summary>
	public SkinData[] GetSkinDatasByTier(SkinTier tier)
	{
		return Data.unlockedSkins[(int)tier].ids.ConvertAll(GetSkinData).ToArray();
	}

	public SkinData[] GetLockedSkinDatas()
	{
		List<SkinData> result = new List<SkinData>();
		foreach (SkinData skinData in skinDatas)
		{
			if (!Data.unlockedSkins.Exists(tier => tier.ids.Contains(skinData.id)))
				result.Add(skinData);
		}
		return result.ToArray();
	}

	// Empty slots match no skin.
	SkinData GetSkinData(string id)
	{
		return Array.Find(skinDatas, skinData => skinData.id == id);
	}

	protected override void DrawGamedataDebug()
	{
		PlayerDataExample data = Data;
		GUILayout.Label("Coin : " + data.coin);
		GUILayout.Label("Best Score : " + (int)data.bestScore);
		GUILayout.Label("Play Count : " + (int)data.playCount);
		GUILayout.Label("No Ads : " + (bool)data.noads);
		GUILayout.Label("Challenge Cleared : " + (int)data.challengeCleared);
		GUILayout.Label("Challenge Unlocked : " + (bool)data.challengeUnlocked);
		GUILayout.Label("Unlocked Skin : " + data.unlockedSkin);
		for (int i = 0; i < data.unlockedSkins.Count; i++)
			GUILayout.Label("Tier" + (i + 1) + " : " + string.Join(", ", data.unlockedSkins[i].ids));
		GUILayout.Label("Daily Rewarded : " + string.Join(", ", data.dailyRewarded));
		GUILayout.Label("Language : " + data.language);
		GUILayout.Label("First Played : " + data.firstPlayedDate);
		GUILayout.Label("Last Played : " + data.lastPlayedDate);
	}
}
