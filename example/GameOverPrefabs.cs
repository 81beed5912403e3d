// The example's game-over prefabs: the game over window, name entry, unlock popup, their effects and sounds, and the corners challenge.
using UnityEngine;

public static class GameOverPrefabs {

	// The arena the corner triggers sit in (world units); Challenge_Player3 is placed at its centre.
	const float ArenaLeft = 0f;
	const float ArenaRight = 35f;
	const float ArenaBottom = -14f;
	const float ArenaTop = 14f;
	const float CornerSize = 4f;

	public static void Register() {
		Build.prefabs["GameOver"] = GameOver;
		Build.prefabs["HighscoreEnterName"] = HighscoreEnterName;
		Build.prefabs["PopUp Background Fade"] = PopUpBackgroundFade;
		Build.prefabs["CharacterUnlocked"] = CharacterUnlocked;
		Build.prefabs["Effects/UnlockCharacterFx"] = UnlockCharacterFx;
		Build.prefabs["SoundFx/SoundFx_CharacterUnlocked"] = () => FadingSound("SoundFx_CharacterUnlocked");
		Build.prefabs["SoundFx/SoundFx_KidYeah"] = () => FadingSound("SoundFx_KidYeah");
		Build.prefabs["SoundFx/SoundFx_FieldTick"] = () => TickSound("SoundFx_FieldTick");
		Build.prefabs["SoundFx/SoundFx_ScoreTick"] = () => TickSound("SoundFx_ScoreTick");
		Build.prefabs["SoundFx/SoundFx_TickFinished"] = TickFinishedSound;
		Build.prefabs["Challenge_Player3"] = ChallengePlayer3;
	}

	// The statistics window: seven value labels, the skip button, two ribbons and three end buttons.
	static GameObject GameOver() {
		GameObject root = Build.Obj("GameOver");
		UIGameOver gameOver = root.AddComponent<UIGameOver>();

		gameOver.labelScore = Label("Label_Score", root, 0f, 160f, "");
		gameOver.labelPickups = Label("Label_Pickups", root, -200f, 60f, "");
		gameOver.labelPowerups = Label("Label_Powerups", root, -200f, 10f, "");
		gameOver.labelDistanceTravelled = Label("Label_DistanceTravelled", root, -200f, -40f, "");
		gameOver.labelLongestCombo = Label("Label_LongestCombo", root, 200f, 60f, "");
		gameOver.labelLongestComboTime = Label("Label_LongestComboTime", root, 200f, 10f, "");
		gameOver.labelEnemies = Label("Label_Enemies", root, 200f, -40f, "");

		// Covers the window; UIGameOver finds it by name and destroys it when the score is done.
		GameObject fastClick = Build.Obj("FastClickButton", root);
		gameOver.buttonFastTick = Build.OnClick(fastClick, gameOver, "Button_SkipField");

		GameObject ownRibbon = Build.Obj("Ribbon_OwnHighscore", root, -250f, 220f);
		gameOver.labelRibbonOwnRank = Label("Label_OwnRank", ownRibbon, 0f, 0f, "");
		ownRibbon.SetActive(false);
		gameOver.ribbonOwnHighscore = ownRibbon;

		GameObject onlineRibbon = Build.Obj("Ribbon_OnlineHighscore", root, 250f, 220f);
		gameOver.labelRibbonOnlineHighscore = Label("Label_OnlineHighscore", onlineRibbon, 0f, 20f, "");
		gameOver.labelRibbonOnlineRank = Label("Label_OnlineRank", onlineRibbon, 0f, -20f, "");
		onlineRibbon.SetActive(false);
		gameOver.ribbonOnlineHighscore = onlineRibbon;

		gameOver.buttonList = new UIButton[] {
			Button("Button_PlayAgain", root, -220f, -220f, "gButtonPlayAgain", gameOver, "GameOver_Button_PlayAgain"),
			Button("Button_GameOverMainMenu", root, 0f, -220f, "gButtonMainMenu", gameOver, "GameOver_Button_MainMenu"),
			Button("Button_Tweet", root, 220f, -220f, "gButtonTweet", gameOver, "GameOver_Button_Tweet")
		};
		return root;
	}

	// The name entry popup: the name input, the submit button and the one- and two-rank ribbons.
	static GameObject HighscoreEnterName() {
		GameObject root = Build.Obj("HighscoreEnterName");
		UIEnterName enterName = root.AddComponent<UIEnterName>();
		enterName.audioSource = Sound(root, "highScore1");

		// UIEnterName.Awake sets the popup's scale to 0; this grows it in.
		TweenScale grow = root.AddComponent<TweenScale>();
		grow.from = Vector3.zero;
		grow.to = Vector3.one;
		grow.duration = 0.3f;
		grow.method = UITweener.Method.EaseOut;

		enterName.labelName = Label("Input_Name", root, 0f, 0f, "");
		enterName.uiInput = enterName.labelName.gameObject.AddComponent<UIInput>();
		enterName.uiInput.label = enterName.labelName;
		enterName.uiInput.onSubmit.Add(new EventDelegate(enterName, "GameOver_Button_Submit"));
		Button("Button_Submit", root, 0f, -100f, "gButtonSubmit", enterName, "GameOver_Button_Submit");

		GameObject duo = Build.Obj("Ribbon_Duo", root, 0f, 120f);
		enterName.label_RC_Duo_Own_Rank = Label("Label_DuoOwnRank", duo, -200f, 0f, "");
		enterName.label_RC_Duo_Online_Rank = Label("Label_DuoOnlineRank", duo, 200f, 0f, "");
		enterName.label_RC_Duo_Online_Text = Label("Label_DuoOnlineText", duo, 200f, 40f, "");
		duo.SetActive(false);
		enterName.rcDuo = duo;

		GameObject single = Build.Obj("Ribbon_Single", root, 0f, 120f);
		enterName.label_RC_Single_Rank = Label("Label_SingleRank", single, 0f, 0f, "");
		// Kept as it is for an own-rank-only highscore.
		enterName.label_RC_Single_Text = Label("Label_SingleText", single, 0f, 40f, "[00FFB4]NEW HIGHSCORE");
		single.SetActive(false);
		enterName.rcSingle = single;
		return root;
	}

	// The dark screen behind a popup; PopupBackgroundFade tweens its alpha.
	static GameObject PopUpBackgroundFade() {
		GameObject root = Build.Obj("PopUp Background Fade");
		UISprite sprite = root.AddComponent<UISprite>();
		sprite.spriteName = "gPopupBackground";
		sprite.color = new Color(0f, 0f, 0f, 0f);
		sprite.width = 1280;
		sprite.height = 720;
		root.AddComponent<PopupBackgroundFade>();
		return root;
	}

	// The new character popup: picture, name, challenge text and the close button.
	static GameObject CharacterUnlocked() {
		GameObject root = Build.Obj("CharacterUnlocked");
		UINewPlayerUnlock unlock = root.AddComponent<UINewPlayerUnlock>();
		unlock.unlockSprite = Build.Add<UISprite>("Sprite_Character", root, 0f, 40f);
		unlock.nameLabel = Label("Label_CharacterName", root, 0f, 140f, "");
		unlock.unlockLabel = Label("Label_UnlockText", root, 0f, -80f, "");
		unlock.closeButton = Button("Button_Close", root, 0f, -160f, "gButtonClose", unlock, "Button_Close");
		// Off until the popup's script turns it on, as its Start leaves it.
		unlock.closeButton.enabled = false;
		unlock.buttonPlaySound = unlock.closeButton.gameObject.AddComponent<UIPlaySound>();
		return root;
	}

	static GameObject UnlockCharacterFx() {
		GameObject root = Build.Obj("UnlockCharacterFx");
		UnlockFxManager manager = root.AddComponent<UnlockFxManager>();
		manager.particleSystem = root.AddComponent<ParticleSystem>();
		return root;
	}

	// A one-shot sound that UINewPlayerUnlock fades out on close; it cleans itself up when done.
	static GameObject FadingSound(string _name) {
		GameObject root = Build.Obj(_name);
		SoundVolumeFade fade = root.AddComponent<SoundVolumeFade>();
		fade.audioSource = Sound(root, _name);
		root.AddComponent<CleanUpSoundFx>();
		return root;
	}

	// The looping tick UIGameOver plays while a field counts up and silences between fields.
	static GameObject TickSound(string _name) {
		GameObject root = Build.Obj(_name);
		Sound(root, _name).loop = true;
		return root;
	}

	static GameObject TickFinishedSound() {
		GameObject root = Build.Obj("SoundFx_TickFinished");
		Sound(root, "SoundFx_TickFinished");
		root.AddComponent<CleanUpSoundFx>();
		return root;
	}

	// Four corner triggers, placed relative to the challenge's spot at the arena's centre.
	static GameObject ChallengePlayer3() {
		GameObject root = Build.Obj("Challenge_Player3");
		Challenge_P3_Main main = root.AddComponent<Challenge_P3_Main>();
		float cx = (ArenaLeft + ArenaRight) * 0.5f;
		float cy = (ArenaBottom + ArenaTop) * 0.5f;
		main.topLeft = Corner("Corner_TopLeft", root, main, 0, ArenaLeft - cx, ArenaTop - cy);
		main.topRight = Corner("Corner_TopRight", root, main, 1, ArenaRight - cx, ArenaTop - cy);
		main.bottomLeft = Corner("Corner_BottomLeft", root, main, 2, ArenaLeft - cx, ArenaBottom - cy);
		main.bottomRight = Corner("Corner_BottomRight", root, main, 3, ArenaRight - cx, ArenaBottom - cy);
		return root;
	}

	static BoxCollider2D Corner(string _name, GameObject _parent, Challenge_P3_Main _main, int _cornerID, float _x, float _y) {
		GameObject corner = Build.Obj(_name, _parent, _x, _y);
		BoxCollider2D box = corner.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(CornerSize, CornerSize);
		Challenge_P3_Colliders colliders = corner.AddComponent<Challenge_P3_Colliders>();
		colliders.mainScript = _main;
		colliders.cornerID = _cornerID;
		return box;
	}

	static UILabel Label(string _name, GameObject _parent, float _x, float _y, string _text) {
		return Build.Label(_name, _parent, _x, _y, _text);
	}

	// A sprite button whose click calls _method on _target.
	static UIButton Button(string _name, GameObject _parent, float _x, float _y, string _spriteName, MonoBehaviour _target, string _method) {
		UISprite sprite = Build.Add<UISprite>(_name, _parent, _x, _y);
		sprite.spriteName = _spriteName;
		return Build.OnClick(sprite.gameObject, _target, _method);
	}

	// An AudioSource on _object with a placeholder clip of that name.
	static AudioSource Sound(GameObject _object, string _clip) {
		AudioSource source = _object.AddComponent<AudioSource>();
		source.clip = Resources.Load<AudioClip>("Sound/" + _clip);
		return source;
	}
}
