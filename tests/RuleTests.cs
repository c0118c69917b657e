/*
 * Checks the game's rules one at a time, often by setting state directly: GameController fields,
 * Messenger broadcasts, player data saved before a launch, and DelayedCaller's private table read
 * by reflection. A local HTTP server answers the receipt check. Helpers set up a death or a
 * result, pick a block reachable from below, aim the snake at it or press the purchase button.
 * Each test then advances frames or game seconds and asserts on state, coins, logs and saved data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using CodeStage.AntiCheat.ObscuredTypes;
using Heyzap;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

public class RuleTests : GameTest
{
	/// <summary>
	/// Reads DelayedCaller's private static callers table by reflection and returns how many
	/// entries it holds.
	/// </summary>
	static int Pending
	{
		get { return ((IDictionary)typeof(DelayedCaller).GetField("callers", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Count; }
	}

	static void SaveBeforeLaunch(Action<PlayerDataExample> edit)
	{
		// Starts from default player data, lets the test change it and saves it as JSON under
		// PlayerData, which the next Launch loads.
		PlayerDataExample data = new PlayerDataExample();
		edit(data);
		ObscuredPrefs.SetString("PlayerData", JsonUtility.ToJson(data));
	}

	[Fact]
	public void DelayedCallerKillsByReferOrAllButDontKillAfterTellingListenersAndLoopsAtItsPeriod()
	{
		Launch();
		object a = new object(), b = new object();
		int aFired = 0, aKept = 0, bFired = 0, zero = 0, loops = 0, kept = 0, killed = 0, pendingAtBroadcast = -1;
		// Two calls on a: KillOf(a) removes the plain one, but the one whose last argument is true
		// survives and fires.
		DelayedCaller.DelayedCall(a, 0.5f, () => aFired++);
		DelayedCaller.DelayedCall(a, 0.5f, () => aKept++, false, true);
		DelayedCaller.DelayedCall(b, 0.5f, () => bFired++);
		// A call looping every 0.25 s fires 4 times in 1.1 s, at 0.25, 0.5, 0.75 and 1.0, and a 0
		// s delay still fires once.
		DelayedCaller loop = DelayedCaller.DelayedCall(b, 0.25f, () => loops++, true);
		DelayedCaller.DelayedCall(b, 0f, () => zero++);
		DelayedCaller.KillOf(a);
		Wait(1.1f);
		Assert.Equal(1, zero);
		Assert.Equal(0, aFired);
		Assert.Equal(1, aKept);
		Assert.Equal(1, bFired);
		Assert.Equal(4, loops);

		DelayedCaller.DelayedCall(b, 0.2f, () => kept++, false, true);
		DelayedCaller.DelayedCall(0.2f, () => killed++);
		int pending = Pending;
		// The listener records the count when KillEvery broadcasts. It must equal the count before
		// the call, so the broadcast comes before anything is removed.
		Messenger.AddListener(DelayedCaller.ON_DELAYED_CALLER_KILLEVERY_CALLED, () => pendingAtBroadcast = Pending);
		DelayedCaller.KillEvery();
		Assert.Equal(pending, pendingAtBroadcast);
		Assert.True(Pending < pending);
		// After KillEvery the loop stays at 4, the call marked to survive still runs, and the call
		// with no reference was removed.
		Wait(0.6f);
		Assert.Equal(4, loops);
		Assert.Equal(1, kept);
		Assert.Equal(0, killed);
	}

	GameState Died(int score, int best, bool continued)
	{
		// Sets score, best and the continued flag and clears the ads counter, sends OnDied, and
		// returns the state 0.6 s later.
		Game.Score = score;
		Game.Data.bestScore = best;
		Game.continued = continued;
		Game.adsCounter = 0;
		Messenger.Broadcast("OnDied");
		Wait(0.6f);
		return Game.currentState;
	}

	[Fact]
	public void DeathOffersAContinueOnlyBelowTheBestOnceWithAVideoAndOtherModesSkipTheBest()
	{
		Launch();
		StartNormalGame();
		// 3 below a best of 5 gives a continue. A score equal to the best, a continue already
		// used, or no ad network gives the result. Challenge mode ignores the best, so 5 of 5
		// still continues.
		Assert.Equal(GameState.Continue, Died(3, 5, false));
		Assert.Equal(GameState.Result, Died(5, 5, false));
		Assert.Equal(GameState.Result, Died(3, 5, true));
		HeyzapAds.NetworkMode = HZNetworkMode.None;
		Assert.Equal(GameState.Result, Died(3, 5, false));
		HeyzapAds.NetworkMode = HZNetworkMode.Available;
		Game.currentMode = GameMode.Challenge;
		Assert.Equal(GameState.Continue, Died(5, 5, false));
	}

	void Result(int score, int level)
	{
		// Sets the score and the level reached, asks for the result screen through DoShowResult
		// and runs one frame.
		Game.Score = score;
		Game.lastLevel = level;
		Messenger.Broadcast("DoShowResult");
		EngineHost.Frame();
	}

	[Fact]
	public void EverySecondResultForcesAnInterstitialUnlessLowOrNoadsAndLevelFiveUnlocksChallengesOnce()
	{
		Launch();
		StartNormalGame();
		// 12 counts toward the interstitial and 3 does not, so the counter stays at 1 and no ad
		// shows. Level 4 unlocks nothing, so the challenge button opens no menu.
		Result(12, 4);
		Assert.Equal(1, Game.adsCounter);
		Result(3, 4);
		Assert.Equal(1, Game.adsCounter);
		Assert.False(Logged("[Heyzap] Show Interstitial"));
		Assert.False(Game.Data.challengeUnlocked);
		Wait(1);
		Tap("resultUI/challengeButton");
		Wait(1);
		Assert.Equal(0f, Ui.challengeUI.Alpha);

		// The second counted result shows a forced interstitial and resets the counter from 1 to
		// 0. Its level 5 unlocks challenges in memory and in saved data, and the popup shows 3 s
		// later.
		Result(12, 5);
		Assert.Equal(0, Game.adsCounter);
		Assert.True(Logged("[Heyzap] Show Interstitial"));
		Assert.True(Logged("ADS:ForceAds"));
		Assert.True(Game.Data.challengeUnlocked);
		Assert.True(JsonUtility.FromJson<PlayerDataExample>(ObscuredPrefs.GetString("PlayerData")).challengeUnlocked);
		Wait(3);
		Assert.Equal(1f, Ui.challengeUnlockUI.Alpha);
		Tap("challengeUnlockUI/closeButton");
		Wait(1);

		logs.Clear();
		// With noads, results neither count nor show ads, and the unlock popup does not come
		// again.
		Game.Data.noads = true;
		Result(12, 6);
		Result(12, 6);
		Assert.Equal(0, Game.adsCounter);
		Assert.False(Logged("[Heyzap] Show Interstitial"));
		Wait(1);
		Assert.Equal(0f, Ui.challengeUnlockUI.Alpha);
	}

	/// <summary>
	/// A normal block with nothing below it in its column, so a snake can come at it from below.
	/// </summary>
	Block FreeBlock(Block except)
	{
		// Cells are children of objects named row…. A block qualifies when no cell within 0.1 in x
		// lies more than 0.1 below it. The lowest qualifying block is taken, and First throws if
		// none qualifies.
		Transform[] cells = Object.FindObjectsOfType<Transform>().Where(t => t.parent != null && t.parent.name.StartsWith("row")).ToArray();
		return Game.blockHolder.blocks.Where(b => b != except && b.blockType == Block.BlockType.Normal)
			.OrderBy(b => b.transform.position.y).First(b => !cells.Any(c => Mathf.Abs(c.position.x - b.transform.position.x) < 0.1f && c.position.y < b.transform.position.y - 0.1f));
	}

	Vector2 ShootAt(Block block)
	{
		Snake snake = Game.PrimarySnake;
		// Puts the snake 1.1 below the block heading up, and returns the velocity as the snake
		// stores it, read before the frame moves it.
		snake.transform.position = block.transform.position - new Vector3(0, 1.1f, 0);
		snake.Velocity = new Vector2(0, 1);
		Vector2 velocity = snake.Velocity;
		EngineHost.Frame();
		return velocity;
	}

	[Fact]
	public void AWeakerBlockHoldsTheSnakeUntilItBreaksAndAFeverSnakeBreaksAnyBlockInOneHit()
	{
		Launch();
		StartNormalGame();
		Snake snake = Game.PrimarySnake;
		// At level 3 a 2-life block goes to 1 life and holds the snake still with zero velocity.
		Game.SnakeLevel = 3;
		Block block = FreeBlock(null);
		block.Life = 2;
		Vector2 velocity = ShootAt(block);
		Wait(0.1f);
		Assert.Equal(Snake.SnakeStatus.Hold, snake.Status);
		Assert.Equal(1, block.Life);
		Vector3 held = snake.transform.position;
		Assert.Equal(Vector2.zero, snake.Velocity);
		// Allows up to 30 frames for the break. The snake then leaves from where it was held with
		// its old velocity, and the break scores 1.
		for (int i = 0; i < 30 && block != null; i++)
			EngineHost.Frame();
		Assert.True(block == null);
		Assert.True(Vector3.Distance(held, snake.transform.position) < 0.1f);
		Assert.Equal(Snake.SnakeStatus.Active, snake.Status);
		Assert.Equal(velocity, snake.Velocity);
		Assert.Equal(1, Game.Score);

		// In fever a 5-life block breaks without its life dropping first. The loop stops on either
		// event, and the block must be gone.
		snake.FeverMode = true;
		block = FreeBlock(null);
		block.Life = 5;
		velocity = ShootAt(block);
		for (int i = 0; i < 10 && block != null && block.Life == 5; i++)
			EngineHost.Frame();
		Assert.True(block == null);
		Assert.Equal(Snake.SnakeStatus.Active, snake.Status);
		Assert.Equal(velocity, snake.Velocity);
		Assert.Equal(2, Game.Score);
	}

	[Fact]
	public void TwoSnakesMeetingOneBlockThatBreaksOnTheFirstHitBothFlyOn()
	{
		Launch();
		StartNormalGame();
		// Both snakes aim at a 1-life block; it breaks on the first hit and neither snake is left
		// held.
		Game.AddSnake();
		Block block = FreeBlock(null);
		block.Life = 1;
		foreach (Snake snake in Game.snakes)
		{
			snake.transform.position = block.transform.position - new Vector3(0, 1.1f, 0);
			snake.Velocity = new Vector2(0, 1);
		}
		Wait(0.5f);
		Assert.True(block == null);
		Assert.All(Game.snakes, snake => Assert.Equal(Snake.SnakeStatus.Active, snake.Status));
	}

	[Fact]
	public void DailyRewardsComeOneALaunchEachMoreThanADayAfterTheLastAndTheFifthIsASkin()
	{
		Launch();
		// 23.9 hours is under a day, so no reward is given.
		Launch(23.9);
		Wait(2);
		Assert.Equal(0, Game.Coin);
		Assert.Equal(string.Empty, Game.Data.dailyRewarded[0]);

		// 24.1 hours is over a day, so the first reward of 20 coins is paid.
		Launch(24.1);
		Wait(2);
		Assert.Equal(20, Game.Coin);
		Assert.NotEqual(string.Empty, Game.Data.dailyRewarded[0]);

		// Only 23.9 hours after the last reward, so nothing is paid.
		Launch(48);
		Wait(2);
		Assert.Equal(20, Game.Coin);

		// The second reward adds 40, and slot 2 stays empty: one reward per launch.
		Launch(100);
		Wait(2);
		Assert.Equal(60, Game.Coin);
		Assert.Equal(string.Empty, Game.Data.dailyRewarded[2]);

		// Marks rewards 3 and 4 as given and fills the first skin page, so at 200 hours the fifth
		// reward is a skin on the second page instead of coins.
		Game.Data.dailyRewarded[2] = Game.Data.dailyRewarded[3] = Game.Data.dailyRewarded[1];
		Game.Data.unlockedSkins[0].ids = Enumerable.Range(1, 16).Select(i => "tier1_" + i.ToString("00")).ToList();
		Game.dataManager.SavePlayerData();
		int locked = Game.GetLockedSkinDatas().Length;
		Launch(200);
		Wait(4);
		Assert.Equal(60, Game.Coin);
		Assert.Equal(locked - 1, Game.GetLockedSkinDatas().Length);
		string skin = Game.Data.unlockedSkins[1].ids.Single();
		Assert.Equal(skin, Ui.shopUI.shopCategoryHolder.GetShopCategory(1).skinItems[0].skinData.id);
		Assert.Contains("\"" + skin + "\"", ObscuredPrefs.GetString("PlayerData"));
		Assert.False(Ui.IsBlocked);

		// A full second page leaves the skin to the first page's free slot.
		List<string> Skins(int tier, params int[] numbers) => numbers.Select(i => i == 0 ? "" : "tier" + tier + "_" + i.ToString("00")).ToList();
		int[] all = Enumerable.Range(1, 16).ToArray();
		// Skins(1, 1, 0, 0) is tier1_01 and two empty ids. With page two full the skin goes to
		// page one, which then holds four ids.
		FifthRewardAgain(300, Skins(1, 1, 0, 0), Skins(2, all), Skins(3));
		Assert.Equal(4, Game.Data.unlockedSkins[0].ids.Count);

		// With every skin owned the roll ends with nothing picked, and the popup can be closed.
		FifthRewardAgain(400, Skins(1, all), Skins(2, all), Skins(3, all));
		Assert.Equal(Vector3.one, Ui.skinPopupUI.closeButton.transform.localScale);
	}

	void FifthRewardAgain(double hoursLater, params List<string>[] pages)
	{
		// Empties the fifth reward's slot so it is due again, replaces all three pages, saves and
		// relaunches.
		Game.Data.dailyRewarded[4] = string.Empty;
		for (int tier = 0; tier < 3; tier++)
			Game.Data.unlockedSkins[tier].ids = pages[tier];
		Game.dataManager.SavePlayerData();
		Launch(hoursLater);
		Wait(4);
	}

	[Fact]
	public void TheQuitDialogSpeaksTheChosenLanguageAndAnEmptyTranslationFallsBackToEnglish()
	{
		Launch();
		// L switches the language. The alert text then starts with ": ", the quit text, and the
		// cancel label in brackets.
		EngineHost.Key(KeyCode.L);
		EngineHost.Frame();
		EngineHost.Key(KeyCode.Escape);
		EngineHost.Frame();
		Assert.StartsWith(": " + Game.quitText.Korean + " [" + Game.cancelText.Korean + "]", MobileNative.OpenAlert);
		Assert.True(MobileNative.PressAlertButton(Game.cancelText.Korean));

		// An empty Korean text falls back to the English one.
		Game.quitText.Korean = string.Empty;
		EngineHost.Key(KeyCode.Escape);
		EngineHost.Frame();
		Assert.StartsWith(": " + Game.quitText.English + " [", MobileNative.OpenAlert);
	}

	[Fact]
	public void TheShopPricesEachTierPageDisablesBuyingOnAFullPageAndLaysSixteenSlotsFourARow()
	{
		// Pages one and two are full and page three holds one skin, saved before the game loads.
		SaveBeforeLaunch(d =>
		{
			d.unlockedSkins[0].ids = Enumerable.Range(1, 16).Select(i => "tier1_" + i.ToString("00")).ToList();
			d.unlockedSkins[1].ids = Enumerable.Range(1, 16).Select(i => "tier2_" + i.ToString("00")).ToList();
			d.unlockedSkins[2].ids = new List<string> { "tier3_01" };
		});
		Launch();
		ShopUI shop = Ui.shopUI;
		Tap("homeUI/shopButton");
		Wait(1);
		// A full first page shows 100 but cannot buy. Each swipe from x 900 to 300 turns a page:
		// 300 and disabled, then 500 and enabled.
		Assert.Equal(100, shop.CurrentTierPrice);
		Assert.Equal("100", shop.buyButton.text.text);
		Assert.False(shop.buyButton.Enabled);
		Swipe(900, 300);
		Wait(0.5f);
		Assert.Equal(SkinTier.Tier2, shop.CurrentTier);
		Assert.Equal("300", shop.buyButton.text.text);
		Assert.False(shop.buyButton.Enabled);
		Swipe(900, 300);
		Wait(0.5f);
		Assert.Equal(500, shop.CurrentTierPrice);
		Assert.Equal("500", shop.buyButton.text.text);
		Assert.True(shop.buyButton.Enabled);

		ShopCategory tier3 = shop.shopCategoryHolder.GetShopCategory(2);
		Assert.Equal(16, tier3.skinItems.Count);
		// Four per row, 226 apart from (115, -110); for slot 5, i % 4 = 1 and i / 4 = 1, giving
		// (341, -336).
		for (int i = 0; i < 16; i++)
			Assert.Equal(new Vector2(115 + 226 * (i % 4), -110 - 226 * (i / 4)), tier3.skinItems[i].GetComponent<RectTransform>().anchoredPosition);
		Assert.Equal("tier3_01", tier3.skinItems[0].skinData.id);
		Assert.True(tier3.skinItems[1].Locked);
		Assert.True(shop.shopCategoryHolder.GetShopCategory(0).AllUnlocked);
		Assert.False(tier3.AllUnlocked);
		Assert.False(shop.AllUnlocked);
		// Only third-page skins are still locked here, so unlocking them completes both that page
		// and the shop.
		foreach (SkinData skin in Game.GetLockedSkinDatas())
			tier3.UnlockSkin(skin);
		Assert.True(tier3.AllUnlocked);
		Assert.True(shop.AllUnlocked);
	}

	[Fact]
	public void BoughtSkinsLeaveTheFacebookAndInstagramSlotsAndPagesAndTheChosenSkinOutliveARestart()
	{
		Launch();
		Game.Coin = 100;
		Tap("homeUI/shopButton");
		Wait(1);
		Tap("shopUI/buyButton");
		Wait(3);
		// The bought skin takes the fourth slot. The Facebook reward takes the second, and the
		// third stays empty (null id) until Instagram is used.
		string bought = Game.Data.unlockedSkins[0].ids[3];
		Tap("shopUI/facebookButton");
		Wait(4);
		Tap("skinPopupUI/useButton");
		string facebook = Game.CurrentSkinData.id;
		List<SkinItem> slots = Ui.shopUI.shopCategoryHolder.GetShopCategory(0).skinItems;
		Assert.Equal(new[] { "tier1_01", facebook, null, bought }, slots.Take(4).Select(s => s.skinData?.id));

		// The chosen skin survives quitting and relaunching.
		Application.Quit();
		Launch();
		Assert.Equal(facebook, Game.CurrentSkinData.id);
		Tap("homeUI/shopButton");
		Wait(1);
		Tap("shopUI/instagramButton");
		Wait(4);
		Tap("skinPopupUI/useButton");
		slots = Ui.shopUI.shopCategoryHolder.GetShopCategory(0).skinItems;
		Assert.Equal(new[] { "tier1_01", facebook, Game.CurrentSkinData.id, bought }, slots.Take(4).Select(s => s.skinData?.id));
		// The saved id list matches the first four slots in order.
		Assert.Equal(slots.Take(4).Select(s => s.skinData.id), Game.Data.unlockedSkins[0].ids);
	}

	void Purchase()
	{
		// Presses the on-screen button labelled Purchase Product and gives it 0.1 s.
		EngineHost.PressGui("Purchase Product");
		Wait(0.1f);
	}

	[Fact]
	public void ADuplicateTransactionCountsAsBoughtAndAPurchaseFailingTheReceiptCheckDoesNot()
	{
		Launch();
		EngineHost.Key(KeyCode.D);
		EngineHost.Frame();
		// A purchase failing as a duplicate transaction still grants noads and hides the banner.
		UnityPurchasing.TestFailNextPurchase(PurchaseFailureReason.DuplicateTransaction);
		Purchase();
		Assert.True(Game.Data.noads);
		Assert.False(HZBannerAd.IsShowing);

		Game.Data.noads = false;
		// Port 0 lets the system pick a free port. The probe stops at once so the HTTP listener
		// can take that port.
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/verify/";
		probe.Stop();
		List<string> bodies = new List<string>();
		using (HttpListener server = new HttpListener())
		{
			server.Prefixes.Add(url);
			server.Start();
			// Answers two requests in turn, a non-zero status and then 0, keeping each request
			// body.
			Task.Run(() =>
			{
				foreach (string answer in new[] { "{\"status\":21003}", "{\"status\":0}" })
				{
					HttpListenerContext context = server.GetContext();
					bodies.Add(new StreamReader(context.Request.InputStream).ReadToEnd());
					byte[] bytes = Encoding.UTF8.GetBytes(answer);
					context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					context.Response.Close();
				}
			});
			try
			{
				Game.purchaseManager.remoteValidationAndroid = true;
				// Both the purchase manager and its validation manager point at the local server.
				Game.purchaseManager.verifyUrlAndroid = Game.purchaseManager.validationManager.verifyUrlAndroid = url;
				UnityPurchasing.TestApproveNextPurchase();
				// One request naming the noads product; the non-zero answer logs a failed
				// validation and leaves noads off.
				Purchase();
				Assert.Single(bodies);
				Assert.Contains("productID=com.example.game.noads", bodies[0]);
				Assert.True(Logged("Validation failed."));
				Assert.False(Game.Data.noads);

				// A new transaction id gets status 0 and grants noads.
				UnityPurchasing.TestApproveNextPurchase("TEST-2");
				Purchase();
				Assert.Equal(2, bodies.Count);
				Assert.True(Game.Data.noads);
			}
			finally
			{
				server.Close();
			}
		}
	}

	[Fact]
	public void CorruptSavedDataIsLoggedAndTheGameStartsOnFreshData()
	{
		// JSON cut off mid-value: the load is logged as failed, not as missing or loaded.
		ObscuredPrefs.SetString("PlayerData", "{\"coin\":500,\"bestScore\":");
		Launch();
		Assert.True(Logged("[Data Manager] Player Data Load Failed ,"));
		Assert.False(Logged("There is none saved"));
		Assert.False(Logged("Player Data Loaded."));
		Assert.Equal(GameState.Home, Game.currentState);
		// The game starts on fresh data: no coins, the first skin, and PlayerData saved again with
		// coin 0.
		Assert.Equal(0, Game.Coin);
		Assert.Equal("tier1_01", Game.CurrentSkinData.id);
		Assert.Equal(0, JsonUtility.FromJson<PlayerDataExample>(ObscuredPrefs.GetString("PlayerData")).coin);
	}

	[Fact]
	public void AnEffectWithAColourTakesItAndAnUnknownNameThrowsNamingIt()
	{
		Launch();
		// A known effect takes the given start colour; an unknown name throws an exception that
		// quotes the name.
		Game.effectManager.PlayEffect("Destroy", Vector3.zero, Color.red);
		Assert.Contains(Object.FindObjectsOfType<ParticleSystem>(), effect => effect.main.startColor == Color.red);
		Exception e = Assert.Throws<Exception>(() => Game.effectManager.PlayEffect("Boom", Vector3.zero, Color.red));
		Assert.Contains("'Boom'", e.Message);
	}
}
