/*
 * UI and service tests launch the game and drive it only through taps, keys, swipes, focus changes
 * and debug GUI buttons. They then check game state, saved prefs and log lines for the shop,
 * social unlocks, in-app purchase, sign-in, pause and quit handling, language cycling, saving, the
 * debug panel, effects and the Android toast bridge. Each test starts with Launch(), so no test
 * depends on state from another. The helpers below wrap the multi-step inputs that most tests
 * repeat.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using Heyzap;
using TMPro;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

public class ServiceTests : GameTest
{
	/// <summary>
	/// Waits one second after the tap so the shop's fade-in can finish before its alpha is checked.
	/// </summary>
	void OpenShop()
	{
		Tap("homeUI/shopButton");
		Wait(1);
		Assert.Equal(1f, Ui.shopUI.Alpha);
	}

	void OpenDebug()
	{
		EngineHost.Key(KeyCode.D);
		EngineHost.Frame();
	}

	/// <summary>
	/// Presses a debug GUI button and then runs two frames so that what the press changes can be
	/// seen before the next assertion.
	/// </summary>
	void Gui(string label)
	{
		EngineHost.PressGui(label);
		EngineHost.Frame();
		EngineHost.Frame();
	}

	static TextMeshProUGUI Text(string path)
	{
		return EngineHost.FindByPath(path).GetComponent<TextMeshProUGUI>();
	}

	/// <summary>
	/// Counts the skins still locked, which goes down by one for each unlock.
	/// </summary>
	int Locked { get { return Game.GetLockedSkinDatas().Length; } }

	[Fact]
	public void ShopTurnsPagesBuysAndChoosesSkinsAndPaysForAds()
	{
		Launch();
		Game.Coin = 250;
		OpenShop();

		Swipe(900, 300);
		Assert.Equal(SkinTier.Tier2, Ui.shopUI.CurrentTier);
		Tap("shopUI/buyButton");
		Assert.Equal(250, Game.Coin);
		Assert.True(Ui.coinUI.text.color.g < 0.5f);
		Assert.Equal(0f, Ui.skinPopupUI.Alpha);

		// Swiping back to Tier1 and buying costs 100, so 250 becomes 150. One skin unlocks,
		// leaving 46 locked, and that skin must appear in the saved "PlayerData" pref.
		Swipe(300, 900);
		Assert.Equal(SkinTier.Tier1, Ui.shopUI.CurrentTier);
		Tap("shopUI/buyButton");
		Wait(3);
		Assert.Equal(150, Game.Coin);
		Assert.Equal(46, Locked);
		string won = Game.Data.unlockedSkins[0].ids.Last();
		Assert.False(Ui.shopUI.GetSkinItemById(won).Locked);
		Assert.Contains(won, ObscuredPrefs.GetString("PlayerData"));

		// The first item of the category holder is the default skin, so tapping it replaces the
		// newly won skin as the current one.
		Tap("skinPopupUI/useButton");
		Assert.Equal(won, Game.CurrentSkinData.id);
		Assert.True(Ui.shopUI.GetSkinItemById(won).Selected);
		Tap("shopUI/shopCategoryHolder", 0);
		Assert.Equal("tier1_01", Game.CurrentSkinData.id);
		Assert.False(Ui.shopUI.GetSkinItemById(won).Selected);

		// Watching a shop ad adds the balance data's ad reward on top of the 150 coins left after
		// the purchase.
		Tap("shopUI/adsButton");
		Wait(7);
		Assert.Equal(150 + Game.balanceData.shopAdRewardCoin, Game.Coin);

		Tap("shopUI/backButton");
		Wait(1);
		Assert.Equal(0f, Ui.shopUI.Alpha);
	}

	[Fact]
	public void FacebookAndInstagramEachGiveOneSkinOnce()
	{
		Launch();
		OpenShop();
		List<SkinItem> slots = Ui.shopUI.shopCategoryHolder.GetShopCategory(0).skinItems;

		Tap("shopUI/facebookButton");
		Wait(4);
		string facebook = Game.Data.unlockedSkins[0].ids[1];
		Assert.NotEqual(string.Empty, facebook);
		Assert.Equal(facebook, slots[1].skinData.id);
		Assert.True(Logged("OpenURL " + Game.socialManager.facebookLink));
		Assert.Equal(46, Locked);

		Tap("shopUI/facebookButton");
		Wait(4);
		Assert.Equal(facebook, Game.Data.unlockedSkins[0].ids[1]);
		Assert.Equal(46, Locked);

		Tap("shopUI/instagramButton");
		Wait(4);
		string instagram = Game.Data.unlockedSkins[0].ids[2];
		Assert.Equal(instagram, slots[2].skinData.id);
		Assert.NotEqual(facebook, instagram);
		// The Instagram unlock lowers the count from 46 to 45. Its repeat tap leaves it there.
		Assert.Equal(45, Locked);
		Tap("shopUI/instagramButton");
		Wait(4);
		Assert.Equal(45, Locked);
	}

	[Fact]
	public void NoAdsIsBoughtOnlyWhenTheStorePays()
	{
		Launch();
		Assert.True(HZBannerAd.IsShowing);
		// By default the test store declines purchases, so the first attempt logs the decline and
		// leaves the banner showing.
		OpenDebug();
		Gui("Purchase Product");
		Assert.True(Logged("Reason of 'PaymentDeclined'"));
		Assert.False((bool)Game.Data.noads);
		Assert.True(HZBannerAd.IsShowing);

		// Only the next purchase is approved. After it succeeds the banner hides, and a business
		// event is logged with the price in cents.
		UnityPurchasing.TestApproveNextPurchase();
		Gui("Purchase Product");
		Assert.True(Logged("Purchase Succeed!!"));
		Assert.True((bool)Game.Data.noads);
		Assert.False(HZBannerAd.IsShowing);
		Assert.True(Logged("[GameAnalytics] NewBusinessEventGooglePlay USD 299 NoAds"));

		// The failure callback is replaced before restoring so the test can see that it ran, since
		// restoring is unsupported on Android.
		bool restoreFailed = false;
		Game.purchaseManager.OnRestoreFailed = () => restoreFailed = true;
		Game.purchaseManager.RestorePurchases();
		Assert.True(restoreFailed);
		Assert.True(Logged("RestorePurchases FAIL. Not supported on this platform. Current = Android"));

		// After a relaunch the no-ads flag comes back from saved data and the banner stays hidden.
		Launch();
		Assert.True((bool)Game.Data.noads);
		Assert.False(HZBannerAd.IsShowing);
	}

	[Fact]
	public void SignInReportsScoresAndTheInfoScreenOpensLinks()
	{
		Launch();
		InfoUI info = Ui.infoUI;
		// Sign-in on launch reports the stored best score of 0 and shows the sign-out button.
		Assert.True(Logged("[Social] ReportScore 0 best_score"));
		Assert.False(info.signinButton.gameObject.activeSelf);
		Assert.True(info.signoutButton.gameObject.activeSelf);

		Tap("homeUI/infoButton");
		Assert.Equal(1f, info.Alpha);
		Tap("infoUI/privacyButton");
		Tap("infoUI/termsButton");
		Tap("infoUI/adButton");
		foreach (string link in new[] { info.privacyLink, info.termsLink, info.adLink })
			Assert.True(Logged("[Application] OpenURL " + link));
		Tap("infoUI/signoutButton");
		Assert.True(info.signinButton.gameObject.activeSelf);
		Assert.False(info.signoutButton.gameObject.activeSelf);
		Tap("infoUI/closeButton");
		Assert.Equal(0f, info.Alpha);

		// Showing a result reports the current score, so the value 17 set here is what must appear
		// in the log.
		Game.Score = 17;
		Messenger.Broadcast("DoShowResult");
		Assert.True(Logged("[Social] ReportScore 17 best_score"));
	}

	[Fact]
	public void FocusLossPausesAndTheBackKeyClosesPopupsAndAsksToQuit()
	{
		Launch();
		OpenShop();
		// Escape in the shop closes it and also opens the quit alert. Choosing Cancel must leave
		// the quit unrequested.
		EngineHost.Key(KeyCode.Escape);
		Wait(1);
		Assert.Equal(0f, Ui.shopUI.Alpha);
		Assert.True(MobileNative.PressAlertButton("Cancel"));
		Assert.False(EngineHost.QuitRequested);

		StartNormalGame();
		Transform snake = Game.PrimarySnake.transform;
		Vector3 at = snake.position;
		// Losing focus stops time, so the snake keeps its position. Getting focus back shows the
		// pause screen but keeps time stopped until play is tapped.
		EngineHost.SetFocus(false);
		Wait(0.5f);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(at, snake.position);
		EngineHost.SetFocus(true);
		EngineHost.Frame();
		Assert.Equal(1f, Ui.pauseUI.Alpha);
		Assert.Equal(0f, Time.timeScale);
		Tap("pauseUI/playButton");
		Wait(0.2f);
		Assert.Equal(0f, Ui.pauseUI.Alpha);
		Assert.Equal(1f, Time.timeScale);
		Assert.NotEqual(at, snake.position);

		// Outside any popup, Escape asks to quit, and OK confirms it.
		EngineHost.Key(KeyCode.Escape);
		EngineHost.Frame();
		Assert.True(MobileNative.PressAlertButton("OK"));
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void LanguageStartsFromTheDeviceAndCyclesThroughTheTwelve()
	{
		// The device language is set on every engine reset, which happens during Launch. The
		// finally block unhooks it so later tests do not start in Korean.
		Action korean = () => EngineHost.SystemLanguage = SystemLanguage.Korean;
		EngineHost.OnReset += korean;
		try { Launch(); }
		finally { EngineHost.OnReset -= korean; }
		TextMeshProUGUI play = Text("homeUI/playButton/text");
		Assert.Equal(GameLanguage.Korean, Game.Language);
		Assert.False((bool)Game.Data.hasLanguageChanged);
		Assert.Contains("탭하여 시작", play.text);
		Assert.Equal("NotoSansKR", play.font.name);

		// The L key advances to the next language and swaps the font to match it.
		EngineHost.Key(KeyCode.L);
		EngineHost.Frame();
		Assert.Contains("点击开始", play.text);
		Assert.Equal("NotoSansSC", play.font.name);

		// Pressing the debug button labelled with the current language also advances, from
		// ChineseSimplified to ChineseTraditional.
		OpenDebug();
		Gui("ChineseSimplified");
		Assert.Equal(GameLanguage.ChineseTraditional, Game.Language);
		Assert.Contains("點擊開始", play.text);

		HashSet<GameLanguage> seen = new HashSet<GameLanguage>();
		// Twelve presses visit twelve different languages and end where they started, so the cycle
		// holds exactly twelve.
		for (int i = 0; i < 12; i++)
		{
			EngineHost.Key(KeyCode.L);
			EngineHost.Frame();
			seen.Add(Game.Language);
		}
		Assert.Equal(12, seen.Count);
		Assert.Equal(GameLanguage.ChineseTraditional, Game.Language);

		// The language chosen by hand survives quit and relaunch instead of being replaced by the
		// device language.
		Application.Quit();
		Launch();
		Assert.Equal(GameLanguage.ChineseTraditional, Game.Language);
	}

	[Fact]
	public void PlayerDataIsSavedOnChangePauseAndQuitAndResetFromTheDebugPanel()
	{
		Launch();
		// Showing a result saves the best score and increments the play count. Losing focus and
		// quitting each save coins.
		Game.Score = 20;
		Messenger.Broadcast("DoShowResult");
		Launch();
		Assert.Equal(20, (int)Game.Data.bestScore);
		Assert.Equal(1, (int)Game.Data.playCount);

		Game.Coin = 77;
		EngineHost.SetFocus(false);
		Launch();
		Assert.Equal(77, Game.Coin);

		Game.Coin = 88;
		Application.Quit();
		Launch();
		Assert.Equal(88, Game.Coin);
		Assert.Equal(20, (int)Game.Data.bestScore);

		// Reset asks for confirmation first. Only YES wipes the data and quits, after which coins
		// and best score are 0.
		OpenDebug();
		Gui("Reset");
		Assert.False(EngineHost.QuitRequested);
		Assert.True(MobileNative.PressAlertButton("YES"));
		Assert.True(EngineHost.QuitRequested);
		Launch();
		Assert.Equal(0, Game.Coin);
		Assert.Equal(0, (int)Game.Data.bestScore);
	}

	[Fact]
	public void DebugPanelOpensByKeyOrGestureAndShowsGameData()
	{
		Launch();
		Assert.Empty(EngineHost.GuiLabels);
		OpenDebug();
		Assert.Contains("Width : 1080", EngineHost.GuiLabels);
		Assert.Contains("Height : 1920", EngineHost.GuiLabels);
		Assert.Contains(Application.identifier, EngineHost.GuiLabels);
		Gui("Close Debug");
		Assert.Empty(EngineHost.GuiLabels);

		// Dragging straight from the left edge to the bottom-right corner does not open the panel.
		// It opens only when the drag first goes down the left edge and then across.
		EngineHost.Press(50, 960); EngineHost.Release(1050, 1850);
		Wait(0.1f);
		Assert.Empty(EngineHost.GuiLabels);
		EngineHost.Press(50, 960); EngineHost.Move(50, 1850); EngineHost.Release(1050, 1850);
		Wait(0.1f);
		Assert.Contains("Width : 1080", EngineHost.GuiLabels);
		// Pressing "Best" is expected to set quality to Low, which is level 0, and to show "Low"
		// among the labels.
		Gui("Best");
		Assert.Equal(GameQuality.Low, Game.qualityManager.CurrentQuality);
		Assert.True(Logged("[QualitySettings] SetQualityLevel 0"));
		Assert.Contains("Low", EngineHost.GuiLabels);

		Game.Coin = 42;
		Gui("Show GameData");
		Assert.Contains("Coin : 42", EngineHost.GuiLabels);
		// The first category holds tier1_01 and then two empty ids, because only the default skin
		// is unlocked.
		Assert.Contains("Tier1 : tier1_01, , ", EngineHost.GuiLabels);
		Gui("Close Debug");
		Assert.Empty(EngineHost.GuiLabels);
	}

	[Fact]
	public void EffectsCameraAndDecorationsRun()
	{
		Launch();
		Vector3 at = new Vector3(1, 2, 0);
		Game.effectManager.PlayEffect("Coin", at);
		Effect effect = Object.FindObjectsOfType<Effect>().Single(e => e.transform.position == at);
		// The coin effect must still exist after 0.9 s and be destroyed by 1.1 s.
		Wait(0.9f);
		Assert.True(effect != null);
		Wait(0.2f);
		Assert.True(effect == null);
		Assert.Throws<Exception>(() => Game.effectManager.PlayEffect("Nothing", at));

		Assert.Equal(9.6f, Game.gameCamera.CameraComponent.orthographicSize);
		Assert.Equal(9.6f, EngineHost.FindByPath("uiCamera").GetComponent<Camera>().orthographicSize);

		Transform shine = EngineHost.FindByPath("skinPopupUI/holder/shine").transform;
		float angle = shine.eulerAngles.z;
		Wait(0.5f);
		// The shine should turn 45 degrees in half a second. Adding 360 and taking the remainder
		// keeps the difference right when the angle wraps past 360, and the check allows one
		// decimal place of tolerance.
		Assert.Equal(45f, (shine.eulerAngles.z - angle + 360) % 360, 1);
		CanvasGroup hint = EngineHost.FindByPath("homeUI/hint").GetComponent<CanvasGroup>();
		HashSet<float> alphas = new HashSet<float>();
		for (int i = 0; i < 20; i++)
		{
			EngineHost.Frame();
			alphas.Add(hint.alpha);
		}
		// Over 20 frames the hint alpha must take only the values 0 and 1, so it blinks instead of
		// fading.
		Assert.Equal(new HashSet<float> { 0f, 1f }, alphas);

		StartNormalGame();
		Transform camera = Game.gameCamera.transform;
		Vector3 rest = camera.localPosition;
		Snake snake = Game.PrimarySnake;
		// Placing the snake low and moving it down fast should shake the camera within ten frames.
		// One second later the camera should be back at its resting position.
		snake.transform.position = new Vector3(0, -9, 0);
		snake.Velocity = new Vector2(0, -12);
		bool shook = false;
		for (int i = 0; i < 10; i++)
		{
			EngineHost.Frame();
			shook |= camera.localPosition != rest;
		}
		Assert.True(shook);
		Wait(1);
		Assert.Equal(rest, camera.localPosition);
	}

	[Fact]
	public void ToastGoesThroughTheAndroidBridge()
	{
		Launch();
		ToastMessage.ShowToast("Saved!");
		// A toast must make a makeText call that carries the message, followed by a call to
		// show().
		Assert.Contains(AndroidJavaObject.Calls, call => call.Contains("makeText") && call.Contains("Saved!"));
		Assert.Contains(AndroidJavaObject.Calls, call => call.EndsWith(".show()"));
	}
}
