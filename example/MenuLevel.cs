// Level 0 (the main menu) and the menu's prefabs, built in code as the scripts look them up.
//
// What lives through level loads (built here once, on the first load of level 0; a later load of
// level 0 does not build them again, as their singleton guards would destroy the copies):
// - "GlobalScripts" (root; GlobalScripts, UIScreenManager, WebLogic, UIScoreEntries, UIButtons;
//   DontDestroyOnLoad), its child "SoundManager" (SoundManager, MusicManager, AudioSource).
// - "UI Root (2D)" (root; TransitionRootST) > "Camera" (GlobalScripts.uiCamera), "Panel" >
//   the three UIScreens of UIScreenManager, all persistent (the manager keeps links to them):
//   "MainMenu"  Button_Play, Button_Highscore, Button_MoreGames, Button_Exit (its buttonList), Button_Sound,
//               Button_EasterEgg, CharacterSprite and the decorations;
//   "GameMenu"  (inactive) the pause menu: Button_Resume, Button_Restart, Button_MainMenu,
//               Button_IGSound;
//   "InGame"    (inactive) Button_GameMenu (-> UIButtons.InGame_Button_GameMenu), "Buffs (List)",
//               "BuffBaseGridLocator". GameLogic parents "Score Label" and "LifeBar" here.
//   "IntroLogo" and "IntroFade" (destroyed by GlobalScripts once the intro is over).
// Level 0 itself (rebuilt on every load): "Main Camera".
using System.Reflection;
using UnityEngine;

public static class MenuLevel {

	public static void Build() {
		if (GlobalScripts.Instance == null) {
			BuildPersistent();
		}
		Camera mainCamera = global::Build.Add<Camera>("Main Camera", null, 0f, 0f);
		mainCamera.gameObject.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0f, 0f, -10f);
	}

	static void BuildPersistent() {
		GameObject global = global::Build.Obj("GlobalScripts");
		GlobalScripts globalScripts = global.AddComponent<GlobalScripts>();
		UIScreenManager screenManager = global.AddComponent<UIScreenManager>();
		WebLogic webLogic = global.AddComponent<WebLogic>();
		global.AddComponent<UIScoreEntries>();
		UIButtons uiButtons = global.AddComponent<UIButtons>();
		// Top speed is about playerSpeed * 0.02 / (mass * drag): 10 units a second, a little more per combo step.
		// Drag 6 is what the Cherry power-up gives back when it ends.
		globalScripts.playerSpeed = 600f;
		globalScripts.playerMass = 0.2f;
		globalScripts.playerDrag = 6f;
		globalScripts.comboBonusSpeed = 15f;

		SoundManager soundManager = global::Build.Add<SoundManager>("SoundManager", global);
		soundManager.gameObject.AddComponent<MusicManager>();
		soundManager.audioSource = soundManager.gameObject.AddComponent<AudioSource>();
		foreach (FieldInfo f in typeof(SoundManager).GetFields()) {
			if (f.FieldType == typeof(AudioClip)) {
				f.SetValue(soundManager, Resources.Load<AudioClip>("Sounds/" + f.Name));
			}
		}
		globalScripts.soundManager = soundManager;

		// UI space is in pixels: the UI camera sees the 1280 x 720 screen around the origin.
		GameObject uiRoot = global::Build.Obj("UI Root (2D)");
		uiRoot.AddComponent<TransitionRootST>();
		Camera uiCamera = global::Build.Add<Camera>("Camera", uiRoot);
		uiCamera.orthographicSize = 360f;
		globalScripts.uiCamera = uiCamera;
		GameObject panel = global::Build.Obj("Panel", uiRoot);

		// Main menu: the three big buttons are the screen's list; sound and easter egg stay out of it
		// (UISelectPlayer looks them up while the list is hidden).
		UIScreen mainMenu = global::Build.Add<UIScreen>("MainMenu", panel);
		GameObject menuObject = mainMenu.gameObject;
		menuObject.AddComponent<MainMenuResolutionHandler>();
		Sprite("GlossOverlay", menuObject, 0f, 0f, "m1GlossOverlay", 1280, 720);
		Sway(Sprite("Enemy0", menuObject, -520f, -250f, "enemy1", 120, 120), 1.2f, 8f);
		Sway(Sprite("Enemy1", menuObject, 520f, 240f, "enemy2", 120, 120), 1.6f, 10f);
		Sway(Sprite("Fruit3", menuObject, 470f, -260f, "fCherry", 90, 90), 2f, 12f);
		UISprite character = Sprite("CharacterSprite", menuObject, -260f, -40f, "player0", 300, 300);
		MainMenuHover hover = character.gameObject.AddComponent<MainMenuHover>();
		hover.globalScripts = globalScripts;
		hover.hoverSpeedX = 0.1f;
		hover.hoverSpeedY = 0.2f;
		hover.hoverLimitX = 6f;
		hover.hoverLimitY = 10f;
		UIButton play = Button("Button_Play", menuObject, 220f, 60f, "m1ButtonPlay", uiButtons, "MainMenu_Button_NewGame");
		UIButton highscore = Button("Button_Highscore", menuObject, 220f, -60f, "m1ButtonHighscore", uiButtons, "MainMenu_Button_Highscores");
		UIButton moreGames = Button("Button_MoreGames", menuObject, 220f, -180f, "m1ButtonMoreGames", webLogic, "DrarolixMoreGamesWebsite");
		// GlobalScripts turns the other menu buttons off for the intro; Exit is built off and the intro's end turns it on.
		UIButton exit = Button("Button_Exit", menuObject, 220f, -300f, "m1ButtonExit", uiButtons, "MainMenu_Button_Quit");
		exit.enabled = false;
		mainMenu.buttonList = new UIButton[] { play, highscore, moreGames, exit };
		Button("Button_Sound", menuObject, 580f, 300f, "m1ButtonSoundOn", soundManager, "Button_MuteSound");
		// An invisible button over the character.
		UIButton easterEgg = Button("Button_EasterEgg", menuObject, -260f, -40f, "", globalScripts, "Button_EasterEgg");
		easterEgg.gameObject.AddComponent<UIPlaySound>();

		// Pause menu.
		UIScreen gameMenu = global::Build.Add<UIScreen>("GameMenu", panel);
		GameObject pauseObject = gameMenu.gameObject;
		gameMenu.buttonList = new UIButton[] {
			Button("Button_Resume", pauseObject, 0f, 120f, "m1ButtonResume", uiButtons, "GameMenu_Button_Resume"),
			Button("Button_Restart", pauseObject, 0f, 0f, "m1ButtonRestart", uiButtons, "GameMenu_Button_Restart"),
			Button("Button_MainMenu", pauseObject, 0f, -120f, "m1ButtonMainMenu", uiButtons, "GameMenu_Button_MainMenu"),
			Button("Button_IGSound", pauseObject, 180f, -120f, "m1ButtonSoundOn", soundManager, "Button_MuteSound")
		};
		pauseObject.SetActive(false);

		// In-game screen: the menu button, the buff row above the hearts' row.
		UIScreen inGame = global::Build.Add<UIScreen>("InGame", panel);
		GameObject inGameObject = inGame.gameObject;
		inGame.buttonList = new UIButton[] {
			Button("Button_GameMenu", inGameObject, 580f, 300f, "m1ButtonMenu", uiButtons, "InGame_Button_GameMenu")
		};
		global::Build.Obj("Buffs (List)", inGameObject, 0f, 85f);
		global::Build.Obj("BuffBaseGridLocator", inGameObject, -255f, -310f);
		inGameObject.SetActive(false);

		screenManager.mainMenuScreen = mainMenu;
		screenManager.gameMenuScreen = gameMenu;
		screenManager.ingameScreen = inGame;

		// Intro: IntroFade is black over everything; the logo fades in over it, then a black cover
		// over the logo (IntroLogoFade); then IntroFade's tween fades the menu in.
		UISprite introFade = Sprite("IntroFade", panel, 0f, 0f, "", 1280, 720);
		introFade.color = Color.black;
		introFade.depth = 100;
		TweenAlpha introTween = introFade.gameObject.AddComponent<TweenAlpha>();
		introTween.from = 1f;
		introTween.to = 0f;
		introTween.duration = 1f;
		introTween.enabled = false;
		introTween.onFinished.Add(new EventDelegate(globalScripts, "IntroFadeFinished"));
		introTween.onFinished.Add(new EventDelegate(() => exit.enabled = true));
		UISprite logo = Sprite("IntroLogo", panel, 0f, 0f, "introLogo", 512, 256);
		logo.depth = 101;
		logo.enabled = false;
		UISprite cover = Sprite("Cover", logo.gameObject, 0f, 0f, "", 512, 256);
		cover.color = Color.black;
		cover.depth = 102;
		cover.enabled = false;
		IntroLogoFade logoFade = logo.gameObject.AddComponent<IntroLogoFade>();
		logoFade.fadeIn = logo;
		logoFade.fadeOut = cover;
	}

	// The prefabs that the menu's scripts load.
	public static void Register() {
		global::Build.prefabs["Scoreboard"] = Scoreboard;
		global::Build.prefabs["ScoreListEntry"] = ScoreListEntry;
		global::Build.prefabs["ScoreListEntryNoHighscore"] = () => MessageEntry("ScoreListEntryNoHighscore", "No highscores yet!");
		global::Build.prefabs["ScoreListEntryNoInternet"] = () => MessageEntry("ScoreListEntryNoInternet", "No internet connection!");
		global::Build.prefabs["PlayerSelect"] = PlayerSelect;
		for (int n = 0; n < 9; n++) {
			int id = n;
			global::Build.prefabs["CharacterEntries/player" + id] = () => PlayerEntry(id);
		}
		global::Build.prefabs["TransitionFade"] = TransitionFadePrefab;
		global::Build.prefabs["UIFadeText"] = FadeText;
		global::Build.prefabs["Effects/EasterEgg"] = EasterEgg;
		global::Build.prefabs["Music/MenuIntroTune"] = () => {
			AudioSource tune = global::Build.Add<AudioSource>("MenuIntroTune");
			tune.clip = Resources.Load<AudioClip>("Music/MenuIntroTune");
			return tune.gameObject;
		};
	}

	static GameObject Scoreboard() {
		GameObject root = global::Build.Obj("Scoreboard");
		UIScoreboard board = root.AddComponent<UIScoreboard>();
		// Its onClick (close) is added by UIScoreboard.InitializeScoreboard.
		Button("TiledSprite (Background+SBButton)", root, 0f, 0f, "", 1280, 720);
		Button("Button (Local)", root, -260f, 200f, "", 240, 60).onClick.Add(new EventDelegate(board, "Scoreboard_Button_LocalHighscore"));
		Button("Button (Daily)", root, 0f, 200f, "", 240, 60).onClick.Add(new EventDelegate(board, "Scoreboard_Button_DailyHighscore"));
		Button("Button (All-Time)", root, 260f, 200f, "", 240, 60).onClick.Add(new EventDelegate(board, "Scoreboard_Button_GlobalHighscore"));
		GameObject subPanel = global::Build.Obj("SubPanel (HS)", root, 0f, -40f);
		subPanel.AddComponent<UIScrollView>();
		UIScrollBar scrollBar = global::Build.Add<UIScrollBar>("Scroll Bar (HS)", root, 400f, -40f);
		GameObject tableObject = global::Build.Obj("ScoreListTable", subPanel);
		UIScoreListTable table = tableObject.AddComponent<UIScoreListTable>();
		table.uiTable = Table(tableObject);
		table.uiScrollBar = scrollBar;
		table.uiAnchor = tableObject.AddComponent<UIAnchor>();
		table.uiAnchor.enabled = false;
		return root;
	}

	// One row of the board; UIScoreListTable fills its labels.
	static GameObject ScoreListEntry() {
		GameObject root = global::Build.Obj("ScoreListEntry");
		UIScoreListEntry entry = root.AddComponent<UIScoreListEntry>();
		Sprite("SlicedSprite (Row)", root, 0f, 0f, "", 760, 90).color = new Color(0f, 0f, 0f, 0.5f);
		entry.spriteCharacter = Sprite("Sprite (Character)", root, -330f, 0f, "", 70, 70);
		entry.labelRank = Label("Label (Rank)", root, -250f, 10f, "");
		entry.labelRankText = Label("Label (RankText)", root, -250f, -20f, "");
		entry.labelName = Label("Label (Name)", root, -100f, 20f, "");
		entry.labelScore = Label("Label (Score)", root, -100f, -20f, "");
		entry.labelPickups = Label("Label (Pickups)", root, 80f, 20f, "");
		entry.labelEnemies = Label("Label (Enemies)", root, 80f, -20f, "");
		entry.labelCombo = Label("Label (Combo)", root, 190f, 20f, "");
		entry.labelComboTime = Label("Label (ComboTime)", root, 190f, -20f, "");
		entry.labelPowerups = Label("Label (Powerups)", root, 300f, 20f, "");
		entry.labelDistance = Label("Label (Distance)", root, 300f, -20f, "");
		GameObject own = global::Build.Obj("OwnRank", root, 350f, 30f);
		Label("Label (OwnRank)", own, 0f, 0f, "You");
		own.SetActive(false);
		entry.OwnRankObject = own;
		entry.uiPlayTween = root.AddComponent<UIPlayTween>();
		return root;
	}

	static GameObject MessageEntry(string _name, string _text) {
		GameObject root = global::Build.Obj(_name);
		Sprite("SlicedSprite (Row)", root, 0f, 0f, "", 760, 90).color = new Color(0f, 0f, 0f, 0.5f);
		Label("Label", root, 0f, 0f, _text);
		return root;
	}

	static GameObject PlayerSelect() {
		GameObject root = global::Build.Obj("PlayerSelect");
		root.AddComponent<UISelectPlayer>();
		// Its onClick (close) is added by UISelectPlayer.InitializePlayerSelect.
		Button("TiledSprite (Background+PSButton)", root, 0f, 0f, "", 1280, 720);
		UISprite glow = Sprite("SlicedSprite (Glow - Inner) + UIDrag", root, 0f, -20f, "", 700, 560);
		glow.gameObject.AddComponent<BoxCollider>();
		UIScrollBar scrollBar = global::Build.Add<UIScrollBar>("Scroll Bar", root, 360f, -20f);
		GameObject tableObject = global::Build.Obj("BallListTable", root, -300f, 250f);
		UIPlayerEntries entries = tableObject.AddComponent<UIPlayerEntries>();
		entries.uiTable = Table(tableObject);
		entries.uiScrollBar = scrollBar;
		entries.uiAnchor = tableObject.AddComponent<UIAnchor>();
		entries.uiAnchor.enabled = false;
		return root;
	}

	// Names and powers as Player, GameLogic, BallPoint, BallPowerUp and BallEnemy give them.
	static readonly string[] powers = {
		"Combos last a second longer.",
		"Power Ups bring extra Melons.",
		"Max Combo 2 higher.",
		"Combos end a second sooner; Melons are easier to reach.",
		"Melons give no points, popped Grumpies five times as many.",
		"A hit picks up every Melon nearby.",
		"Melons slide towards you.",
		"One life, Max Combo 5 higher.",
		"No special power."
	};

	// The list's order: progression characters as GlobalScripts orders them (5, 1, 2, 4, 7, 8),
	// then the always-shown challenges (3, 6).
	static readonly int[] sortingIDs = { 0, 2, 3, 7, 4, 1, 8, 5, 6 };

	static GameObject PlayerEntry(int _id) {
		GameObject root = global::Build.Obj("player" + _id);
		UIPlayerEntry entry = root.AddComponent<UIPlayerEntry>();
		entry.id = _id;
		entry.sortingID = sortingIDs[_id];
		entry.listSortType = (_id == 3 || _id == 6) ? UIPlayerEntry.ListSortType.ALWAYSSHOW : UIPlayerEntry.ListSortType.PROGRESSION;
		entry.windowBG = root.AddComponent<UISprite>();
		entry.windowBG.width = 640;
		entry.windowBG.height = 110;
		// Its onClick is added by UIPlayerEntry.Initialize.
		entry.button = root.AddComponent<UIButton>();
		entry.boxCollider = root.AddComponent<BoxCollider>();
		entry.spriteAvatar = Sprite("Sprite (Avatar)", root, -260f, 0f, "player" + _id, 90, 90);
		entry.labelName = Label("Label (Name)", root, 0f, 25f, "Player " + _id);
		entry.labelDescription = Label("Label (Description)", root, 0f, -20f, powers[_id]);
		return root;
	}

	static GameObject TransitionFadePrefab() {
		UISprite sprite = Sprite("TransitionFade", null, 0f, 0f, "", 1280, 720);
		sprite.color = Color.black;
		sprite.depth = 200;
		sprite.gameObject.AddComponent<TransitionFade>();
		return sprite.gameObject;
	}

	// The sound toggle's text: rises and fades out over 1.5 s, then removes itself.
	static GameObject FadeText() {
		UILabel label = Label("UIFadeText", null, 0f, 0f, "");
		UIFadeText fadeText = label.gameObject.AddComponent<UIFadeText>();
		fadeText.label = label;
		fadeText.tPosition = label.gameObject.AddComponent<TweenPosition>();
		fadeText.tPosition.duration = 1.5f;
		fadeText.tPosition.method = UITweener.Method.EaseOut;
		fadeText.tPosition.enabled = false;
		fadeText.tAlpha = label.gameObject.AddComponent<TweenAlpha>();
		fadeText.tAlpha.from = 1f;
		fadeText.tAlpha.to = 0f;
		fadeText.tAlpha.delay = 0.5f;
		fadeText.tAlpha.duration = 1f;
		fadeText.tAlpha.method = UITweener.Method.EaseIn;
		fadeText.tAlpha.enabled = false;
		fadeText.tAlpha.onFinished.Add(new EventDelegate(fadeText, "FinishedTween"));
		return label.gameObject;
	}

	// A burst of particles that removes itself.
	static GameObject EasterEgg() {
		GameObject root = global::Build.Obj("EasterEgg");
		root.AddComponent<ParticleSystem>();
		root.AddComponent<AutoDestruct>().destructDelay = 1f;
		return root;
	}

	// ---- small builders ----

	static UISprite Sprite(string _name, GameObject _parent, float _x, float _y, string _spriteName, int _width, int _height) {
		return global::Build.Sprite(_name, _parent, _x, _y, _spriteName, _width, _height);
	}

	static UILabel Label(string _name, GameObject _parent, float _x, float _y, string _text) {
		return global::Build.Label(_name, _parent, _x, _y, _text, 300, 40);
	}

	// A sprite with a button, no handler yet.
	static UIButton Button(string _name, GameObject _parent, float _x, float _y, string _spriteName, int _width, int _height) {
		return Sprite(_name, _parent, _x, _y, _spriteName, _width, _height).gameObject.AddComponent<UIButton>();
	}

	// A sprite button whose click calls _method on _target.
	static UIButton Button(string _name, GameObject _parent, float _x, float _y, string _spriteName, MonoBehaviour _target, string _method) {
		UISprite sprite = Sprite(_name, _parent, _x, _y, _spriteName, 200, 90);
		return global::Build.OnClick(sprite.gameObject, _target, _method);
	}

	static UITable Table(GameObject _object) {
		UITable table = _object.AddComponent<UITable>();
		table.columns = 1;
		table.sorting = UITable.Sorting.Alphabetic;
		table.padding = new Vector2(0f, 4f);
		return table;
	}

	static void Sway(UISprite _sprite, float _speed, float _limit) {
		MainMenuSway sway = _sprite.gameObject.AddComponent<MainMenuSway>();
		sway.swaySpeed = _speed;
		sway.swayLimit = _limit;
	}
}
