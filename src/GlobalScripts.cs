/*
 * A persistent singleton that runs the menu and the move between scenes. It seeds Random, plays
 * the intro logo and music sequence, tracks MAINMENU versus INGAME, loads the next level and tears
 * down leftover UI, records play statistics at game over, and holds the character progression
 * order. Awake seeds Random, keeps the first instance and marks the object to survive level loads.
 * Start then gathers the scene references that the other methods use. A scene change takes two
 * calls: SceneTransition picks the target and spawns the fade, and ActivateNextScene later cleans
 * up and loads it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class GlobalScripts : MonoBehaviour {

	WebLogic webLogic;

	public UnityEngine.Camera uiCamera;

	//Global Storage of Player Controls
	UISprite controlSprite;

	//Global reference to controlsScheme
	int controlsScheme;

	float lastScoreRequestTime;

	//multiple of scripts made
	public SoundManager soundManager;
	UIScreenManager screenManager;

	GameObject uiPanel;
	GameObject uiRoot;
	public UIBuffManager buffManager;

	public UIScoreEntries scoreEntries;

	int randomSeed;

	public enum GameState {MAINMENU, INGAME};
	GameState gameState = GameState.MAINMENU;

	public enum TransitionTarget {NEWGAME, MAINMENU};
	
	public int characterID;

	AsyncOperation async;
	int levelIndexToLoad;

	/// <summary>
	/// Set by the first instance to wake; later duplicates are destroyed in SingletonAwakeCall.
	/// </summary>
	private static GlobalScripts instance = null;
	public static GlobalScripts Instance
	{
		get{return instance;}
	}	

	public float playerSpeed;
	public float playerMass;
	public float playerDrag;

	public float comboBonusSpeed;

	AudioSource introTune;
	bool fadeOutIntroTune;

	public bool isPaused = true;

	int gameVersion = 52;

	MainMenuHover mainMenuHover;
	UIPlaySound easterEggSound;
	/// <summary>
	/// Minimum gap in seconds between two easter egg effects; easterEggTimer counts up every frame
	/// in Update and is zeroed on each effect.
	/// </summary>
	float easterEggDuration = 0.4f;
	float easterEggTimer = 0.0f;


	// Update is called once per frame
	void Update () {
	
		if (fadeOutIntroTune)
		{
			if(introTune != null)
			{
				// Volume drops by 0.5 per second once the fade is triggered, so the tune started
				// at 0.4 is silent after about 0.8s; AudioSource clamps volume at 0.
				introTune.volume -= 0.5f * Time.deltaTime;
			}
		}

		easterEggTimer += Time.deltaTime;
	}

	public void GameOver(int _ownHighscoreRank, ScoreEntry _scoreEntry, TimeSpan _timeSpan)
	{
		//update number of games played
		int gamesPlayed = PlayerPrefs.GetInt("gamesPlayed", 0);
		PlayerPrefs.SetInt("gamesPlayed", gamesPlayed + 1);
		
		//update time played
		float gameTime = _timeSpan.Hours * 60 + _timeSpan.Minutes + (_timeSpan.Seconds / (float)60);
		
		float totalGameTime = PlayerPrefs.GetFloat("gameTime", 0f);
		PlayerPrefs.SetFloat("gameTime", totalGameTime + gameTime);

		// The score is handed to WebLogic before the in-game UI is torn down and the game over
		// window is built.
		webLogic.CheckScore( _scoreEntry );

		screenManager.SetButtonState(UIScreenManager.UIScreenEnum.INGAME, false, true);
		screenManager.SetScreenState(UIScreenManager.UIScreenEnum.GAMEMENU, false, true);
		
		//hide score and lifebar
		GameObject scoreLabel = GameObject.Find("Score Label");
		if(scoreLabel != null)
		{
			Destroy(scoreLabel);
		}
		GameObject lifeBar = GameObject.Find("LifeBar");
		if (lifeBar != null)
		{
			Destroy (lifeBar);
		}

		//destroy all buff images
		GameObject buffs = GameObject.Find("Buffs (List)");
		// Destroys the buff icons under the list object while keeping the list object itself.
		foreach (Transform child in buffs.transform)
		{
			Destroy (child.gameObject);
		}

		//create game over screen
		GameObject gameOverScreen = (GameObject)Instantiate(Resources.Load("GameOver"), Vector3.zero, Quaternion.identity);
		gameOverScreen.name = "GameOver Screen";
		// Parenting to the NGUI panel and then setting local position and scale puts the window at
		// the panel's centre at unit scale; the transition fade is placed the same way.
		gameOverScreen.transform.parent = uiPanel.transform;
		gameOverScreen.transform.localPosition = Vector3.zero;
		gameOverScreen.transform.localScale = new Vector3(1f, 1f, 1f);

		gameOverScreen.GetComponent<UIGameOver>().InitializeGameOverWindow( _ownHighscoreRank, _scoreEntry );
	}

	public UIScoreEntries GetScoreEntries()
	{
		return scoreEntries;
	}

	public GameState GetGameState()
	{
		return gameState;
	}

	void CreateTransitionFx()
	{
		GameObject transitionFx = (GameObject)Instantiate(Resources.Load("TransitionFade"), Vector3.zero, Quaternion.identity);
		transitionFx.transform.parent = uiPanel.transform;
		transitionFx.transform.localPosition = Vector3.zero;
		transitionFx.transform.localScale = new Vector3(1f, 1f, 1f);
		transitionFx.name = "TransitionFade";
	}
	public void SceneTransition(TransitionTarget _transitionTarget)
	{
		switch( _transitionTarget )
		{
			case TransitionTarget.NEWGAME:
			{
				gameState = GameState.INGAME;
				// The level index is only stored here; the load waits for ActivateNextScene.
				levelIndexToLoad = 1;
			}
			break;
			case TransitionTarget.MAINMENU:
			{
				gameState = GameState.MAINMENU;
				levelIndexToLoad = 0;
			}
			break;
			default:
			{
				// An unknown target loads level 0 but leaves gameState unchanged.
				levelIndexToLoad = 0;
			}
			break;
		}

		CreateTransitionFx();
	}
	public void ActivateNextScene()
	{
		ClearBuffs();

		GameObject lifeBar = GameObject.Find("LifeBar");
		if(lifeBar != null)
		{
			Destroy(lifeBar);
		}

		GameObject scoreLabel = GameObject.Find("Score Label");
		if(scoreLabel != null)
		{
			Destroy(scoreLabel);
		}

			GameObject gameOverScreen = GameObject.Find("GameOver Screen");
			if(gameOverScreen != null)
			{
				Destroy(gameOverScreen);
			}

		GameObject playerSelect = GameObject.Find("PlayerSelect");
		if(playerSelect != null)
		{
			Destroy(playerSelect);
		}

		GameObject screenTint = GameObject.Find("ScreenTint");
		if(screenTint != null)
		{
			Destroy(screenTint);
		}

		// Anything added to the public destroyOnSceneSwitch list is destroyed on every scene
		// switch.
		foreach (GameObject objectToDestroy in destroyOnSceneSwitch)
		{
			Destroy(objectToDestroy);
		}

		// gameState was set by SceneTransition, so this branch follows the chosen target: the menu
		// screens and buttons are restored for the main menu, while for a new game every menu
		// screen is hidden before the load.
		if ( gameState == GameState.MAINMENU )
		{
			screenManager.SetScreenState(UIScreenManager.UIScreenEnum.GAMEMENU, false, false);

			screenManager.SetButtonState(UIScreenManager.UIScreenEnum.MAINMENU, true, true);
			screenManager.SetScreenState(UIScreenManager.UIScreenEnum.MAINMENU, true, false);
			screenManager.ResetScreenSize(UIScreenManager.UIScreenEnum.MAINMENU);

			GameObject buttonObject = GameObject.Find("Button_Sound");
			buttonObject.GetComponent<UIButton>().enabled = true;
			buttonObject = GameObject.Find("Button_EasterEgg");
			buttonObject.GetComponent<UIButton>().enabled = true;
			soundManager.SetMuteButtonSprite(GameObject.Find("Button_Sound").GetComponent<UISprite>());
			// The menu has no GameLogic.Start to end the transition, so its fade goes out from here.
			GameObject.Find("TransitionFade").GetComponent<TransitionFade>().BeginFadeOut();
        }
		else
		{
			screenManager.ingameScreen.OverrideTweenButtonEnable( true );
			screenManager.SetScreenState(UIScreenManager.UIScreenEnum.MAINMENU, false, false);
			screenManager.SetScreenState(UIScreenManager.UIScreenEnum.GAMEMENU, false, false);
			screenManager.gameMenuScreen.OverrideScreenState(false);
		}

		// This object survives the load through DontDestroyOnLoad in Awake, so its state carries
		// into the next scene.
		Application.LoadLevel(levelIndexToLoad);
	}

	void ClearBuffs()
	{
		if ( buffManager != null )
		{
			buffManager.ClearBuffs();
		}

		GameObject[] listOfBuffs;
		// Buff objects are also found by tag, which catches any that buffManager did not clear or
		// that remain when buffManager is null.
		listOfBuffs = GameObject.FindGameObjectsWithTag("UIBuff");
		
		foreach (GameObject itemToDestroy in listOfBuffs)
		{
			Destroy(itemToDestroy);
		}
	}

	public WebLogic GetWebLogic()
	{
		return webLogic;
	}

	public UIScreenManager GetScreenManager()
	{
		return screenManager;
	}

	public int GetRandomSeed()
	{
		return randomSeed;
	}

	public void GenerateRandomSeed()
	{
		// Each call steps the seed up by one from the time-based base, so successive games get
		// different seeds.
		randomSeed += 1;
		UnityEngine.Random.seed = randomSeed;
	}

	void GenerateBaseRandomSeed()
	{
		DateTime time = DateTime.Now;
		// Time-based seed. The second is counted from 1, so second 0 does not make it 0.
		randomSeed = (time.DayOfYear + time.Day + time.Hour + time.Minute + time.Millisecond) * (time.Second + 1);
		UnityEngine.Random.seed = randomSeed;
	}

	public GameObject GetUIPanel()
	{
		return uiPanel;
	}
	public GameObject GetUIRoot()
	{
		return uiRoot;
	}

	// Use this for initialization
	void Start () {

		soundManager = GameObject.Find("SoundManager").GetComponent<SoundManager>();

		screenManager = GetComponent<UIScreenManager>();

		webLogic = GetComponent<WebLogic>();

		//capture NGUI panel and root references for later use
		uiPanel = GameObject.Find("Panel");
		uiRoot = GameObject.Find("UI Root (2D)");

		//Activate play button so user can continue
		UIButton tempButton = GameObject.Find("Button_Play").GetComponent<UIButton>();
		tempButton.enabled = true;

		//Save Stuff
		int savedGameVersion = PlayerPrefs.GetInt("gameVersion", -1);

		PopulateProgressionList();

		PlayerPrefs.SetInt("gameVersion", gameVersion);

		// A missing firstRun key reads as -1, so the install time is stored only on the first
		// launch.
		if(PlayerPrefs.GetInt("firstRun", -1) == -1)
		{
			PlayerPrefs.SetInt("firstRun", 1);
			FirstRun();
		}
		

		// Sound stays muted through the intro; IntroFadeFinished unmutes it.
		soundManager.SetMuted(true);
		UISprite tempSprite = GameObject.Find("Button_Sound").GetComponent<UISprite>();
		soundManager.SetMuteButtonSprite(tempSprite);

		//disable buttons until intro has finished
		tempButton.enabled = false;
		tempButton = GameObject.Find("Button_MoreGames").GetComponent<UIButton>();
		tempButton.enabled = false;
		tempButton = GameObject.Find("Button_Highscore").GetComponent<UIButton>();
		tempButton.enabled = false;
		tempButton = GameObject.Find("Button_Sound").GetComponent<UIButton>();
		tempButton.enabled = false;
		tempButton = GameObject.Find("Button_EasterEgg").GetComponent<UIButton>();
		tempButton.enabled = false;

		GameObject introLogo = GameObject.Find("IntroLogo");
		if(introLogo != null)
		{
			// Enabling the logo's fade-in starts the intro chain: IntroLogoFadeInFinished enables
			// the fade-out, IntroLogoFadeOutFinished starts the screen fade and music, and
			// IntroFadeFinished enables the buttons.
			tempSprite = introLogo.GetComponent<IntroLogoFade>().fadeIn;
			tempSprite.enabled = true;
		}
	}

	public int GetControls()
	{
		return controlsScheme;
	}

	void Awake ()
	{
		//generate good random seed based on time
		GenerateBaseRandomSeed();

		SingletonAwakeCall();
		scoreEntries = GetComponent<UIScoreEntries>();

		// Keeps this object alive across Application.LoadLevel, so references and counters persist
		// between menu and game.
		DontDestroyOnLoad(gameObject);

		//set visual fade-out for intro at beginning of loading so black screen isnt flickered
		GameObject introSprite = GameObject.Find("IntroFade");
		if(introSprite != null)
		{
			introSprite.GetComponent<UISprite>().color = new Color(0,0,0,1);
		}
	}
	

	public void SetLastScoreRequestTime( float _time )
	{
		lastScoreRequestTime = _time;
	}
	public float GetLastScoreRequestTime()
	{
		return lastScoreRequestTime;
	}

	public void ResetPlayerPrefs()
	{
		// Removes controls, unlocks and the local score table for slots 0 to 19, then empties both
		// in-memory score lists; play count, game time, version, firstRun and installDate are
		// kept.
		PlayerPrefs.DeleteKey("controls");

		//remove unlocked Characters
		for(int i = 0; i < 20; i++)
		{
			PlayerPrefs.DeleteKey("unlockedcharacter" + i);
		}

		//clear local storage
		for(int i = 0; i < 20; i++)
		{
			PlayerPrefs.DeleteKey("id" + i);
			PlayerPrefs.DeleteKey("name" + i);
			PlayerPrefs.DeleteKey("score" + i);
			PlayerPrefs.DeleteKey("pickupsCollected" + i);
			PlayerPrefs.DeleteKey("enemies" + i);
			PlayerPrefs.DeleteKey("powerupsCollected" + i);
			PlayerPrefs.DeleteKey("distanceTravelled" + i);
			PlayerPrefs.DeleteKey("longestComboTime" + i);
			PlayerPrefs.DeleteKey("longestCombo" + i);
			PlayerPrefs.DeleteKey("character" + i);
			PlayerPrefs.DeleteKey("phoneid" + i);
		}

		scoreEntries.GetDailyScoreEntryList().Clear();
		scoreEntries.GetGlobalScoreEntryList().Clear();
	}

	public void Button_EasterEgg()
	{
		if(easterEggSound == null)
		{
			easterEggSound = GameObject.Find ("Button_EasterEgg").GetComponent<UIPlaySound>();
		}

		// Presses closer than 0.4s apart spawn nothing and disable the button's sound component.
		if(easterEggTimer > easterEggDuration)
		{
			GameObject easterEgg = (GameObject)Instantiate(Resources.Load ("Effects/EasterEgg"), Vector3.zero, Quaternion.identity);
			easterEgg.transform.localPosition = new Vector3(0f, 0f, 0f);
			easterEgg.transform.localScale = new Vector3(1f, 1f, 1f);
			
			if(mainMenuHover == null)
			{
				mainMenuHover = GameObject.Find("CharacterSprite").GetComponent<MainMenuHover>();
			}
			easterEggSound.enabled = true;
			// Sets the menu character's speed modifier to 60 until the invoke sets it back to 1.
			mainMenuHover.SetSpeedMod(60f);
			
			// Cancelling first means each accepted press restarts the 0.5s delay, so the speed
			// resets 0.5s after the last effect.
			CancelInvoke ("InvokeResetEasterEggShakeSpeed");
			Invoke("InvokeResetEasterEggShakeSpeed", 0.5f);
			
			easterEggTimer = 0;
		}
		else
		{
			easterEggSound.enabled = false;
		}
	}
	
	void InvokeResetEasterEggShakeSpeed()
	{
		mainMenuHover.SetSpeedMod(1);
	}

	public void IntroLogoFadeInFinished()
	{
		GameObject introLogo = GameObject.Find("IntroLogo");
        if (introLogo != null)
        {
            IntroLogoFade introLogoFade = introLogo.GetComponent<IntroLogoFade>();
            introLogoFade.fadeOut.enabled = true;
        }
	}

	public void IntroLogoFadeOutFinished()
	{
		Destroy (GameObject.Find ("IntroLogo"));

		GameObject introFade = GameObject.Find("IntroFade");
		if(introFade != null)
		{
			// The IntroFade overlay starts fading away once the logo is gone.
			introFade.GetComponent<TweenAlpha>().enabled = true;
		}


        GameObject obj = (GameObject)Instantiate(Resources.Load("Music/MenuIntroTune"), Vector3.zero, Quaternion.identity);
		introTune = obj.GetComponent<AudioSource>();
		// The tune starts at 0.4, the level that TriggerFadeOutIntroMusic later fades down from.
		introTune.volume = 0.4f;
		obj.name = "MenuIntroTune";
	}

	public void IntroFadeFinished()
	{
		// Ends the intro: sound comes back, and every menu button disabled in Start is enabled
		// again.
		soundManager.SetMuted(false);

		//activate all buttons
		UIButton tempButton = GameObject.Find("Button_Play").GetComponent<UIButton>();
		tempButton.enabled = true;
		
		tempButton = GameObject.Find("Button_MoreGames").GetComponent<UIButton>();
		tempButton.enabled = true;
		
		tempButton = GameObject.Find("Button_Highscore").GetComponent<UIButton>();
		tempButton.enabled = true;
		
		tempButton = GameObject.Find("Button_Sound").GetComponent<UIButton>();
		tempButton.enabled = true;
		
		tempButton = GameObject.Find("Button_EasterEgg").GetComponent<UIButton>();
		tempButton.enabled = true;

		Destroy (GameObject.Find ("IntroFade"));
	}
	public void TriggerFadeOutIntroMusic()
	{
		fadeOutIntroTune = true;
	}

	void FirstRun()
	{
		// Written once, as hour-minute_day-month-year in local time with no zero padding.
		string localInstallDate = DateTime.Now.Hour + "-" + DateTime.Now.Minute + "_" + DateTime.Now.Day + "-" + DateTime.Now.Month + "-" + DateTime.Now.Year;
		PlayerPrefs.SetString("installDate", localInstallDate);
	}

	void SingletonAwakeCall()
	{
		//singleton pattern to ensure only one instance of scoring
		if (instance != null && instance != this) 
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}


	/// <summary>
	/// Starts at -1, meaning there is no next character until NextProgressionCharacter advances the
	/// list.
	/// </summary>
	public int nextProgressionCharacter = -1;
	List<int> progressionList = new List<int>();
	public List<GameObject> destroyOnSceneSwitch = new List<GameObject>();

	public int GetNextProgressionCharacterID()
	{
		return nextProgressionCharacter;
	}

	void PopulateProgressionList()
	{
		// Order in which progression offers characters: PLAYER6 first, then PLAYER2, PLAYER3,
		// PLAYER5, PLAYER8 and PLAYER9.
		progressionList.Add((int)PLAYERID.PLAYER6);
		progressionList.Add((int)PLAYERID.PLAYER2);
		progressionList.Add((int)PLAYERID.PLAYER3);
		progressionList.Add((int)PLAYERID.PLAYER5);
		progressionList.Add((int)PLAYERID.PLAYER8);
		progressionList.Add((int)PLAYERID.PLAYER9);
	}

	public void NextProgressionCharacter()
	{
		if(progressionList.Count > 0)
		{
			// Removes the head, since the IDs are unique and Remove by value takes the first
			// match. From the full list, the first call drops PLAYER6 and sets PLAYER2. Once the
			// list is empty, nextProgressionCharacter keeps its last value.
			progressionList.Remove(progressionList[0]);

			if(progressionList.Count > 0)
			{
				nextProgressionCharacter = progressionList[0];
			}
		}
	}

	public List<int> GetProgressionList() 
	{
		return progressionList;
	}
}
