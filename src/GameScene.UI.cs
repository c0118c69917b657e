/*
 * Builds the whole UI tree in code. BuildUI makes the root "UI" with its CanvasGroup, calls one
 * builder per larger panel, wires the shorter panels inline, and fills the serialized fields of
 * the UI component and of each panel with the objects it creates. Small helpers make rect nodes,
 * labelled buttons and quick item buttons. After all panels exist, their Alpha is set to 0, and
 * only then is the fader added and made opaque. The game controller is read only for the number of
 * challenges.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The UI part of the main scene: every panel of UI under an object "UI", each object named after
/// the field that holds it, so "UI/homeUI/playButton" is the home screen's play button.
/// </summary>
public static partial class GameScene
{
	/// <summary>
	/// ContinueUI, ChallengeUI, ChallengeUnlockUI, DailyRewardUI and ButtonHolder wire their
	/// buttons in Awake, which Unity runs once the object is active. The button fields set here
	/// have to be filled before that, so the tree must stay inactive until this returns.
	/// </summary>
	static UI BuildUI(Transform parent, Transform prefabs, GameController gc)
	{
		GameObject root = Node("UI", parent);
		UI ui = root.AddComponent<UI>();
		ui.canvasGroup = root.AddComponent<CanvasGroup>();
		// The root group takes taps for every panel under it.
		ui.canvasGroup.blocksRaycasts = true;
		Transform t = root.transform;

		// The panels are made in this order as children of UI. In a Unity canvas later children
		// draw over earlier ones, so the coin counter, info and pause panels lie over the screens
		// built before them.
		ui.homeUI = BuildHomeUI(t);
		ui.playUI = BuildPlayUI(t);
		ui.quickItemUI = BuildQuickItemUI(t);
		// The continue panel is wired inline. Its Awake sends OnContinueCloseClicked and
		// DoContinueGame from these two buttons, and only the continue button gets a label.
		ui.continueUI = Panel<ContinueUI>("continueUI", t);
		ui.continueUI.closeButton = UIButton<UIButton>("closeButton", ui.continueUI.transform);
		ui.continueUI.continueButton = UIButton<UIButton>("continueButton", ui.continueUI.transform);
		GameText("text", ui.continueUI.continueButton.transform, "Continue");
		ui.resultUI = BuildResultUI(t);
		ui.shopUI = BuildShopUI(t, prefabs);
		// One button per challenge item. ChallengeUI.Reset and its click handlers index
		// challengeData.items by button position, so the two counts must match; with three items
		// the buttons are itemButtons0 to itemButtons2.
		ui.challengeUI = BuildChallengeUI(t, gc.challengeData.items.Length);
		ui.challengeIconUI = Panel<ChallengeIconUI>("challengeIconUI", t);
		// The icon is a plain child; ChallengeIconUI keeps no field for it.
		Image("icon", ui.challengeIconUI.transform);
		ui.dailyRewardUI = BuildDailyRewardUI(t);
		ui.skinPopupUI = BuildSkinPopupUI(t);
		// The label is fixed text, and Awake makes the close button hide the panel.
		ui.challengeUnlockUI = Panel<ChallengeUnlockUI>("challengeUnlockUI", t);
		Text("text", ui.challengeUnlockUI.transform, "CHALLENGE UNLOCKED");
		ui.challengeUnlockUI.closeButton = UIButton<UIButton>("closeButton", ui.challengeUnlockUI.transform);
		ui.coinReceiverUI = Panel<CoinReceiverUI>("coinReceiverUI", t);
		// Receive writes "+amount" into this text, scales it up from zero and fades the panel out.
		ui.coinReceiverUI.text = Text("text", ui.coinReceiverUI.transform);
		ui.coinUI = Panel<CoinUI>("coinUI", t);
		Image("icon", ui.coinUI.transform);
		// Shows "0" until Reset or the Coin setter writes the player's coins into it.
		ui.coinUI.text = Text("text", ui.coinUI.transform, "0");
		ui.infoUI = BuildInfoUI(t);
		ui.pauseUI = Panel<PauseUI>("pauseUI", t);
		ui.pauseUI.playButton = UIButton<UIButton>("playButton", ui.pauseUI.transform);

		// Every panel starts hidden; the launch shows the home screen.
		foreach (UIComponent panel in root.GetComponentsInChildren<UIComponent>(true))
			panel.Alpha = 0;

		// The fader covers the screen until the home screen fades in; it never takes taps.
		ui.fader = Image("fader", t).gameObject.AddComponent<Fader>();
		// The fader gets a CanvasGroup of its own, so its Alpha and raycast setting apply to it
		// alone.
		ui.fader.canvasGroup = ui.fader.gameObject.AddComponent<CanvasGroup>();
		ui.fader.canvasGroup.blocksRaycasts = false;
		// FadeIn later tweens this down to 0, killing any fade still running.
		ui.fader.Alpha = 1;
		return ui;
	}

	/// <summary>
	/// Returns the RectTransform of a new node, for fields that only need an area, such as
	/// underHolder and squareBannerGuide.
	/// </summary>
	static RectTransform RectNode(string name, Transform parent)
	{
		return Node(name, parent).GetComponent<RectTransform>();
	}

	/// <summary>
	/// A UITextButton with a child label named "text" kept in button.text; ChallengeUI.Reset writes
	/// "x" and the goal level into it.
	/// </summary>
	static UITextButton TextButton(string name, Transform parent, string text = "")
	{
		UITextButton button = UIButton<UITextButton>(name, parent);
		button.text = Text("text", button.transform, text);
		return button;
	}

	/// <summary>
	/// The "best" caption is not kept in a field. The challenge button is made as a
	/// ChallengeButton, so its tap beeps instead of clicking until challenges unlock.
	/// </summary>
	static HomeUI BuildHomeUI(Transform parent)
	{
		HomeUI home = Panel<HomeUI>("homeUI", parent);
		Transform t = home.transform;
		GameText("best", t, "Best");
		home.bestScore = Text("bestScore", t, "0");
		home.playButton = UIButton<UIButton>("playButton", t);
		GameText("text", home.playButton.transform, "Play");
		home.shopButton = UIButton<UIButton>("shopButton", t);
		home.challengeButton = UIButton<ChallengeButton>("challengeButton", t);
		home.infoButton = UIButton<UIButton>("infoButton", t);
		return home;
	}

	static PlayUI BuildPlayUI(Transform parent)
	{
		PlayUI play = Panel<PlayUI>("playUI", parent);
		Transform t = play.transform;
		play.goalText = TextSet("Goal");
		play.successText = TextSet("Success");
		play.score = Text("score", t, "0");
		play.bestScore = Text("bestScore", t, "0");
		play.coins = Text("coins", t, "0");
		play.level = Text("level", t);
		play.count = Text("count", t);
		play.goal = Text("goal", t);
		play.success = Text("success", t);
		play.underHolder = RectNode("underHolder", t);
		// An Image is a raycast target by default, so the TouchListener placed on it has a surface
		// that receives taps.
		play.touchListener = Image("touchListener", t).gameObject.AddComponent<TouchListener>();

		// The quick item hand is a plain Button whose QuickHand gets the button and its three
		// children.
		Button handButton = Button("quickHand", t);
		play.quickHand = handButton.gameObject.AddComponent<QuickHand>();
		play.quickHand.button = handButton;
		play.quickHand.image = Image("image", handButton.transform);
		play.quickHand.hand = Image("hand", handButton.transform);
		play.quickHand.text = Text("text", handButton.transform, "ITEM");

		play.dragGuide = Node<DragGuide>("dragGuide", t);
		Transform g = play.dragGuide.transform;
		// The drag guide gets a CanvasGroup of its own, apart from the panel's.
		play.dragGuide.canvasGroup = g.gameObject.AddComponent<CanvasGroup>();
		play.dragGuide.hand = Image("hand", g);
		play.dragGuide.leftCursor = Image("leftCursor", g);
		play.dragGuide.rightCursor = Image("rightCursor", g);
		play.dragGuide.dragToMove = Text("dragToMove", g, "DRAG TO MOVE");
		return play;
	}

	static QuickItemUI BuildQuickItemUI(Transform parent)
	{
		QuickItemUI quick = Panel<QuickItemUI>("quickItemUI", parent);
		Transform t = quick.transform;
		// Here closeButton is a plain Button, unlike the UIButton close buttons of the other
		// panels.
		quick.closeButton = Button("closeButton", t);
		// Only the wide bar can be bought with coins; the others come with a video.
		quick.barModeButton = QuickItem("barModeButton", t, Item.ItemType.Bar, QuickItemType.Free);
		quick.shootModeButton = QuickItem("shootModeButton", t, Item.ItemType.Shoot, QuickItemType.Ads);
		quick.feverModeButton = QuickItem("feverModeButton", t, Item.ItemType.Fever, QuickItemType.Ads);
		quick.snakeItemButton = QuickItem("snakeItemButton", t, Item.ItemType.Snake, QuickItemType.Ads);
		return quick;
	}

	/// <summary>
	/// Every quick item button gets both the coin price parts and the Free badge with its ad icon,
	/// whatever its QuickItemType. The QuickItemButton holds the item type and the way it is paid
	/// for.
	/// </summary>
	static Button QuickItem(string name, Transform parent, Item.ItemType itemType, QuickItemType quickItemType)
	{
		Button button = Button(name, parent);
		QuickItemButton item = button.gameObject.AddComponent<QuickItemButton>();
		item.button = button;
		item.itemType = itemType;
		item.quickItemType = quickItemType;
		item.canvasGroup = button.gameObject.AddComponent<CanvasGroup>();
		item.coinIcon = Image("coinIcon", button.transform);
		item.coinText = Text("coinText", button.transform);
		Image free = Image("free", button.transform);
		item.free = free.gameObject.AddComponent<Free>();
		item.free.background = free;
		item.free.adsIcon = Image("adsIcon", free.transform);
		item.free.text = Text("text", free.transform, "FREE");
		return button;
	}

	static ResultUI BuildResultUI(Transform parent)
	{
		ResultUI result = Panel<ResultUI>("resultUI", parent);
		Transform t = result.transform;
		// The captions are built as pairs: success and failed, then next and retry.
		result.successText = GameText("successText", t, "Success");
		result.failedText = GameText("failedText", t, "Failed");
		result.nextText = GameText("nextText", t, "Next");
		result.retryText = GameText("retryText", t, "Retry");
		result.bestScore = Text("bestScore", t, "0");
		result.newRecord = Text("newRecord", t, "NEW RECORD");
		result.currentScore = Text("currentScore", t, "0");
		result.shareButton = UIButton<UIButton>("shareButton", t);
		result.playButton = UIButton<UIButton>("playButton", t);
		result.restartButton = UIButton<UIButton>("restartButton", t);
		result.noadsButton = UIButton<UIButton>("noadsButton", t);
		result.adsButton = TextButton("adsButton", t);
		result.squareBannerGuide = RectNode("squareBannerGuide", t);
		result.backButton = UIButton<UIButton>("backButton", t);
		result.challengeButton = UIButton<ChallengeButton>("challengeButton", t);

		// The row of small buttons. ButtonHolder's Awake makes the home button reset the run and
		// go home; it gives the other three no handler.
		ButtonHolder holder = Node<ButtonHolder>("buttonHolder", t);
		holder.homeButton = UIButton<UIButton>("homeButton", holder.transform);
		holder.restoreButton = UIButton<UIButton>("restoreButton", holder.transform);
		holder.facebookButton = UIButton<UIButton>("facebookButton", holder.transform);
		holder.weiboButton = UIButton<UIButton>("weiboButton", holder.transform);
		result.buttonHolder = holder;

		result.snakeDisplayer = Node<SnakeDisplayer>("snakeDisplayer", t);
		result.snakeDisplayer.image = Image("image", result.snakeDisplayer.transform);
		result.snakeDisplayer.level = Text("level", result.snakeDisplayer.transform);
		return result;
	}

	static ShopUI BuildShopUI(Transform parent, Transform prefabs)
	{
		ShopUI shop = Panel<ShopUI>("shopUI", parent);
		Transform t = shop.transform;
		shop.backButton = UIButton<UIButton>("backButton", t);

		// Three tier pages are made from the prefab at start, laid 960 apart inside the holder, which
		// the swipe controller slides.
		ShopCategoryHolder holder = Node<ShopCategoryHolder>("shopCategoryHolder", t);
		holder.ShopCategoryPrefab = BuildShopCategoryPrefab(prefabs);
		holder.tierIndicator = Node<TierIndicator>("tierIndicator", t);
		// One indicator label per tier, in this order. For i = 0, the object is "tier1" with the
		// text "TIER 1", tied to SkinTier.Tier1.
		SkinTier[] tiers = { SkinTier.Tier1, SkinTier.Tier2, SkinTier.Tier3 };
		holder.tierIndicator.tierObjectSets = new TierObjectSet[tiers.Length];
		for (int i = 0; i < tiers.Length; i++)
		{
			holder.tierIndicator.tierObjectSets[i] = new TierObjectSet();
			holder.tierIndicator.tierObjectSets[i].skinTier = tiers[i];
			holder.tierIndicator.tierObjectSets[i].tierObject = Text("tier" + (i + 1), holder.tierIndicator.transform, "TIER " + (i + 1)).gameObject;
		}
		holder.swipeController = Node<UISwipeController>("swipeController", t);
		// The swipe controller moves the holder itself, so all the pages inside it slide together.
		holder.swipeController.content = holder.transform;
		SwipeListener swipe = holder.swipeController.gameObject.AddComponent<SwipeListener>();
		// Releases in the top 15% and bottom 20% of the screen (titles and buttons) turn no page.
		swipe.deadzoneRatio = new Vector2(0.15f, 0.2f);
		// Listens only while the shop is open.
		swipe.enabled = false;
		holder.swipeController.swipeListener = swipe;
		shop.shopCategoryHolder = holder;

		Button ads = Button("adsButton", t);
		// The background is the Image found on the button's own object; icon, coin and text are
		// new children.
		shop.adsButton = ads.gameObject.AddComponent<AdsButton>();
		shop.adsButton.button = ads;
		shop.adsButton.background = ads.GetComponent<Image>();
		shop.adsButton.icon = Image("icon", ads.transform);
		shop.adsButton.coin = Image("coin", ads.transform);
		shop.adsButton.text = Text("text", ads.transform);

		Button buy = Button("buyButton", t);
		shop.buyButton = buy.gameObject.AddComponent<BuyButton>();
		shop.buyButton.button = buy;
		shop.buyButton.background = buy.GetComponent<Image>();
		shop.buyButton.icon = Image("icon", buy.transform);
		shop.buyButton.coin = Image("coin", buy.transform);
		shop.buyButton.text = Text("text", buy.transform);

		// Wired as a scene wires a Button to a component's method.
		Button facebook = Button("facebookButton", t);
		// AddComponent returns the new component, so Execute is bound on the same object as the
		// button.
		facebook.onClick.AddListener(facebook.gameObject.AddComponent<OnSkinFacebookClicked>().Execute);
		Button instagram = Button("instagramButton", t);
		instagram.onClick.AddListener(instagram.gameObject.AddComponent<OnSkinInstagramClicked>().Execute);
		return shop;
	}

	/// <summary>
	/// The page prefab and its slot prefab sit side by side under the prefab root, so copying a
	/// page does not copy a slot into it.
	/// </summary>
	static GameObject BuildShopCategoryPrefab(Transform prefabs)
	{
		Button slot = Button("skinItem", prefabs);
		SkinItem skinItem = slot.gameObject.AddComponent<SkinItem>();
		skinItem.button = slot;
		skinItem.outline = Image("outline", slot.transform).gameObject;
		skinItem.overline = Image("overline", slot.transform).gameObject;
		skinItem.icon = Image("icon", slot.transform);
		// The three state sprites all point at the same blank sprite.
		skinItem.lockedIcon = skinItem.facebookIcon = skinItem.instagramIcon = BlankSprite;

		// category.holder is the page's "holder" child, and skinItemPrefab is the slot built
		// above.
		ShopCategory category = Node<ShopCategory>("shopCategory", prefabs);
		category.holder = Node("holder", category.transform).transform;
		category.skinItemPrefab = slot.gameObject;
		return category.gameObject;
	}

	static ChallengeUI BuildChallengeUI(Transform parent, int count)
	{
		ChallengeUI challenge = Panel<ChallengeUI>("challengeUI", parent);
		challenge.itemButtons = new UITextButton[count];
		for (int i = 0; i < count; i++)
			challenge.itemButtons[i] = TextButton("itemButtons" + i, challenge.transform);
		challenge.backButton = UIButton<UIButton>("backButton", challenge.transform);
		return challenge;
	}

	static DailyRewardUI BuildDailyRewardUI(Transform parent)
	{
		DailyRewardUI daily = Panel<DailyRewardUI>("dailyRewardUI", parent);
		// Five slots match the five entries of dailyRewardsCoin. Reset stops at the shorter of
		// dayTexts and that array, but Active and PlayCoinAnimation index days directly, so num
		// must be 0 to 4.
		daily.days = new Image[5];
		daily.dayTexts = new TextMeshProUGUI[5];
		for (int i = 0; i < 5; i++)
		{
			daily.days[i] = Image("day" + i, daily.transform);
			daily.dayTexts[i] = Text("text", daily.days[i].transform);
		}
		daily.coin = Image("coin", daily.transform).GetComponent<RectTransform>();
		// The flying coin starts hidden; PlayCoinAnimation shows it and hides it again when its
		// 0.6 s move ends.
		daily.coin.gameObject.SetActive(false);
		daily.closeButton = UIButton<UIButton>("closeButton", daily.transform);
		return daily;
	}

	static SkinPopupUI BuildSkinPopupUI(Transform parent)
	{
		SkinPopupUI popup = Panel<SkinPopupUI>("skinPopupUI", parent);
		// The icon sits inside a holder node rather than on the panel itself.
		popup.holder = Node("holder", popup.transform);
		popup.icon = Image("icon", popup.holder.transform);
		popup.closeButton = UIButton<UIButton>("closeButton", popup.transform);
		popup.useButton = UIButton<UIButton>("useButton", popup.transform);
		return popup;
	}

	static InfoUI BuildInfoUI(Transform parent)
	{
		InfoUI info = Panel<InfoUI>("infoUI", parent);
		Transform t = info.transform;
		// holder is the Image's transform, and the buttons sit next to it rather than inside it.
		info.holder = Image("holder", t).transform;
		info.closeButton = UIButton<UIButton>("closeButton", t);
		info.privacyButton = UIButton<UIButton>("privacyButton", t);
		info.termsButton = UIButton<UIButton>("termsButton", t);
		info.adButton = UIButton<UIButton>("adButton", t);
		info.signinButton = UIButton<UIButton>("signinButton", t);
		info.signoutButton = UIButton<UIButton>("signoutButton", t);
		// Signed out at start; OnLogin swaps the two.
		info.signoutButton.gameObject.SetActive(false);
		info.privacyLink = "https://example.com/privacy";
		info.termsLink = "https://example.com/terms";
		info.adLink = "https://example.com/ads";
		return info;
	}
}
