/*
 * Persistent singleton that owns the game's managers, player settings and pause state, and
 * announces lifecycle events through Messenger broadcasts. Awake keeps the first instance alive
 * across scenes and destroys any later copy. Start loads player data, applies language and sound,
 * records play dates, calls the Initialize hook and then broadcasts ON_GAME_LAUNCHED. Pause and
 * Resume switch Time.timeScale and listener volume together, and Update keeps reapplying the
 * inspector timeScale while not paused. Player data is saved on quit and on every application
 * pause callback, and a hidden touch gesture or the D key opens an IMGUI debug panel.
 */
using UnityEngine;
using TapticPlugin;
using UnityEngine.Purchasing;
using System;
using SimpleJSON;
using Heyzap;

public class GameControllerBase : MonoBehaviour
{
	// Singleton
	static GameControllerBase instance;
	public static GameControllerBase Instance 
	{
		get 
		{
			// Looks up the scene object lazily on first use, and returns null if none exists yet.
			if (null == instance) 
			{
				instance = FindObjectOfType<GameControllerBase> ();
			}
			return instance;
		}
	}

	// Message names.
	public const string ON_GAME_LAUNCHED = "OnGameLaunched";
	public const string ON_BACK_KEY_PRESSED = "OnBackKeyPressed";
	public const string ON_LANGUAGE_CHANGED = "OnLanguageChanged";
	public const string ON_GAME_FOCUS_IN = "OnGameFocusIn";
	public const string ON_GAME_FOCUS_OUT = "OnGameFocusOut";

	void Awake()
	{
		Application.targetFrameRate = 60;

		BetterStreamingAssets.Initialize();

		Application.logMessageReceived += HandleLog;

		// Prevent multiple instance.
		GameControllerBase[] tempInstances = GameObject.FindObjectsOfType<GameControllerBase>();
		// When another controller already exists, the incoming copy destroys itself. It unhooks
		// its log handler first so that the surviving instance alone receives log callbacks.
		if ( tempInstances.Length > 1 )
		{
			Application.logMessageReceived -= HandleLog;
			Destroy( this.gameObject );
			return;
		}

		// Keeps the controller alive across scene loads, so the singleton and its manager
		// references persist.
		DontDestroyOnLoad ( this ); // FOR sub-scene

	}

	void Start ()
	{
		// Data must be loaded before Language, Sound and the date fields below read it.
		dataManager.LoadPlayerData();

		// The system language is applied only until the player picks one; the Language setter also
		// broadcasts ON_LANGUAGE_CHANGED.
		if ( !dataManager.Data.hasLanguageChanged )
		    Language = GameTextUtils.GetSystemLanguage();

        Sound = dataManager.Data.sound;

		if ( dataManager.Data.firstPlayedDate == string.Empty )
		    dataManager.Data.firstPlayedDate = UnbiasedTime.Instance.Now().ToString();

		dataManager.SavePlayerData();

		startedTime = UnbiasedTime.Instance.Now().ToString();

		// Subclass hook, run after player data is ready and before the launch broadcast.
		Initialize ();

		LoaderBase loader = FindObjectOfType<LoaderBase>();
		// Without a loader in the scene, the launch message goes out after a 0.1 second delay;
		// otherwise it waits for the loader's completion callback.
		if (loader == null)
		{
			DelayedCaller.DelayedCall ( 0.1f, () => 
				{
					Messenger.Broadcast ( ON_GAME_LAUNCHED );	
				}
			);

		}
		else
		{
			loader.OnLoaderComplete = () => 
			{
				Messenger.Broadcast ( ON_GAME_LAUNCHED );
			};

		}
	}

	protected virtual void Initialize ()
	{
	}

	protected virtual void OnBackKeyPressed ()
	{
		// Cancel does nothing and confirm quits. The alert call returns at once, so
		// ON_BACK_KEY_PRESSED below is broadcast right away whatever the player chooses.
		MobileNative.Alert( string.Empty, quitText.Text, cancelText.Text, () => { }, confirmText.Text, () => {

            Application.Quit(); 

        });


		Messenger.Broadcast ( ON_BACK_KEY_PRESSED );

	}

	protected virtual void HandleLog(string logString, string stackTrace, LogType type)
	{
	}

	// Managers
	[Header("Managers")]
	public AdsManager adsManager;
	public DataManager dataManager;
	public PurchaseManager purchaseManager;
	public QualityManager qualityManager;
	public ShareManager shareManager;
	public SocialManager socialManager;
	public SoundManager soundManager;
    public EffectManager effectManager;

	// GameText
    [Header("GameText")]
    public GameTextSet quitText;
    public GameTextSet confirmText;
    public GameTextSet cancelText;

	// Properties
	[Header("Properties")]
	[Range(0f, 1f)]
    public float timeScale = 1f;

    bool isPaused = false;
    bool autoPause = true;
	string startedTime = string.Empty;

	// Debug
	bool debugMode = false;
	bool debugGameData = false;
	/// <summary>
	/// Progress of the hidden debug gesture: 0 is idle, 1 means pressed at the left middle edge, 2
	/// means the pointer reached the top left corner.
	/// </summary>
	int debugPhase = 0;
	bool logToiOS = false;

	protected void OnGUI()
	{
		if (debugMode == false)
			return;
		
		// Scales the panel as if the screen were 600 pixels tall; a 1200 pixel high screen gives a
		// ratio of 2.
		float ratio = Screen.height / 600f;
		Vector3 scale = new Vector3(ratio, ratio, 1f);

		// Save GUI matrix
		Matrix4x4 _matrix = GUI.matrix;

		// Apply scale factor
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);

		if (debugGameData == true)
		{
			// Debud gamedata.
			DrawGamedataDebug();
		}
		else
		{
			// Default Debug Panel.
			DrawDefaultDebug();
		}

		if (GUILayout.Button("Close Debug"))
		{
			debugMode = false;
			debugGameData = false;
		}

		// Restore GUI matrix
		GUI.matrix = _matrix;
	}

	protected virtual void DrawGamedataDebug ()
	{
	}

	private void DrawDefaultDebug()
	{
		GUILayout.Label(Application.identifier);
		GUILayout.Label("Version : " + Application.version);
		GUILayout.Label("Width : " + Screen.width);
		GUILayout.Label("Height : " + Screen.height);

		logToiOS = GUILayout.Toggle(logToiOS, "Log to iOS");

		if (GUILayout.Button("Show GameData"))
			debugGameData = true;

		if (GUILayout.Button("Ads Test Panel")) {
			HeyzapAds.ShowMediationTestSuite ();
		}
		
		if (GUILayout.Button("Show Rewarded Video"))
			adsManager.ShowRewardedVideo ();

        if (GUILayout.Button("Show Intersitials"))
            adsManager.ShowInterstitial();

        if (GUILayout.Button("Show Banner"))
            adsManager.ShowBanner();

		if (GUILayout.Button("Purchase Product"))
		{
			purchaseManager.OnPurchaseSucceed = () =>
            {
				Debug.Log ("Purchase Succeed!!");
			};
			// The success callback is set before purchasing, and productDatas needs at least one
			// entry.
			purchaseManager.PurchaseProduct ( Instance.purchaseManager.productDatas[0] );
		}

		// Social
		if(GUILayout.Button("Show Leaderboard"))
		{
			socialManager.ShowLeaderboard();
		}

		// Language
		if ( GUILayout.Button ( Language.ToString() ) ) {

			// Marks the choice as player made, so Start no longer replaces it with the system
			// language.
			Language = GameTextUtils.GetNextLanguage ();
			dataManager.Data.hasLanguageChanged = true;

		}
			
		// Quality
		if (GUILayout.Button (qualityManager.CurrentQuality.ToString())) {

			qualityManager.ChangeQuality ( qualityManager.GetNextQuality () );

		}

		// Share
		if (GUILayout.Button( "Share Screenshot.")) {

			shareManager.ShareScreenShot ( "Share ScreenShot!" );

		}

		if (GUILayout.Button ("Reset")) {

			MobileNative.Alert( "Reset", "Are you sure to reset all datas and quit?", "YES", () =>
			{
					FindObjectOfType<DataManager>().ResetPlayerData();
					Application.Quit();
			}, "NO" , () =>
			{
					
			});
		}
		 
	}

	protected virtual void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			OnBackKeyPressed();
		}

		// Debug
		if (Input.GetKeyDown(KeyCode.D))
		{
			debugMode = !debugMode;
		}

		// Debug for iOS
		if (Input.GetKeyDown(KeyCode.L))
		{
			Language = GameTextUtils.GetNextLanguage();
			dataManager.Data.hasLanguageChanged = true;
		}

		// Debug activate
		if (Input.GetMouseButtonDown(0))
		{
			// The gesture starts with a press in the left tenth of the width and the middle fifth
			// of the height. On a 1000 by 2000 screen, pressing at (50, 1000), dragging to (50,
			// 1900) and releasing at (950, 1900) opens the panel.
			if (Input.mousePosition.x < Screen.width * 0.1f && Input.mousePosition.y > Screen.height * 0.4f && Input.mousePosition.y < Screen.height * 0.6f)
			{
				debugPhase = 1;
			}
			else
			{
				debugPhase = 0;
			}
		}
		if (debugPhase == 1)
		{
			// Unity's mouse y grows upward, so a y above 90% of the height is the top edge.
			if (Input.mousePosition.x < Screen.width * 0.1f && Input.mousePosition.y > Screen.height * 0.9f && debugPhase == 1)
			{
				debugPhase = 2;
			}
		}
		if (Input.GetMouseButtonUp(0))
		{
			if (Input.mousePosition.x > Screen.width * 0.9f && Input.mousePosition.y > Screen.height * 0.9f && debugPhase == 2)
			{
				debugMode = true;
			}

			// Any release ends the gesture, whether it succeeded or not.
			debugPhase = 0;
		}

		// Update time scale.
		if (isPaused == false)
			Time.timeScale = timeScale;

	}

	void OnApplicationQuit()
	{
		dataManager.Data.lastPlayedDate = UnbiasedTime.Instance.Now().ToString ();

		dataManager.SavePlayerData();
	}

	/// <summary>
	/// The pause flag is not checked, so data is saved both when the app is suspended and when it
	/// returns.
	/// </summary>
	void OnApplicationPause(bool pause)
	{
		dataManager.Data.lastPlayedDate = UnbiasedTime.Instance.Now().ToString ();

		dataManager.SavePlayerData();
	}

	void OnApplicationFocus(bool focus)
	{
		if ( autoPause == false )
			return;

		if ( focus )
		{
			Resume();
            Messenger.Broadcast ( ON_GAME_FOCUS_IN );
		}
		else
		{
			Pause();
            Messenger.Broadcast ( ON_GAME_FOCUS_OUT );
		}
	}

	public bool IsPaused
	{
		get { return isPaused; }
	}

	public  void Pause()
	{
		isPaused = true;

        // This volume mute is separate from the Sound setting, which uses AudioListener.pause, so
        // Resume restores volume without unmuting a Sound that is off.
        Time.timeScale = 0f;
        AudioListener.volume = 0f; // For sound.
    }

	public void Resume()
	{
		isPaused = false;

		Time.timeScale = timeScale;
        AudioListener.volume = 1f; // For sound.
    }

    public void ResetStartTime()
    {
        startedTime = UnbiasedTime.Instance.Now ().ToString ();
    }

	public float ElapsedTimeSinceStart
	{
        get { 
			// Returns hours, parsing startedTime back from its stored string form.
			return (float) (UnbiasedTime.Instance.Now () - Utilities.ToDateTime(startedTime)).TotalHours;
		}
	}

	public float ElapsedTimeSinceLastPlay
	{
		get { return (float)(UnbiasedTime.Instance.Now() - Utilities.ToDateTime(dataManager.Data.lastPlayedDate)).TotalHours; }
	}

	public int ElapsedDaySinceLastPlay
	{
		// Whole days rounded down: 49.5 hours gives 2.06, which floors to 2.
		get { return MathUtils.ToInt (Mathf.Floor (ElapsedTimeSinceLastPlay / 24));  }
	}

	public GameLanguage Language 
	{
		get { return dataManager.Data.language;}
		set 
		{
            dataManager.Data.language = value;

			Messenger.Broadcast ( ON_LANGUAGE_CHANGED );
		}
	}

	public bool Sound
	{
		get { return dataManager.Data.sound; }
		set 
		{
			dataManager.Data.sound = value;
			AudioListener.pause = !value;
		}
	}

	public bool Haptic 
	{
		get { return dataManager.Data.haptic;}
		set 
		{
			dataManager.Data.haptic = value;
		}
	}

	public bool AutoPause
	{
        get { return autoPause; }
        set { autoPause = value; }
	}
}
