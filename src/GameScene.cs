/*
 * Builds the loader and the main scene from code. Roots come from Root, inactive; children hang
 * under them through Node and its wrappers; each root is switched on only once its fields are
 * filled. BuildMain keeps a fixed order: fonts first, since GameText reads the static fontData;
 * then the cameras, GameController with its managers, the command objects, the board and the
 * canvas UI; then decorations that reach into the built UI; activation comes last. One lazily made
 * blank sprite is shared by every Image and skin.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds what the Unity scenes hold, with the Unity API only. Each object is named after the field
/// that holds it; a hierarchy is built inactive, its fields set, then activated, so every Awake sees
/// its references.
/// </summary>
public static partial class GameScene
{
	public const string MAIN_SCENE = "Main";

	/// <summary>
	/// Cache behind BlankSprite, so every Image and skin in the scene gets the same sprite
	/// instance.
	/// </summary>
	static Sprite blankSprite;

	public static void BuildLoader()
	{
		GameObject loader = new GameObject("Loader");
		// The loader is switched off before LoaderBase is added, so its Awake runs only at
		// SetActive(true), after MainSceneName has been set.
		loader.SetActive(false);
		loader.AddComponent<LoaderBase>().MainSceneName = MAIN_SCENE;
		loader.SetActive(true);
	}

	public static void BuildMain()
	{
		// Prefabs is never activated in this method, so the effect templates built under it do not
		// run their own Awake or Update here.
		GameObject prefabs = Root("Prefabs");
		// Must come before BuildUI: GameText copies the static fontData into each text, so a null
		// here would be copied into every one.
		fontData = BuildFonts();

		// Camera
		GameObject cameraRoot = Root("Main Camera");
		// Pushed back along z so the orthographic camera sees objects lying at z 0.
		cameraRoot.transform.position = new Vector3(0, 0, -10);
		Camera camera = cameraRoot.AddComponent<Camera>();
		camera.orthographic = true;
		GameCamera gameCamera = cameraRoot.AddComponent<GameCamera>();
		gameCamera.shakeMagnitude = 0.3f;
		GameObject uiCamera = Node("uiCamera", cameraRoot.transform);
		uiCamera.AddComponent<Camera>().orthographic = true;
		uiCamera.AddComponent<OrthoCameraFitter>();

		// GameController with its managers
		GameObject root = Root("GameController");
		// Every manager below is made as a child of this inactive root and wired into gc before
		// the root wakes.
		GameController gc = root.AddComponent<GameController>();
		gc.gameCamera = gameCamera;
		gc.quitText = TextSet("Quit");
		gc.confirmText = TextSet("Confirm");
		gc.cancelText = TextSet("Cancel");
		// Loaded from Resources by asset name; a missing asset gives null, which is stored as it
		// is.
		gc.balanceData = Resources.Load<BalanceData>("BalanceData");
		gc.challengeData = Resources.Load<ChallengeData>("ChallengeData");
		gc.skinDatas = Resources.LoadAll<SkinData>("Skins");
		// Each loaded skin gets the shared blank sprite for both its head and large image;
		// SnakeDisplayer shows the head with the skin colour.
		foreach (SkinData skinData in gc.skinDatas)
		{
			skinData.headSprite = BlankSprite;
			skinData.largeSprite = BlankSprite;
		}

		gc.adsManager = Node<AdsManager>("adsManager", root.transform);
		// The mediator is added to the AdsManager's own object and handed to it as adsMediator.
		HeyzapMediator mediator = gc.adsManager.gameObject.AddComponent<HeyzapMediator>();
		mediator.publisherId = "example-publisher";
		gc.adsManager.adsMediator = mediator;

		gc.dataManager = Node<DataManager>("dataManager", root.transform);
		gc.dataManager.playerDataType = typeof(PlayerDataExample);

		gc.purchaseManager = Node<PurchaseManager>("purchaseManager", root.transform);
		gc.purchaseManager.validationManager = gc.purchaseManager.gameObject.AddComponent<ValidationManager>();
		// One non-consumable product made in memory; the same id is used for both stores.
		ProductData noads = ScriptableObject.CreateInstance<ProductData>();
		noads.name = "NoAds";
		noads.productType = UnityEngine.Purchasing.ProductType.NonConsumable;
		noads.price = 2.99f;
		noads.appstoreID = noads.playstoreID = "com.example.game.noads";
		gc.purchaseManager.productDatas = new ProductData[] { noads };
		gc.purchaseManager.verifyUrliOS = gc.purchaseManager.verifyUrlAndroid = string.Empty;

		gc.qualityManager = Node<QualityManager>("qualityManager", root.transform);
		// Enum.GetValues lists the values by their underlying numbers, so qualityDatas follows
		// that order, one entry per GameQuality value, and GetNextQuality cycles through it in
		// that order.
		GameQuality[] qualities = (GameQuality[])Enum.GetValues(typeof(GameQuality));
		gc.qualityManager.qualityDatas = new QualityDataBase[qualities.Length];
		for (int i = 0; i < qualities.Length; i++)
		{
			gc.qualityManager.qualityDatas[i] = ScriptableObject.CreateInstance<QualityData>();
			gc.qualityManager.qualityDatas[i].quality = qualities[i];
		}

		gc.shareManager = Node<ShareManager>("shareManager", root.transform);

		gc.socialManager = Node<SocialManager>("socialManager", root.transform);
		gc.socialManager.flurryiOSKey = "example-ios-key";
		gc.socialManager.flurryAndroidKey = "example-android-key";
		gc.socialManager.leaderboardId = "best_score";
		gc.socialManager.facebookLink = "https://www.facebook.com/example";
		gc.socialManager.instagramLink = "https://www.instagram.com/example";
		gc.socialManager.storeLink = "https://play.google.com/store/apps/details?id=com.example.game";

		gc.soundManager = Node<SoundManager>("soundManager", root.transform);
		gc.soundManager.gameObject.AddComponent<AudioSource>();
		// SoundManager finds clips by their names, so these are the names callers pass to
		// PlaySound; StoneBlock, for one, plays "Bounce". Each clip is 4410 samples at 44100 Hz on
		// one channel, 0.1 s long.
		string[] clipNames = { "Click", "Brick", "Bounce", "Coin", "Die", "Item", "Upgrade", "Shoot", "Count", "Unlock", "Roll", "Swipe", "Succeed", "Beep" };
		gc.soundManager.clips = new AudioClip[clipNames.Length];
		for (int i = 0; i < clipNames.Length; i++)
			gc.soundManager.clips[i] = AudioClip.Create(clipNames[i], 4410, 1, 44100, false);

		gc.effectManager = Node<EffectManager>("effectManager", root.transform);
		// Effects are also found by name; Snake.Explode plays "Explode". Each effect is a particle
		// system under the inactive Prefabs root, with an Effect component.
		string[] effectNames = { "Destroy", "Coin", "Sparkling", "Hit", "Explode" };
		gc.effectManager.effectPrefabs = new GameObject[effectNames.Length];
		for (int i = 0; i < effectNames.Length; i++)
		{
			ParticleSystem particle = Node<ParticleSystem>(effectNames[i], prefabs.transform);
			particle.SetStopAction(ParticleSystemStopAction.Destroy);
			particle.gameObject.AddComponent<Effect>();
			gc.effectManager.effectPrefabs[i] = particle.gameObject;
		}

		// Every command listens from its own object.
		Type[] commands = {
			typeof(DoContinueGame), typeof(DoReset), typeof(DoShowContinue), typeof(DoShowResult), typeof(DoStartChallengeMode),
			typeof(DoStartHome), typeof(DoStartNormalMode), typeof(OnBackKeyClicked), typeof(OnBlockDestroyed), typeof(OnBlockHitBySnake),
			typeof(OnBlockHitFloor), typeof(OnChallengeSucceed), typeof(OnCoinHitBySnake), typeof(OnContinueCloseClicked),
			typeof(OnDeadzoneHitBySnake), typeof(OnDied), typeof(OnGameLaunched), typeof(OnHomePlayClicked), typeof(OnItemCollected),
			typeof(OnLogin), typeof(OnLogout), typeof(OnPurchaseSucceed), typeof(OnQuickItemClicked), typeof(OnShopAdsClicked),
			typeof(OnShopBuyClicked), typeof(OnShopClicked), typeof(OnSkinChanged), typeof(OnSkinUnlocked), typeof(OnStoneBlockHitBySnake),
			typeof(OnUpgradeHitBySnake) };
		// Each command gets its own object under one holder, named after its type; OnDied, for
		// example, sits on an object called OnDied. AddComponent(Type) needs each listed type to
		// be a Component.
		Transform commandHolder = Node("commands", root.transform).transform;
		foreach (Type command in commands)
			Node(command.Name, commandHolder).AddComponent(command);

		// BuildBoard and BuildUI both get gc and the Prefabs transform; the UI is hung under the
		// inactive Canvas root.
		GameObject board = BuildBoard(gc, prefabs.transform);
		GameObject canvas = Root("Canvas");
		gc.ui = BuildUI(canvas.transform, prefabs.transform, gc);

		// Decorations: the skin popup's rotating shine and the blinking play hint.
		Image shine = Image("shine", gc.ui.skinPopupUI.holder.transform);
		shine.gameObject.AddComponent<TransformRotater>().axis = TransformAxis.Z;
		GameObject hint = Node("hint", gc.ui.homeUI.transform);
		hint.AddComponent<CanvasGroup>();
		hint.AddComponent<CanvasGroupBlinker>();

		// GameController and its managers wake first, then the cameras, the UI and last the board;
		// until here none of the Awake methods under these roots has run.
		root.SetActive(true);
		cameraRoot.SetActive(true);
		canvas.SetActive(true);
		board.SetActive(true);
	}

	static GameFontData fontData;

	/// <summary>
	/// One blank font asset per script the languages need.
	/// </summary>
	static GameFontData BuildFonts()
	{
		GameFontData data = ScriptableObject.CreateInstance<GameFontData>();
		TMP_FontAsset latin = Font("NotoSans");
		// The seven Latin and Cyrillic languages share one asset instance, so a change to latin
		// shows in all of them; every other language gets its own.
		data.English = data.French = data.German = data.Spanish = data.Portugues = data.Italian = data.Russian = latin;
		data.Korean = Font("NotoSansKR");
		data.ChineseSimplified = Font("NotoSansSC");
		data.ChineseTraditional = Font("NotoSansTC");
		data.Japanese = Font("NotoSansJP");
		data.Arabic = Font("NotoSansArabic");
		return data;
	}

	static TMP_FontAsset Font(string name)
	{
		TMP_FontAsset font = ScriptableObject.CreateInstance<TMP_FontAsset>();
		// Only the name is set on the new asset.
		font.name = name;
		return font;
	}

	// Helpers shared by the scene parts.

	/// <summary>
	/// A child object; created under its parent before any component is added, so nothing wakes early.
	/// </summary>
	static GameObject Node(string name, Transform parent)
	{
		// Until it gets a parent the object sits at the scene root.
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.SetParent(parent, false);
		return go;
	}

	static T Node<T>(string name, Transform parent) where T : Component
	{
		// Only the component is returned; callers reach the object through its gameObject.
		return Node(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// An inactive root, to be activated once its hierarchy is complete.
	/// </summary>
	static GameObject Root(string name)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static Sprite BlankSprite
	{
		get
		{
			// Unity's null test is also true for a destroyed sprite, so one is rebuilt if the old
			// one was destroyed; otherwise every caller gets the same instance. The texture is
			// 100x100, the rect covers all of it and the pivot sits at its centre.
			if (blankSprite == null)
			{
				blankSprite = Sprite.Create(new Texture2D(100, 100), new Rect(0, 0, 100, 100), new Vector2(0.5f, 0.5f));
				blankSprite.name = "Blank";
			}
			return blankSprite;
		}
	}

	static TextMeshProUGUI Text(string name, Transform parent, string text = "")
	{
		TextMeshProUGUI t = Node<TextMeshProUGUI>(name, parent);
		t.text = text;
		// Every text starts at size 60 with the given text, empty by default.
		t.fontSize = 60;
		return t;
	}

	static Image Image(string name, Transform parent)
	{
		Image image = Node<Image>(name, parent);
		image.sprite = BlankSprite;
		return image;
	}

	/// <summary>
	/// A tappable object: an Image and a Button on one object.
	/// </summary>
	static Button Button(string name, Transform parent)
	{
		// The Button goes on the Image's own object, which already carries the blank sprite.
		Button button = Image(name, parent).gameObject.AddComponent<Button>();
		return button;
	}

	/// <summary>
	/// A UIButton (or subclass) on the same object as its Button.
	/// </summary>
	static T UIButton<T>(string name, Transform parent) where T : UIButton
	{
		Button button = Button(name, parent);
		T uiButton = button.gameObject.AddComponent<T>();
		// The UIButton gets its Button here rather than looking it up.
		uiButton.button = button;
		return uiButton;
	}

	/// <summary>
	/// A screen panel: a UIComponent with its CanvasGroup.
	/// </summary>
	static T Panel<T>(string name, Transform parent) where T : UIComponent
	{
		GameObject go = Node(name, parent);
		CanvasGroup canvasGroup = go.AddComponent<CanvasGroup>();
		// The CanvasGroup is added before the panel and stored in its canvasGroup field, so the
		// panel never has to find it itself.
		T panel = go.AddComponent<T>();
		panel.canvasGroup = canvasGroup;
		return panel;
	}

	static GameTextSet TextSet(string name)
	{
		// Looks up Resources/Texts/ followed by the name; Resources.Load gives null when no such
		// GameTextSet exists, and callers store that as it is.
		return Resources.Load<GameTextSet>("Texts/" + name);
	}

	/// <summary>
	/// A text that follows the language through GameTextComponent.
	/// </summary>
	static TextMeshProUGUI GameText(string name, Transform parent, string textSet)
	{
		// Reads the static fontData, so it works only after BuildFonts; the text and font
		// components share that one GameFontData.
		TextMeshProUGUI t = Text(name, parent);
		GameTextComponent component = t.gameObject.AddComponent<GameTextComponent>();
		component.gameTextSet = TextSet(textSet);
		component.gameFontData = fontData;
		t.gameObject.AddComponent<GameFontComponent>().gameFontData = fontData;
		return t;
	}
}
