/*
 * Plays runs through the game's own input and physics, then waits in game seconds and checks
 * states, scores, timers and which panels are shown. Helpers place prefab copies on the board, aim
 * a snake up or down, drop items onto the bar and make the snake fall out. Several tests call
 * Launch again part-way, which restarts the engine on the same saved data, so the next part begins
 * at the home screen.
 */
using System.Linq;
using Heyzap;
using UnityEngine;
using Xunit;

public class PlayTests : GameTest
{
	/// <summary>An object of the board made from its prefab at a clear spot below the rows.</summary>
	T Put<T>(GameObject prefab, float x, float y) where T : Component
	{
		// Instantiate gets no parent, so the position set next is a world position, outside the
		// board's rows.
		GameObject go = Object.Instantiate(prefab);
		go.transform.position = new Vector3(x, y, 0);
		return go.GetComponent<T>();
	}

	/// <summary>The snake flies from (x, y), straight up or down.</summary>
	Snake Send(float x, float y, float dy = 1, Snake snake = null)
	{
		// Defaults to the primary snake. Setting Active makes a held or frozen snake move at once,
		// and dy only gives the direction: 1 is up, -1 is down.
		snake = snake ?? Game.PrimarySnake;
		snake.transform.position = new Vector3(x, y, 0);
		snake.Status = Snake.SnakeStatus.Active;
		snake.Velocity = new Vector2(0, dy);
		return snake;
	}

	void Catch(Item.ItemType type)
	{
		// The item appears at the bar's x at y = -6, and 0.3 s is allowed for the bar to catch it.
		Put<Item>(Game.itemPrefab, Game.bar.X, -6f).itemType = type;
		Wait(0.3f);
	}

	void Die()
	{
		// Heading down from (3, -8.6), the snake leaves the board at the bottom, and 1.2 s covers
		// the death and the switch to the next state.
		Send(3, -8.6f, -1);
		Wait(1.2f);
	}

	bool Shown(TMPro.TextMeshProUGUI text)
	{
		// Uses activeSelf, so the text counts as shown even when a parent object is inactive.
		return text.gameObject.activeSelf;
	}

	[Fact]
	public void LaunchADayAfterTheFirstPlayGrantsTheFirstDailyReward()
	{
		Launch();
		Assert.Equal(0, Game.Coin);

		// 25 hours is more than a day after the first launch, so dailyRewardsCoin[0] is paid, its
		// popup shows and dailyRewarded[0] gets a value.
		Launch(25);
		Assert.Equal(Game.balanceData.dailyRewardsCoin[0], Game.Coin);
		Assert.Equal(1f, Ui.dailyRewardUI.Alpha);
		Assert.NotEmpty(Game.Data.dailyRewarded[0]);
		Assert.False(Ui.IsBlocked);

		// This launch is only one hour after the last, so the coins stay the same and the popup
		// stays hidden.
		Launch(26);
		Assert.Equal(Game.balanceData.dailyRewardsCoin[0], Game.Coin);
		Assert.Equal(0f, Ui.dailyRewardUI.Alpha);
	}

	[Fact]
	public void PlayCountsDownLaunchesTheSnakeAndTheBarFollowsTheFingerAndBouncesIt()
	{
		Launch();
		Tap("homeUI/playButton");
		// Two seconds after play the countdown still shows "2", and the snake rides on the bar as
		// its child.
		Wait(2);
		Assert.Equal(GameState.Ready, Game.currentState);
		Assert.Equal(0f, Ui.homeUI.Alpha);
		Assert.Equal(1f, Ui.playUI.Alpha);
		Assert.Equal("2", Ui.playUI.count.text);
		Snake snake = Game.PrimarySnake;
		Assert.Equal(Game.bar.transform, snake.transform.parent);

		// A drag from x 540 to x 300, 240 pixels to the left, must leave the bar near x = -3.6.
		EngineHost.Press(540, 400);
		EngineHost.Frame();
		EngineHost.Move(300, 400);
		Wait(0.1f);
		EngineHost.Release(300, 400);
		EngineHost.Frame();
		Assert.InRange(Game.bar.X, -3.7f, -3.5f);

		// Four seconds after play the snake is off the bar, active and rising.
		Wait(2);
		Assert.Equal(GameState.Playing, Game.currentState);
		Assert.Null(snake.transform.parent);
		Assert.Equal(Snake.SnakeStatus.Active, snake.Status);
		Assert.True(snake.Velocity.y > 0);

		// Sent down onto the bar from y = -6, the snake is turned upward within 0.1 s.
		Send(Game.bar.X, -6f, -1);
		Wait(0.1f);
		Assert.True(snake.Velocity.y > 0);
	}

	[Fact]
	public void BlocksLoseOneLifePerSnakeLevelScoreWhenBrokenDropItemsAndStonesNeverBreak()
	{
		Launch();
		StartNormalGame();
		// At level 3 the first hit takes a 5-life block to 4 and turns the snake back down.
		Game.SnakeLevel = 3;
		Block block = Put<Block>(Game.blockHolder.blockPrefab, -4, -2);
		block.Life = 5;
		Snake snake = Send(-4, -3.2f);
		Wait(0.1f);
		Assert.Equal(4, block.Life);
		Assert.True(snake.Velocity.y < 0);
		// With the status set to Freeze, 1.2 s later the block has 2 lives left and the score is
		// still 0, because nothing broke.
		snake.Status = Snake.SnakeStatus.Freeze;
		Wait(1.2f);
		Assert.Equal(2, block.Life);
		Assert.Equal(0, Game.Score);

		Block octa = Put<Block>(Game.blockHolder.blockPrefab, 4, -2);
		// An OctaBlock breaks on one hit, scores 1 and leaves one item between y = -2.5 and -2.
		octa.blockType = Block.BlockType.OctaBlock;
		Send(4, -3.2f);
		Wait(0.1f);
		// Compared with == rather than Assert.Null, because UnityEngine.Object's == treats a
		// destroyed object as null.
		Assert.True(octa == null);
		Assert.Equal(1, Game.Score);
		Item item = Object.FindObjectsOfType<Item>().Single();
		Assert.InRange(item.transform.position.y, -2.5f, -2f);

		// The stone bounces the snake but is still there and active 1.3 s later.
		StoneBlock stone = Put<StoneBlock>(Game.blockHolder.stoneBlockPrefab, 0, -2);
		Send(0, -3.2f);
		Wait(0.1f);
		Assert.True(snake.Velocity.y < 0);
		Wait(1.2f);
		Assert.True(stone != null && stone.gameObject.activeSelf);
	}

	[Fact]
	public void CoinsGiveTwoOrFourWithNoAdsAndUpgradesRaiseTheSnakeLevel()
	{
		Launch();
		StartNormalGame();
		// A coin gives 2 without noads and 4 with it, so the total goes from 2 to 6.
		Put<Coin>(Game.blockHolder.coinPrefab, -4, -2);
		Send(-4, -3);
		Wait(0.1f);
		Assert.Equal(2, Game.Coin);

		Game.Data.noads = true;
		Put<Coin>(Game.blockHolder.coinPrefab, 4, -2);
		Send(4, -3);
		Wait(0.1f);
		Assert.Equal(6, Game.Coin);

		// An upgrade worth 2 levels; the expected level 3 means the run began at level 1, and the
		// level label ends in the new number.
		Put<Upgrade>(Game.blockHolder.upgradePrefab, 0, -2).Level = 2;
		Send(0, -3);
		Wait(0.2f);
		Assert.Equal(3, Game.SnakeLevel);
		Assert.EndsWith("3", Ui.playUI.level.text);
	}

	[Fact]
	public void ItemsCaughtByTheBarWidenItFeverShootAndAddASnakeForTheirTime()
	{
		Launch();
		StartNormalGame();
		Snake snake = Game.PrimarySnake;
		// Held, so the run goes on while the items' timers run out.
		snake.Status = Snake.SnakeStatus.Hold;
		// The wide bar lasts about 20 s: still wide 19.8 s after the item was dropped, back to
		// barSize by 20.8 s.
		Catch(Item.ItemType.Bar);
		Wait(0.5f);
		Assert.Equal(Game.balanceData.barWideSize, Game.bar.Size);
		Wait(19);
		Assert.Equal(Game.balanceData.barWideSize, Game.bar.Size);
		Wait(1);
		Assert.Equal(Game.balanceData.barSize, Game.bar.Size);

		// Fever is still on 14.8 s after the drop and off by 15.8 s, and the run keeps going.
		Catch(Item.ItemType.Fever);
		Assert.True(snake.FeverMode);
		Wait(14.5f);
		Assert.True(snake.FeverMode);
		Wait(1);
		Assert.False(snake.FeverMode);
		Assert.Equal(GameState.Playing, Game.currentState);

		// A fresh launch, so the next items start from a normal bar and one snake.
		Launch();
		StartNormalGame();
		Game.PrimarySnake.Status = Snake.SnakeStatus.Hold;
		// Shoot mode clears a block put right above the bar within 0.3 s, and it ends between 14.6
		// and 15.6 s.
		Catch(Item.ItemType.Shoot);
		Assert.True(Game.bar.ShootMode);
		Block block = Put<Block>(Game.blockHolder.blockPrefab, Game.bar.X, -3);
		Wait(0.3f);
		Assert.True(block == null);
		Wait(14);
		Assert.True(Game.bar.ShootMode);
		Wait(1);
		Assert.False(Game.bar.ShootMode);

		// The Snake item adds a second snake that is already active.
		Catch(Item.ItemType.Snake);
		Assert.Equal(2, Game.snakes.Count);
		Assert.Equal(Snake.SnakeStatus.Active, Game.snakes[1].Status);
		Assert.Equal(GameState.Playing, Game.currentState);
	}

	[Fact]
	public void QuickHandOpensTheItemMenuAndItemsAreBoughtByVideoOrCoins()
	{
		Launch();
		StartNormalGame();
		Game.PrimarySnake.Status = Snake.SnakeStatus.Hold;
		GameObject quickHand = Ui.playUI.quickHand.gameObject;

		// The tap and one more frame open the item menu, set timeScale to 0 and hide the quick
		// hand.
		Tap("playUI/quickHand");
		EngineHost.Frame();
		Assert.Equal(1f, Ui.quickItemUI.Alpha);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(quickHand.activeSelf);

		// With 0 coins the item comes by rewarded video. The bar is still normal 3 s later and
		// wide by 6.5 s, the coins stay 0, the menu closes and time runs again.
		Tap("quickItemUI/barModeButton");
		Wait(3);
		Assert.True(Logged("[Heyzap] Show Incentivized"));
		Assert.Equal(Game.balanceData.barSize, Game.bar.Size);
		Wait(3.5f);
		Assert.Equal(Game.balanceData.barWideSize, Game.bar.Size);
		Assert.Equal(0, Game.Coin);
		Assert.Equal(0f, Ui.quickItemUI.Alpha);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(quickHand.activeSelf);

		// With 100 coins the item is bought at once for quickItemPrice. The QuickItem:Bar event
		// has then been logged twice, once per purchase.
		Game.Coin = 100;
		Tap("playUI/quickHand");
		Tap("quickItemUI/barModeButton");
		Wait(0.5f);
		Assert.Equal(100 - Game.balanceData.quickItemPrice, Game.Coin);
		Assert.Equal(2, logs.Count(line => line.Contains("LogEvent QuickItem:Bar")));
		Assert.Equal(0f, Ui.quickItemUI.Alpha);

		// Closing without buying restores the quick hand and timeScale 1, and the run goes on.
		Tap("playUI/quickHand");
		Tap("quickItemUI/closeButton");
		Wait(0.2f);
		Assert.Equal(0f, Ui.quickItemUI.Alpha);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(quickHand.activeSelf);
		Assert.Equal(GameState.Playing, Game.currentState);
	}

	[Fact]
	public void LosingTheLastSnakeOrBlocksOnTheFloorEndTheRun()
	{
		Launch();
		StartNormalGame();
		// Losing the second snake leaves the run playing; losing the last one ends it.
		Catch(Item.ItemType.Snake);
		Send(-3, -8.6f, -1, Game.snakes[1]);
		Wait(0.2f);
		Assert.Single(Game.snakes);
		Assert.Equal(GameState.Playing, Game.currentState);
		// No continue is offered here. The continue test sets a best score of 10 first to get one.
		Die();
		Assert.Empty(Game.snakes);
		Assert.Equal(GameState.Result, Game.currentState);
		Assert.Equal(1f, Ui.resultUI.Alpha);
		Assert.Equal(0f, Ui.continueUI.Alpha);

		Launch();
		StartNormalGame();
		// The lowest block a hair above the floor line (-5.5); the board's own fall takes it there.
		float lowest = Game.blockHolder.blocks.Min(b => b.transform.position.y);
		Game.blockHolder.transform.position += new Vector3(0, -5.49f - lowest, 0);
		Wait(0.2f);
		// Blocks reaching the floor give Died with the snake hidden, and Result a second later.
		Assert.Equal(GameState.Died, Game.currentState);
		Assert.False(Game.PrimarySnake.gameObject.activeSelf);
		Wait(1);
		Assert.Equal(GameState.Result, Game.currentState);
	}

	[Fact]
	public void ContinueByVideoResumesAtTheLastLevelAndClosingShowsTheResult()
	{
		Launch();
		// A best of 10 puts this run's score below it, which a continue needs.
		Game.Data.bestScore = 10;
		StartNormalGame();
		Game.SnakeLevel = 3;
		Die();
		Assert.Equal(GameState.Continue, Game.currentState);
		Assert.Equal(1f, Ui.continueUI.Alpha);

		// Seven seconds after the continue tap the run is in Ready with the snake held. 3.3 s more
		// relaunches it at level 3, the level it died at, and sets continued.
		Tap("continueUI/continueButton");
		Wait(7);
		Assert.Equal(GameState.Ready, Game.currentState);
		Assert.Equal(Snake.SnakeStatus.Hold, Game.PrimarySnake.Status);
		Assert.Equal(0f, Ui.continueUI.Alpha);
		Wait(3.3f);
		Assert.Equal(GameState.Playing, Game.currentState);
		Assert.Equal(3, Game.PrimarySnake.Level);
		Assert.True(Game.PrimarySnake.Velocity.y > 0);
		Assert.True(Game.continued);

		Launch();
		Game.Data.bestScore = 10;
		StartNormalGame();
		Die();
		// Closing the offer instead shows the result within a second.
		Tap("continueUI/closeButton");
		Wait(1);
		Assert.Equal(GameState.Result, Game.currentState);
		Assert.Equal(0f, Ui.continueUI.Alpha);
		Assert.Equal(1f, Ui.resultUI.Alpha);
	}

	[Fact]
	public void ResultCountsThePlayKeepsTheBestScoreAndRetriesSharesOrGoesHome()
	{
		Launch();
		// With no ad network no continue is offered, so each death here goes to Result.
		HeyzapAds.NetworkMode = HZNetworkMode.None;
		StartNormalGame();
		// Breaking one block scores 1, which becomes the first best score, so the new-record text
		// shows instead of the best score.
		Put<Block>(Game.blockHolder.blockPrefab, -4, -2);
		Send(-4, -3);
		Wait(0.1f);
		Die();
		Assert.Equal(GameState.Result, Game.currentState);
		Assert.Equal(1, (int)Game.Data.playCount);
		Assert.Equal(1, (int)Game.Data.bestScore);
		Assert.True(Shown(Ui.resultUI.newRecord));
		Assert.False(Shown(Ui.resultUI.bestScore));

		// Sharing captures the screen and starts an Android activity, and 1.6 s later the UI is
		// unblocked.
		Tap("resultUI/shareButton");
		Wait(1.6f);
		Assert.True(Logged("[ScreenCapture] CaptureScreenshot"));
		Assert.Contains(AndroidJavaObject.Calls, call => call.Contains("startActivity"));
		Assert.False(Ui.IsBlocked);

		// Restart begins at score 0. Dying at 0 counts a second play, keeps the best at 1 and
		// shows "1" in place of the new-record text.
		Tap("resultUI/restartButton");
		Wait(4);
		Assert.Equal(GameState.Playing, Game.currentState);
		Assert.Equal(0f, Ui.resultUI.Alpha);
		Assert.Equal(0, Game.Score);
		Die();
		Assert.Equal(2, (int)Game.Data.playCount);
		Assert.Equal(1, (int)Game.Data.bestScore);
		Assert.False(Shown(Ui.resultUI.newRecord));
		Assert.True(Shown(Ui.resultUI.bestScore));
		Assert.Equal("1", Ui.resultUI.bestScore.text);

		Tap("resultUI/buttonHolder/homeButton");
		Wait(1);
		Assert.Equal(GameState.Home, Game.currentState);
		Assert.Equal(1f, Ui.homeUI.Alpha);
		Assert.Equal(0f, Ui.resultUI.Alpha);
	}

	[Fact]
	public void ChallengeStartsAtItsLevelIsWonAtTheGoalLevelAndRetriedAfterAFailure()
	{
		Launch();
		// Set directly, so the challenge button opens its menu without earning it first.
		Game.Data.challengeUnlocked = true;
		ChallengeDataItem[] items = Game.challengeData.items;
		Tap("homeUI/challengeButton");
		Wait(0.3f);
		Assert.Equal(1f, Ui.challengeUI.Alpha);

		Tap("challengeUI/itemButtons0");
		Wait(4);
		Assert.Equal(GameMode.Challenge, Game.currentMode);
		Assert.Equal(GameState.Playing, Game.currentState);
		Assert.Equal(items[0].startLevel, Game.SnakeLevel);

		// An upgrade of goalLevel minus startLevel reaches the goal exactly. That gives Died and
		// clears every block, and 3 s later the result shows success, one challenge cleared and
		// bonusPrice coins.
		Put<Upgrade>(Game.blockHolder.upgradePrefab, -4, -2).Level = items[0].goalLevel - items[0].startLevel;
		Send(-4, -3);
		Wait(0.5f);
		Assert.Equal(GameState.Died, Game.currentState);
		Assert.Empty(Object.FindObjectsOfType<Block>());
		Wait(3);
		Assert.Equal(GameState.Result, Game.currentState);
		Assert.Equal(1, (int)Game.Data.challengeCleared);
		Assert.Equal(items[0].bonusPrice, Game.Coin);
		Assert.True(Shown(Ui.resultUI.successText));

		// The result's play button moves on to items[1].
		Tap("resultUI/playButton");
		Wait(4);
		Assert.Same(items[1], Game.challengeDataItem);
		Assert.Equal(items[1].startLevel, Game.SnakeLevel);

		// With no network there is no continue, so this death is a failure, and restart retries
		// items[1] at its startLevel.
		HeyzapAds.NetworkMode = HZNetworkMode.None;
		Die();
		Assert.Equal(GameState.Result, Game.currentState);
		Assert.True(Shown(Ui.resultUI.failedText));
		Tap("resultUI/restartButton");
		Wait(4);
		Assert.Equal(GameState.Playing, Game.currentState);
		Assert.Equal(GameMode.Challenge, Game.currentMode);
		Assert.Same(items[1], Game.challengeDataItem);
		Assert.Equal(items[1].startLevel, Game.SnakeLevel);
	}
}
