/*
 * Runs one round of the melon-collecting game as a Unity component: it builds the player, UI
 * labels and life bar, runs a three-step countdown that unpauses the game, then spawns pickups,
 * enemies, bosses and power-ups as points are collected. Score arrives through AddScore and
 * AddScoreNumber into a pending pool that Update drains one point per frame, while AddLife tracks
 * hits, caps life at 5 and starts the game-over sequence at 0. Pause state lives in
 * globalScripts.isPaused; FixedUpdate watches it for changes and forwards pause and resume to the
 * player and every tracked enemy, boss, point and power-up. Other components reach the shared
 * lists, flags and managers through the getters and setters, and queue enemy destruction and
 * delayed pickups that CleanUpObjects works off in turn.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Expects UIBuffManager, GameTracker and PowerUpLogic on the same GameObject, since Start reads
/// all three with GetComponent and later code calls Initialize on two of them.
/// </summary>
public class GameLogic : MonoBehaviour {

	/// <summary>
	/// Number of pickups SpawnInitialPoints places before play; InitialMapSpawn also divides the
	/// initial spawn time by it to get the delay between them.
	/// </summary>
	private static int initialSpawnCount = 22;
	/// <summary>
	/// SpawnPoint compares with a strict less-than, so normal spawning stops once 24 pickups exist.
	/// </summary>
	private static int maxPointSoftCap = 24;							//Maximum Pickups that can appear during normal spawning
	/// <summary>
	/// SpawnPoint returns only when the count is above 35, so an override spawn still goes ahead at
	/// exactly 35.
	/// </summary>
	private static int maxPointHardCap = 35;							//Maximum Pickups that can appear during increased spawning (e.g. Spawn Point Powerup)
	/// <summary>
	/// Enemies and bosses share this cap through GameTracker's count; UpdateMusicPitch also divides
	/// by it.
	/// </summary>
	private static int maxEnemiesHardCap = 50;							//Maximum Enemies
	/// <summary>
	/// Starting spawnEnemyCount at this value makes the first eligible pickup spawn an enemy; after
	/// that one counted pickup must pass between spawns, so every second eligible pickup spawns.
	/// </summary>
	private static int spawnEnemyCap = 1;								//Minimum Melons Collected before Spawn Enemies

	/// <summary>
	/// Scene containers that spawned objects are parented under, found by name in Start.
	/// </summary>
	GameObject enemyGroup, pickupGroup, powerupGroup, soundGroup;
	UIScreenTint screenTint;
	SoundManager soundManager;
	UIBuffManager buffManager;
	GlobalScripts globalScripts;
	GameTracker gameTracker;
	PowerUpLogic powerUpLogic;
	CloudGen cloudGen;

	/// <summary>
	/// With these values GetRandomMapPoint draws x in 0..35 and y in -14..14.
	/// </summary>
	Vector4 playableArea = new Vector4(35f, 14f, 0f, -14f);				//X: maxPoints on X-Axis, Y: maxPoints on Y-Axis, Z: minPoints on X-Axis, W: minPoints on Y-Axis
	/// <summary>
	/// Current lives; AddLife caps it at 5 while alive and ends the round at 0 or below.
	/// </summary>
	int life = 5;
	/// <summary>
	/// Last pause state CheckForPause has handled; Start overwrites it with the live value so only
	/// later changes trigger a pause or resume.
	/// </summary>
	bool oldPauseState = true;


	//-------------------------------------
	//  Player Stuff
	//-------------------------------------
	GameObject playerObject;
	Player player;
	UILifeBar uiLifeBar;
	UILabel scoreLabel;
	UIScoreLabelBG uiScoreLabelBG;
	SpriteRenderer bgSpriteRenderer, bgSpriteRendererOuter;
	EasyJoystick joystick;
	ScoreEntry scoreEntry;
	/// <summary>
	/// Rank of the final score, computed at death and passed on to GameOver.
	/// </summary>
	int ownHighscoreRank;
	/// <summary>
	/// Set on the first point pickup in CheckTriggerBGM; GameOver receives the time elapsed since
	/// this as play time.
	/// </summary>
	System.DateTime trackTimeStart;

	int score = 0;
	/// <summary>
	/// Points earned but not yet shown; Update moves them into score one per frame, and death adds
	/// whatever remains at once.
	/// </summary>
	int scoreToAdd = 0;
    int highscore;
	bool playerDead = false;
	/// <summary>
	/// Score collected while the combo stays at its maximum; reaching 40 swaps the background and
	/// resets it, and a hit or a pickup below max combo clears it.
	/// </summary>
	int scoreBGTracker = 0;
	/// <summary>
	/// Regular enemies spawned since the last boss.
	/// </summary>
	int spawnEnemyBossCount = 0;
	Combo combo;

	bool ppEnemiesSlowed = false;
	/// <summary>
	/// Default value other components read through GetEnemySpeed; SetEnemySpeed replaces it.
	/// </summary>
	private float enemySpeed = 50f;

	bool ppCanPickEnemies = false;
	bool ppEnemiesCanPick = false;
	bool ppExtraScore = false;
	/// <summary>
	/// Base score per collected point before the combo bonus is added; SetScorePerPoint replaces
	/// it.
	/// </summary>
	int scorePerPoint = 5;

	bool ppSpawnPowerUp = false;
	/// <summary>
	/// Regular enemy spawns needed before the next spawn becomes a boss.
	/// </summary>
	private int spawnEnemyBossCap = 10;
	/// <summary>
	/// Initial pickups still to place; SpawnInitialPoints counts it down to zero.
	/// </summary>
	int currentSpawnCount = initialSpawnCount;
	/// <summary>
	/// Eligible pickups counted since the last enemy spawn.
	/// </summary>
	int spawnEnemyCount = spawnEnemyCap;
	/// <summary>
	/// Delay between initial pickup spawns, set once by InitialMapSpawn.
	/// </summary>
	float spawnTimer = 0f;											//My precision timer
	/// <summary>
	/// True until the first point pickup starts the music; ResumeGame checks it so music stays
	/// muted before that.
	/// </summary>
	bool isFirstPickUpBGMTrigger = true;

	/// <summary>
	/// Title banner currently shown; its Key stays null until the first power-up title is made.
	/// </summary>
	KeyValuePair<GameObject, PPTitle> currentPPTitle;
	TweenScale playerIntroTweenScale;
	List<int> unlockedCharacters = new List<int>();
	/// <summary>
	/// Set when UnlockCharacter matches the next progression character; at death it makes
	/// GlobalScripts advance the progression.
	/// </summary>
	bool hadProgression = false;

	/// <summary>
	/// Steps left in the countdown; 3, 2 and 1 show three, two and one dots.
	/// </summary>
	int countdownIndex = 3;


	//-------------------------------------
	//  Element Management
	//-------------------------------------
	List<KeyValuePair<GameObject, BallPoint>> ballPointList = new List<KeyValuePair<GameObject, BallPoint>>();
	/// <summary>
	/// Each live object is stored with its component so loops need no GetComponent; this class only
	/// adds entries on spawn, and the getters hand the lists to other components.
	/// </summary>
	List<KeyValuePair<GameObject, BallPowerUp>> ballPowerUpList = new List<KeyValuePair<GameObject, BallPowerUp>>();
	List<KeyValuePair<GameObject, BallEnemy>> ballEnemyList = new List<KeyValuePair<GameObject, BallEnemy>>();
	List<KeyValuePair<GameObject, BallEnemyBoss>> ballEnemyBossList = new List<KeyValuePair<GameObject, BallEnemyBoss>>();

	/// <summary>
	/// Enemies waiting to be destroyed, filled through GetEnemyDestroyList; CleanUpObjects destroys
	/// the oldest one on its turn.
	/// </summary>
	List<BallEnemy> ballEnemyDestroyList = new List<BallEnemy>();
	List<BallEnemyBoss> ballEnemyBossDestroyList = new List<BallEnemyBoss>();
	/// <summary>
	/// Selects which queue CleanUpObjects serves next: 0 enemies, 1 bosses, 2 delayed pickups.
	/// </summary>
	int cleanUpObjectCounter = 0;

	//Elements
	List<LineLerp> lineList = new List<LineLerp>();

	private P8UnlockChecker p8UnlockChecker = new P8UnlockChecker ();


	//-------------------------------------
	//  Object Frame Control
	//-------------------------------------
	List<DelayedPointPickup> delayedPointPickupList = new List<DelayedPointPickup> ();
	/// <summary>
	/// Counts case-2 visits for character 5 so delayed pickups are handled only on every second
	/// visit.
	/// </summary>
	int skipFrameCounter = 0;


	/// <summary>
	/// Runs before Start, so globalScripts is set before Start and InitializeGameLogic use it, and
	/// the preload happens before the first frame.
	/// </summary>
	void Awake() {
		globalScripts = GameObject.Find ("GlobalScripts").GetComponent<GlobalScripts> ();
		PreLoadResources ();
	}

	/// <summary>
	/// Finds scene objects and components, creates the player out of the field and an initial
	/// screen tint, shows the how-to-play panel and starts the fade-out; play starts only once the
	/// countdown clears isPaused.
	/// </summary>
	void Start () {
		enemyGroup = GameObject.Find ("Group_Enemies");
		pickupGroup = GameObject.Find ("Group_Pickups");
		powerupGroup = GameObject.Find ("Group_Powerups");
		soundGroup = GameObject.Find ("Group_Sound");
		soundManager = GameObject.Find ("SoundManager").GetComponent<SoundManager>();
		bgSpriteRenderer = GameObject.Find ("BackgroundSprite").GetComponent<SpriteRenderer>();
		bgSpriteRendererOuter = GameObject.Find ("BackgroundSpriteOuter").GetComponent<SpriteRenderer>();
		buffManager = GetComponent<UIBuffManager> ();
		gameTracker = GetComponent<GameTracker> ();
		powerUpLogic = GetComponent<PowerUpLogic> ();
        powerUpLogic.Initialize();
		combo = new Combo (this);
		cloudGen = GameObject.Find ("CloudGenerators").GetComponent<CloudGen> ();

        // Read before anything else so CheckForPause reacts only to later changes, not to the
        // state the scene begins in.
        oldPauseState = IsPaused();
        // With isInitial true the tint is set up through Initialize(true) rather than FadeIn, so
        // the 0.2 duration is not used here.
        CreateScreenTint(true, 0.2f);
		// The player has to exist before spawning and the countdown, since SpawnPoint, Countdown
		// and AddLife read playerObject and player.
		playerObject = InitializePlayer ();
		player = playerObject.GetComponent<Player> ();
        GetWebLogic().ResetReturnCode();

		// The how-to-play panel is parented under Panel at unit scale and zero local position and
		// receives this component through Initialize.
		GameObject howToPlayObj = (GameObject)GameObject.Instantiate (Resources.Load ("HowToPlay"), Vector3.zero, Quaternion.identity);
		howToPlayObj.transform.parent = GameObject.Find ("Panel").transform;
		howToPlayObj.transform.localScale = Vector3.one;
		howToPlayObj.transform.localPosition = Vector3.zero;
		howToPlayObj.GetComponent<UIHowToPlay> ().Initialize (this);

		//Show Hero4 Challenge at Game start
		if (PlayerPrefs.GetInt ("unlockedcharacter3", -1) != 1) {
			GameObject hero4Challenge = (GameObject)GameObject.Instantiate (Resources.Load ("Challenge_Player3"), Vector3.zero, Quaternion.identity);
			hero4Challenge.transform.position = new Vector3 (17.5f, 0f, 0f);
		}

		// The stats upload runs as a coroutine alongside the rest of the scene start.
		CheckSubmitStats ();
		GameObject.Find ("TransitionFade").GetComponent<TransitionFade> ().BeginFadeOut ();
	}

	/// <summary>
	/// Must run after Start, since it uses playerObject and player set there. Scales the player
	/// from zero to 1.3 over 0.65 s of real time, moves it onto the field at (17.5, 0), prepares
	/// the hidden score and life UI, and starts the countdown one second later.
	/// </summary>
	public void InitializeGameLogic() {
		playerIntroTweenScale = playerObject.AddComponent<TweenScale> ();
		playerIntroTweenScale.duration = 0.65f;
		// Runs on real time, so the intro scale plays regardless of Time.timeScale.
		playerIntroTweenScale.ignoreTimeScale = true;
		playerIntroTweenScale.style = UITweener.Style.Once;
		playerIntroTweenScale.method = UITweener.Method.EaseOut;
		playerIntroTweenScale.from = Vector3.zero;
		playerIntroTweenScale.to = new Vector3 (1.3f, 1.3f, 1.3f);
		EventDelegate.Add (playerIntroTweenScale.onFinished, RemovePlayerIntroTween);

		playerObject.transform.position = new Vector3 (17.5f, 0f, 0f);

		player.SetInitialized ();
		buffManager.Initialize ();

		InitializeScoreLabel ();
		InitializeLifeBar ();

		Invoke ("InitializeCountdown", 1f);
	}
	
	/// <summary>
	/// Pause detection and queue cleanup run on the fixed step; cleanup serves one queue per call,
	/// so each queue is visited every third fixed step.
	/// </summary>
	void FixedUpdate () {
		CheckForPause ();
		CleanUpObjects ();

		//Update LineLerp Position (Compensate for Panel size changes)
		foreach(LineLerp lineLerp in lineList) {
			// Viewport (0.85, 0.97) is near the top-right of the view; ShootLine first aims each
			// line at 0.86 and this retargets it from the next fixed step on.
			lineLerp.UpdateTargetPosition(Camera.main.ViewportToWorldPoint (new Vector3(0.85f, 0.97f, 0)));
		}
	}

	void Update() {
		// This check comes before the pause return, so F spawns an enemy at (15, 15) even while
		// paused.
		if (Input.GetKeyDown (KeyCode.F)) {
			SpawnEnemy (new Vector3 (15f, 15f, 0f));
		}

		// Combo receives the pause flag before the early return, so it is updated on paused frames
		// too.
		combo.Update (IsPaused ());

		if (IsPaused ()) {
			return;
		}

		//Score
		if (scoreToAdd > 0) {
            // Drains at most one point per frame: with 12 pending, the label counts up over 12
            // unpaused frames. The first branch only handles a pending amount smaller than the
            // step.
            float scoreDecrease = 1;
			if (this.scoreToAdd - (int)scoreDecrease < 0) {
				score += this.scoreToAdd;
				this.scoreToAdd = 0;
			} else {
				this.scoreToAdd -= (int)scoreDecrease;
				score += (int)scoreDecrease;
			}
			// The score label and its background copy get the same text on each frame that score
			// changes.
			scoreLabel.text = "" + score;
			uiScoreLabelBG.UpdateText ("" + score);
		}
	}

	/// <summary>
	/// Invoked one second after InitializeGameLogic; starts the dot countdown and, at the same
	/// time, spreads the 22 initial pickups over 2.5 s.
	/// </summary>
	void InitializeCountdown() {
		countdownIndex = 3;
		Countdown ();
		InitialMapSpawn (2.5f);
	}

	/// <summary>
	/// Shows one step per second through Invoke: index 3, 2 and 1 show dots, then at 0 it resets
	/// tracking, enables the in-game buttons, unpauses and tweens in the score and life UI, 3 s
	/// after the first step.
	/// </summary>
	void Countdown() {
		if (countdownIndex <= 0) {
			// Done at the moment of unpause, so distance tracking starts from the player's
			// position at that point.
			player.ResetLastPosition ();
			gameTracker.TrackerResetDistanceTravelled ();
			globalScripts.GetScreenManager ().ingameScreen.OverrideTweenButtonEnable (false);
			globalScripts.GetScreenManager ().ingameScreen.SetButtonEnabledState (true);
			// CheckForPause notices this change on the next fixed step and resumes every tracked
			// object.
			globalScripts.isPaused = false;
			TweenInScoreLabels ();
			TweenInLifeBar ();
		} else {
			GameObject countdownObj = (GameObject)GameObject.Instantiate (Resources.Load ("Countdown"), Vector3.zero, Quaternion.identity);

			if (countdownIndex == 3) {
				countdownObj.GetComponent<Countdown> ().Initialize ("...");
			} else if (countdownIndex == 2) {
				countdownObj.GetComponent<Countdown> ().Initialize ("..");
			} else {
				countdownObj.GetComponent<Countdown> ().Initialize (".");
			}
			countdownIndex--;
			Invoke ("Countdown", 1f);
		}

		//Initialize Ectra Collider
		if (GetPlayer ().GetCharacterID () == 3) {
			foreach (KeyValuePair<GameObject, BallPoint> points in ballPointList) {
				points.Value.ActivateExtraCollision ();
			}
		}
	}

	/// <summary>
	/// Reuses an existing score label or creates one under InGame, anchors the label and its
	/// background copy to the UI root with the same offsets (325 units wide, 90 tall), and sets
	/// both to zero scale so they stay hidden until TweenInScoreLabels.
	/// </summary>
	void InitializeScoreLabel() {
		GameObject scoreLabelObj = GameObject.Find ("Score Label");
		if (scoreLabelObj == null) {
			GameObject scoreLabelPrebObj = (GameObject)GameObject.Instantiate (Resources.Load ("Score Label"), Vector3.zero, Quaternion.identity);
			scoreLabelPrebObj.name = "Score Label";
			scoreLabelPrebObj.transform.parent = GameObject.Find ("InGame").transform;
			scoreLabelPrebObj.transform.localScale = Vector3.one;
			scoreLabelPrebObj.transform.localPosition = Vector3.zero;
		}

		scoreLabel = GameObject.Find ("Label (Score)").GetComponent<UILabel> ();
		scoreLabel.text = "" + 0;
		scoreLabel.leftAnchor.target = globalScripts.GetUIRoot().transform;
		scoreLabel.leftAnchor.absolute = -461;
		scoreLabel.rightAnchor.target = globalScripts.GetUIRoot().transform;
		scoreLabel.rightAnchor.absolute = -136;
		scoreLabel.topAnchor.target = globalScripts.GetUIRoot().transform;
		scoreLabel.topAnchor.absolute = -10;
		scoreLabel.bottomAnchor.target = globalScripts.GetUIRoot().transform;
		scoreLabel.bottomAnchor.absolute = -100;

		uiScoreLabelBG = GameObject.Find ("Label (Score_BG)").GetComponent<UIScoreLabelBG> ();
		UILabel uiScoreLabelBGText = uiScoreLabelBG.gameObject.GetComponent<UILabel> ();
		uiScoreLabelBGText.leftAnchor.target = globalScripts.GetUIRoot().transform;
		uiScoreLabelBGText.leftAnchor.absolute = -461;
		uiScoreLabelBGText.rightAnchor.target = globalScripts.GetUIRoot().transform;
		uiScoreLabelBGText.rightAnchor.absolute = -136;
		uiScoreLabelBGText.topAnchor.target = globalScripts.GetUIRoot().transform;
		uiScoreLabelBGText.topAnchor.absolute = -10;
		uiScoreLabelBGText.bottomAnchor.target = globalScripts.GetUIRoot().transform;
		uiScoreLabelBGText.bottomAnchor.absolute = -100;

		scoreLabel.transform.localScale = Vector3.zero;
		uiScoreLabelBG.transform.localScale = Vector3.zero;
	}

	/// <summary>
	/// Bounces both labels from zero to unit scale over 1 s of real time; only the front label's
	/// tween carries the finish callback, which removes both tweens since they share the same
	/// duration.
	/// </summary>
	void TweenInScoreLabels() {
		TweenScale tS = scoreLabel.gameObject.AddComponent<TweenScale> ();
		tS.duration = 1f;
		tS.ignoreTimeScale = true;
		tS.style = UITweener.Style.Once;
		tS.method = UITweener.Method.BounceIn;
		tS.from = Vector3.zero;
		tS.to = Vector3.one;
		EventDelegate.Add (tS.onFinished, RemoveScoreLabelTweens);

		TweenScale tSB = uiScoreLabelBG.gameObject.AddComponent<TweenScale> ();
		tSB.duration = 1f;
		tSB.ignoreTimeScale = true;
		tSB.style = UITweener.Style.Once;
		tSB.method = UITweener.Method.BounceIn;
		tSB.from = Vector3.zero;
		tSB.to = Vector3.one;
	}

	/// <summary>
	/// Also sets the final scales: the background copy ends at (1.1, 1.2, 1), larger than the
	/// label, and SetBaseScale records that size on it.
	/// </summary>
	void RemoveScoreLabelTweens() {
		Destroy (scoreLabel.gameObject.GetComponent<TweenScale> ());
		Destroy (uiScoreLabelBG.gameObject.GetComponent<TweenScale> ());

		scoreLabel.transform.localScale = Vector3.one;
		uiScoreLabelBG.transform.localScale = new Vector3 (1.1f, 1.2f, 1f);
		uiScoreLabelBG.SetBaseScale (new Vector3 (1.1f, 1.2f, 1f));
	}

	/// <summary>
	/// Finds or creates the life bar under InGame and sets each sprite's alpha to 0, so
	/// UpdateLifeBar can set the life count while the bar stays invisible until TweenInLifeBar.
	/// </summary>
	void InitializeLifeBar() {
		GameObject lifeBarObj = GameObject.Find ("LifeBar");
		if (lifeBarObj == null) {
			GameObject lifeBarPrebObj = (GameObject)GameObject.Instantiate (Resources.Load ("LifeBar"), Vector3.zero, Quaternion.identity);
			lifeBarPrebObj.name = "LifeBar";
			lifeBarPrebObj.transform.parent = GameObject.Find ("InGame").transform;
			lifeBarPrebObj.transform.localScale = Vector3.one;
			lifeBarPrebObj.transform.localPosition = Vector3.zero;
		}

		uiLifeBar = GameObject.Find ("LifeBar").GetComponent<UILifeBar> ();
		foreach (UISprite uiSprite in uiLifeBar.lifeSpriteList) {
			uiSprite.color = new Color (uiSprite.color.r, uiSprite.color.g, uiSprite.color.b, 0f);
		}
		uiLifeBar.UpdateLifeBar (life, false);
	}

	/// <summary>
	/// Fades each life sprite from 0 to 1 over 0.85 s; the finish callback sits on the last
	/// sprite's tween only, and since all share the same duration it removes every tween at once.
	/// </summary>
	void TweenInLifeBar() {
		TweenAlpha tweenAlpha = null;
		foreach (UISprite uiSprite in uiLifeBar.lifeSpriteList) {
			tweenAlpha = uiSprite.gameObject.AddComponent<TweenAlpha> ();
			tweenAlpha.duration = 0.85f;
			tweenAlpha.ignoreTimeScale = true;
			tweenAlpha.style = UITweener.Style.Once;
			tweenAlpha.method = UITweener.Method.EaseIn;
			tweenAlpha.from = 0f;
			tweenAlpha.to = 1f;
		}
		EventDelegate.Add (tweenAlpha.onFinished, RemoveLifeBarTween);
	}

	void RemoveLifeBarTween() {
		foreach (UISprite uiSprite in uiLifeBar.lifeSpriteList) {
			Destroy (uiSprite.gameObject.GetComponent<TweenAlpha> ());
		}
	}
	
	/// <summary>
	/// Reseeds first, then splits the time evenly: 2.5 s over 22 points gives about 0.114 s between
	/// spawns.
	/// </summary>
	void InitialMapSpawn(float _timeToSpawn) {
		GenerateRandomSeed ();
		spawnTimer = _timeToSpawn / initialSpawnCount;
		Invoke ("SpawnInitialPoints", spawnTimer);
	}

	/// <summary>
	/// Re-invokes itself until the count reaches 0; each initial pickup skips the soft cap and
	/// plays the spawn sound.
	/// </summary>
	void SpawnInitialPoints() {
		if (currentSpawnCount <= 0) {
			return;
		}

		// Overriding skips the soft cap of 24, but the hard cap of 35 still applies.
		SpawnPoint (true, true, false);
		currentSpawnCount--;
		Invoke ("SpawnInitialPoints", spawnTimer);
	}

	/// <summary>
	/// Called when a point is collected. Feeds the combo, then may spawn an enemy (not while the
	/// player can eat enemies), a replacement point and a power-up, and draws a line effect from
	/// the point when one is given.
	/// </summary>
	public void PointPickedUp(Vector3 _position, Color _mellonColor, BallPoint _sourceBP, bool _spawnPowerUp, bool _spawnEnemy, bool _spawnPoint) {
		combo.AddCombo (_mellonColor);

		//Spawn Enemy
		if (_spawnEnemy == true && GetCanPickEnemies () == false) {
			// With a cap of 1 this alternates: spawn and reset to 0, count up to 1, spawn again.
			// Each spawn advances the boss counter, so after 10 regular enemies the next spawn is
			// a boss and the counter resets; a spawn refused by the enemy cap still moves both
			// counters.
			if (spawnEnemyCount >= spawnEnemyCap) {
				//Spawn Boss
				if (spawnEnemyBossCount >= spawnEnemyBossCap) {
					SpawnEnemyBoss (_position);
					spawnEnemyBossCount = 0;
				} else {
					SpawnEnemy (_position);
					spawnEnemyBossCount++;
				}
				spawnEnemyCount = 0;
			} else {
				spawnEnemyCount++;
			}
		}

		//Spawn New Point
		if (_spawnPoint == true) {
			// The replacement point keeps to the soft cap and plays no spawn sound.
			SpawnPoint (false, false, false);
		}

		//Spawn Powerup (doubled chance while the spawn rate power-up is active)
		if (_spawnPowerUp == true) {
			// Integer Range excludes the upper bound, so rand is 0 to 11: one chance in 12
			// normally, two in 12 while ppSpawnPowerUp is set.
			int rand = UnityEngine.Random.Range(0, 12);
			if (ppSpawnPowerUp == true) {
				if (rand < 2) {
					SpawnPowerUp (false);
				}
			} else {
				if (rand == 0) {
					SpawnPowerUp (false);
				}
			}
		}

		//LineLerp Fx
		if (_sourceBP != null) {
			ShootLine (_sourceBP);
		}
	}

	/// <summary>
	/// Sends a coloured line from the point toward the score corner; its colour is the current
	/// background colour with the hue shifted by TFTools.ConvertFrom255(-150) and wrapped into
	/// 0..1, and the line is kept in lineList so FixedUpdate keeps retargeting it.
	/// </summary>
	void ShootLine(BallPoint _sourceBP) {
		Vector3 scorePosition = Camera.main.ViewportToWorldPoint (new Vector3(0.86f, 0.97f, 0));

		GameObject lineObj = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/LineLerp"), Vector3.zero, Quaternion.identity);
		Color bgColor = GetBackgroundColor ();
		HSBColor hColor = HSBColor.FromColor (bgColor);
		hColor.h = TFTools.WrapValue (hColor.h, TFTools.ConvertFrom255 (-150f), 0f, 1f);
		LineLerp lineLerp = lineObj.GetComponent<LineLerp> ();
		lineLerp.Initialize (_sourceBP.transform.position, scorePosition, 0.3f, hColor.ToColor (), this);
		lineList.Add(lineLerp);
	}
		
	/// <summary>
	/// Returns null without spawning once GameTracker reports 50 or more enemies; otherwise places
	/// a half-scale enemy under the enemy group and records it.
	/// </summary>
	public GameObject SpawnEnemy(Vector3 _position) {
		if (gameTracker.TrackerGetCurrentEnemies () < maxEnemiesHardCap) {
			GameObject ballEnemy = (GameObject)GameObject.Instantiate (Resources.Load ("BallEnemy"), _position, Quaternion.identity);
			ballEnemy.transform.parent = enemyGroup.transform;
			ballEnemy.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			ballEnemyList.Add (new KeyValuePair<GameObject, BallEnemy> (ballEnemy, ballEnemy.GetComponent<BallEnemy> ()));
			return ballEnemy;
		}
		return null;
	}

	/// <summary>
	/// Shares the 50-enemy cap with regular enemies; bosses are named BallEnemyBoss and scaled to
	/// 0.7.
	/// </summary>
	public GameObject SpawnEnemyBoss(Vector3 _position) {
		if (gameTracker.TrackerGetCurrentEnemies () < maxEnemiesHardCap) {
			GameObject ballEnemyBoss = (GameObject)GameObject.Instantiate (Resources.Load ("BallEnemyBoss"), _position, Quaternion.identity);
			ballEnemyBoss.name = "BallEnemyBoss";
			ballEnemyBoss.transform.parent = enemyGroup.transform;
			ballEnemyBoss.transform.localScale = new Vector3(0.7f, 0.7f, 1f);
			ballEnemyBossList.Add (new KeyValuePair<GameObject, BallEnemyBoss> (ballEnemyBoss, ballEnemyBoss.GetComponent<BallEnemyBoss> ()));
			return ballEnemyBoss;
		}
		return null;
	}

	/// <summary>
	/// Returns without spawning when more than 35 pickups exist; below 24, or with _overrideLimit,
	/// it places one point. _initialSpawn is passed to the point and also plays the spawn sound,
	/// and _ppSpawnPoints adds an effect flying from the player to the new point in its colour.
	/// </summary>
	public void SpawnPoint(bool _overrideLimit, bool _initialSpawn, bool _ppSpawnPoints) {
		if (gameTracker.TrackerGetCurrentPickups() > maxPointHardCap) {
			return;
		}
	
		if (gameTracker.TrackerGetCurrentPickups() < maxPointSoftCap || _overrideLimit) {
			Vector3 randomPoint = GetRandomMapPoint ();
			bool normalSpawn = false;
			// Keeps drawing map points until one lies more than 6 units from the player.
			while (normalSpawn == false) {
				if (Vector3.Distance (playerObject.transform.position, randomPoint) > 6f) {
					normalSpawn = true;
				} else {
					randomPoint = GetRandomMapPoint ();
				}
			}
			GameObject ballPoint = (GameObject)GameObject.Instantiate (Resources.Load ("BallPoint"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
			ballPoint.transform.parent = pickupGroup.transform;
			ballPoint.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			ballPointList.Add (new KeyValuePair<GameObject, BallPoint>(ballPoint, ballPoint.GetComponent<BallPoint>()));
			BallPoint newBP = ballPoint.GetComponent<BallPoint> ();
			newBP.Initialize (_initialSpawn);

			if (_ppSpawnPoints == true) {
				GameObject ppBallPointFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/ppBallPointFx"), GetPlayerObject().transform.position, Quaternion.identity);
				ppBallPointFx.GetComponent<PPBallPointFx> ().Initialize (ballPoint.transform.position, newBP.GetColor ());
			}

			if (_initialSpawn == true) {
				PlaySound (SoundManager.SoundEffect.pointSpawn, randomPoint);
			}
		}
	}

	/// <summary>
	/// Draws a power-up from PowerUpLogic only while at most 5 power-ups exist or _overrideLimit is
	/// set, then places the prefab for its type at a random map point more than 6 units from the
	/// player, hands it the drawn data and records it.
	/// </summary>
	public void SpawnPowerUp(bool _overrideLimit) {
		// Drawn only when it may spawn: a timed one drawn and then refused would never go back to the pool.
		PowerUpLogic.PowerUpBase powerUpBase = (gameTracker.TrackerGetCurrentPowerUps() <= 5 || _overrideLimit) ? GetPowerUpLogic ().GetRandomPowerUp () : null;

		if (powerUpBase == null) {
			return;
		}

		// Same test as the draw above, so a drawn power-up always reaches this branch.
		if (gameTracker.TrackerGetCurrentPowerUps() <= 5 || _overrideLimit) {
			Vector3 randomPoint = GetRandomMapPoint ();
			bool normalSpawn = false;
			while (normalSpawn == false) {
				if (Vector3.Distance (playerObject.transform.position, randomPoint) > 6f) {
					normalSpawn = true;
				} else {
					randomPoint = GetRandomMapPoint ();
				}
			}

			GameObject ballPowerUp = null;
			// Each type maps to its own prefab; any other type falls back to the SpawnPoints
			// prefab while keeping the drawn data.
			switch (powerUpBase.powerUpType) {
			case PowerUpLogic.PowerUpType.ADDLIFE:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(AddLife)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.ENEMIESPICK:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(EnemiesPick)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.EXTRASCORE:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(ExtraScore)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.NEWDIRECTION:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(NewDirection)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.PICKENEMIES:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(PickEnemies)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.REMOVEENEMIES:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(RemoveEnemies)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.SIZEDECREASE:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(SizeDecrease)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.SLOWERENEMIES:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(SlowerEnemies)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.SPAWNPOINTS:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(SpawnPoints)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.SPAWNRATE:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(SpawnRate)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			case PowerUpLogic.PowerUpType.SPEEDBOOST:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(SpeedBoost)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			default:
				ballPowerUp = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUps/BallPowerUp(SpawnPoints)"), new Vector3(randomPoint.x, randomPoint.y, 0.1f), Quaternion.identity);
				break;
			}
			
			ballPowerUp.GetComponent<BallPowerUp>().InitializePowerUp(powerUpBase);
			ballPowerUp.transform.parent = powerupGroup.transform;
			ballPowerUpList.Add (new KeyValuePair<GameObject, BallPowerUp> (ballPowerUp, ballPowerUp.GetComponent<BallPowerUp>()));
		}
	}

	/// <summary>
	/// Destroys a tint found by name before making a new one, so this path leaves one object named
	/// ScreenTint. The initial tint uses Initialize(true) and ignores _fadeDuration; later ones
	/// fade in over it. The result is kept in screenTint, which CheckForPause fades out on resume.
	/// </summary>
	UIScreenTint CreateScreenTint(bool _isInitial, float _fadeDuration) {
		GameObject screenTintObj = GameObject.Find ("ScreenTint");
		if (screenTintObj != null) {
			Object.Destroy (screenTintObj);
		}

		screenTintObj = (GameObject)GameObject.Instantiate (Resources.Load ("ScreenTint"), Vector3.zero, Quaternion.identity);
		screenTintObj.name = "ScreenTint";
		screenTint = screenTintObj.GetComponent<UIScreenTint> ();
		if (_isInitial == true) {
			screenTint.Initialize (true);
		} else {
			screenTint.FadeIn (_fadeDuration);
		}
		return screenTint;
	}

	/// <summary>
	/// Each call creates its own SoundFx object under the sound group, so sounds can overlap;
	/// nothing plays while muted. Melon sounds play at 0.5 and point-spawn sounds at 0.15 volume, a
	/// randomPitchDifference of 0.1 gives a pitch between 0.9 and 1.1, and effects flagged
	/// playSquish add a squish sound at 0.3.
	/// </summary>
	public void PlaySound(SoundManager.SoundEffect _soundEffect, Vector3 _position) {
		if (soundManager.GetIsMuted () == true) {
			return;
		}

		GameObject soundFx = (GameObject)GameObject.Instantiate (Resources.Load ("SoundFx/SoundFx"), _position, Quaternion.identity);
		soundFx.transform.parent = soundGroup.transform;
		
		AudioSource audioS = soundFx.GetComponent<AudioSource>();

		if (_soundEffect == SoundManager.SoundEffect.pMellon) {
			audioS.volume = 0.5f;
		}

		SoundManager.AudioEffect audioEffect = new SoundManager.AudioEffect ();
		audioEffect = soundManager.GetAudioClip (_soundEffect);
		audioS.clip = audioEffect.audioClip;
		if (audioEffect.randomPitchDifference != 0f) {
			float randomPitch = UnityEngine.Random.Range(-audioEffect.randomPitchDifference, audioEffect.randomPitchDifference);
			audioS.pitch = 1f + randomPitch;
		}

		//Lower SFX Level for Point Spawn
		if (_soundEffect == SoundManager.SoundEffect.pointSpawn) {
			audioS.volume = 0.15f;
		}

		audioS.Play ();

		if (audioEffect.playSquish == true) {
			GameObject soundFxSquish = (GameObject)GameObject.Instantiate (Resources.Load ("SoundFx/SoundFx"), _position, Quaternion.identity);
			soundFxSquish.transform.parent = soundGroup.transform;
			AudioSource audioSS = soundFxSquish.GetComponent<AudioSource>();
			audioSS.clip = soundManager.GetAudioClip (SoundManager.SoundEffect.squishSound).audioClip;
			audioSS.volume = 0.3f;
			audioSS.Play ();
		}
	}

	public void CreateCircleFx(Vector3 _position, bool _isPoint, bool _fadeIn, bool _isPointFx) {
	}

	/// <summary>
	/// Forwards the colour effect to each tracked point.
	/// </summary>
	public void BallPoint_ApplyColorFx() {
		foreach(KeyValuePair<GameObject, BallPoint> points in ballPointList) {
			points.Value.ApplyColorFx();
		}
	}

	/// <summary>
	/// Placed at x 17.5, the centre of the 0..35 field, in front at z -5; used for lost lives.
	/// </summary>
	public void CreateFlashFx() {
		GameObject flashFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/FlashFx"), new Vector3(17.5f, 0f,-5f), Quaternion.identity);
		flashFx.GetComponent<FlashFx> ().Initialize (0.1f, 0.25f, 0.4f);
	}

	/// <summary>
	/// Shorter flash timings than CreateFlashFx: 0.05, 0.15 and 0.2 against 0.1, 0.25 and 0.4.
	/// </summary>
	public void CreatePowerUpFlashFx() {
		GameObject flashFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/PowerUpFlashFx"), new Vector3(17.5f, 0f,-5f), Quaternion.identity);
		flashFx.GetComponent<FlashFx>().Initialize (0.05f, 0.15f, 0.2f);
	}

	//------------------------------
	//  SCORE & Combo
	//------------------------------
	public void AddScore(Vector3 _floatingTextPosition, bool _showFloatingFx) {
		scoreToAdd += scorePerPoint + combo.BonusScore ();

		//Count Combos at Max
		if (combo.GetIsAtMaxCombo () == true) {
			scoreBGTracker += scorePerPoint + combo.BonusScore ();
			//Fire Change BG Color
			if (scoreBGTracker >= 40) {
				NewComboBackground ();
				AddScoreNumber (50, "!", TFTools.RandomVector (GetPlayerObject ().transform.position, 1f, 0.5f), TFTools.ConvertToColor (200f, 230f, 45f), true);
			}
		} else {
			scoreBGTracker = 0;
		}

		//Floating Text
		if (_showFloatingFx == true) {
			GameObject floatingScorePanel = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/FloatingScorePanel"), _floatingTextPosition, Quaternion.identity);
			floatingScorePanel.transform.parent = globalScripts.GetUIPanel ().transform;
			floatingScorePanel.GetComponent<FloatingScoreLabel>().Initialize(scorePerPoint + combo.BonusScore(), "", _floatingTextPosition, TFTools.ConvertToColor(160, 255, 140));
		}

		GameObject scoreFx;
		// Tiers by combo count: below 2 uses ScoreFx0, 2–3 ScoreFx1, 4–5 ScoreFx2, 6 ScoreFx3, 7
		// or more ScoreFx4; the effect is placed at the score label's local position.
		if (combo.GetCombo () < 2) {
			scoreFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/ScoreFx0"), Vector3.zero, Quaternion.identity);
		} else if(combo.GetCombo() >= 2 && combo.GetCombo() < 4) {
			scoreFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/ScoreFx1"), Vector3.zero, Quaternion.identity);
		} else if(combo.GetCombo() >= 4 && combo.GetCombo() < 6) {
			scoreFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/ScoreFx2"), Vector3.zero, Quaternion.identity);
		} else if(combo.GetCombo() >= 6 && combo.GetCombo() < 7) {
			scoreFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/ScoreFx3"), Vector3.zero, Quaternion.identity);
		} else {
			scoreFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/ScoreFx4"), Vector3.zero, Quaternion.identity);
		}
		scoreFx.transform.parent = globalScripts.GetUIPanel ().transform;
		scoreFx.transform.localPosition = scoreLabel.transform.localPosition;
	}

	/// <summary>
	/// Queues any amount into the pending score and shows it as floating text with a suffix;
	/// _scoreFx adds the top-tier score effect at the label.
	/// </summary>
	public void AddScoreNumber(int _score, string _afterText, Vector3 _position, Color _color, bool _scoreFx) {
		scoreToAdd += _score;

		//Floating Text
		GameObject floatingScorePanel = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/FloatingScorePanel"), GetPlayerObject().transform.position, Quaternion.identity);
		floatingScorePanel.transform.parent = globalScripts.GetUIPanel ().transform;
		floatingScorePanel.GetComponent<FloatingScoreLabel>().Initialize(_score, _afterText, _position, _color);

		if(_scoreFx == true) {
			GameObject scoreFx;
			scoreFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/ScoreFx4"), Vector3.zero, Quaternion.identity);
			scoreFx.transform.parent = globalScripts.GetUIPanel ().transform;
			scoreFx.transform.localPosition = scoreLabel.transform.localPosition;
		}
	}

	/// <summary>
	/// Reset first so the 40-point tally starts over with the new background.
	/// </summary>
	public void NewComboBackground() {
		scoreBGTracker = 0;
		combo.SetRandomBGColor ();
	}

	/// <summary>
	/// Goes through the pending pool, so the label counts up like for any other score.
	/// </summary>
	public void DebugAddScore(int _score) {
		scoreToAdd += _score;
	}

	public int GetScore() {
		return score;
	}

	//Def. Access
	public void SetScorePerPoint(int _scorePerPoint) {
		scorePerPoint = _scorePerPoint;
	}

	public int GetRandomSeed() {
		return globalScripts.GetRandomSeed ();
	}

	public void GenerateRandomSeed() {
		globalScripts.GenerateRandomSeed ();	
	}

	void GenerateBaseRandomSeed() {
		globalScripts.GenerateRandomSeed ();	
	}


	//-------------------------------------
	//  Non-Related Methods
	//-------------------------------------
	public Vector3 GetRandomMapPoint() {
		// Uniform within playableArea: x from its z to its x component (0..35), y from w to y
		// (-14..14), with z fixed at 0.
		float xAxis = UnityEngine.Random.Range (playableArea.z, playableArea.x);
		float yAxis = UnityEngine.Random.Range (playableArea.w, playableArea.y);
		return new Vector3 (xAxis, yAxis, 0f);
	}

	/// <summary>
	/// Each component is drawn independently in -1..1, so the vector is not normalised and its
	/// length ranges from 0 to about 1.41.
	/// </summary>
	public Vector2 GetRandomDirection() {
		float xDir = UnityEngine.Random.Range (-1f, 1f);
		float yDir = UnityEngine.Random.Range (-1f, 1f);
		return new Vector2 (xDir, yDir);
	}

	/// <summary>
	/// On the first call only, it stamps the start time, starts the music with the current
	/// music-mute setting and schedules a flash 0.01 s later. Every call then gives each point a
	/// new random colour from GetRandomColor(0.8, 1) and starts its particles.
	/// </summary>
	public void CheckTriggerBGM() {
		//Trigger & Activate the BGM on First Point Pickup
		if (isFirstPickUpBGMTrigger == true) {
			isFirstPickUpBGMTrigger = false;
			trackTimeStart = System.DateTime.Now;
			GetMusicManager().TriggerStartMusic();
			GetMusicManager().SetMusicMuted(soundManager.GetIsMusicMuted());
			Invoke ("FirstTimeFlashTrigger", 0.01f);
		}

		//Point Color
		foreach(KeyValuePair<GameObject, BallPoint> points in ballPointList) {
			points.Value.SetBaseColor(GetRandomColor(0.8f, 1f));
			points.Value.UpdateParticleColor();
			points.Value.ActivateParticleSystem();
		}
	}

	/// <summary>
	/// Like CreateFlashFx but with shorter timings, tinted by the current combo background at 0.25.
	/// </summary>
	void FirstTimeFlashTrigger() {
		GameObject flashFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/FlashFx"), new Vector3(17.5f, 0f,-5f), Quaternion.identity);
		FlashFx fFx = flashFx.GetComponent<FlashFx>();
		fFx.Initialize (0.05f, 0.15f, 0.25f);
		fFx.SetTransparency(combo.GetBackgroundColor(), 0.25f);
	}

	/// <summary>
	/// Maps enemy count to pitch linearly: 0 enemies gives 0.99, 25 gives 1.02, 50 gives 1.05.
	/// </summary>
	public void UpdateMusicPitch() {
		float minPitch = 0.99f;
		float pitch = minPitch + 0.06f * ((float)GetGameTracker ().TrackerGetCurrentEnemies () / (float)maxEnemiesHardCap);
		GetMusicManager().SetMusicPitch(pitch);
	}

	public bool GetIsMuted() {
		return soundManager.GetIsMuted ();
	}

	/// <summary>
	/// Acts only when globalScripts.isPaused differs from the stored state. Pausing forwards to all
	/// objects, adds a fresh tint fading in over 0.3 s and turns the joystick off; resuming fades
	/// the stored tint out over 0.2 s and turns it back on. The new state is stored last so each
	/// change is handled once.
	/// </summary>
	void CheckForPause() {
		if (oldPauseState != IsPaused()) {
			if (IsPaused () == true) {
				PauseGame ();
				CreateScreenTint (false, 0.3f);
				if (joystick != null) {
					joystick.isActivated = false;
				}
			} else {
				ResumeGame ();
				screenTint.FadeOut (0.2f);
				if (joystick != null) {
					joystick.isActivated = true;
				}
			}
			oldPauseState = IsPaused ();
		}
	}

	/// <summary>
	/// Pauses the player, then each enemy, boss, point and power-up, and mutes the music.
	/// </summary>
	void PauseGame() {
		player.GameState_Pause ();

		if (ballEnemyList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallEnemy> enemy in ballEnemyList) {
				enemy.Value.GameState_Pause ();			
			}			
		}

		if (ballEnemyBossList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallEnemyBoss> enemy in ballEnemyBossList) {
				enemy.Value.GameState_Pause ();			
			}			
		}

		if (ballPointList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallPoint> points in ballPointList) {
				points.Value.GameState_Pause ();			
			}			
		}

		if (ballPowerUpList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallPowerUp> powerUp in ballPowerUpList) {
				powerUp.Value.GameState_Pause ();			
			}			
		}

		GetMusicManager ().SetMusicMuted (true);
	}

	/// <summary>
	/// Mirrors PauseGame in the same order.
	/// </summary>
	void ResumeGame() {
		player.GameState_Resume ();

		if (ballEnemyList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallEnemy> enemy in ballEnemyList) {
				enemy.Value.GameState_Resume ();			
			}			
		}

		if (ballEnemyBossList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallEnemyBoss> enemy in ballEnemyBossList) {
				enemy.Value.GameState_Resume ();			
			}			
		}

		if (ballPointList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallPoint> points in ballPointList) {
				points.Value.GameState_Resume ();			
			}			
		}

		if (ballPowerUpList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallPowerUp> powerUp in ballPowerUpList) {
				powerUp.Value.GameState_Resume ();			
			}			
		}

		//Only un-mutes if FirstPickUp (Start Music) was Triggerd
		if (isFirstPickUpBGMTrigger == false) {
			GetMusicManager ().SetMusicMuted (soundManager.GetIsMusicMuted());
		}
	}

	public Vector4 GetPlayableArea() {
		return playableArea;
	}

	public GameTracker GetGameTracker() {
		return gameTracker;
	}

	public PowerUpLogic GetPowerUpLogic() {
		return powerUpLogic;
	}

	public GameObject GetPlayerObject() {
		return playerObject;
	}

	public Player GetPlayer() {
		return player;
	}

	public void SetPPSpawnPowerUp(bool _value) {
		ppSpawnPowerUp = _value;
	}

	public bool GetPPSpawnPowerUp() {
		return ppSpawnPowerUp;
	}

	public MusicManager GetMusicManager() {
		return globalScripts.soundManager.GetMusicManager();
	}

	public void SetEnemySpeed(float _speed) {
		enemySpeed = _speed;
	}

	public float GetEnemySpeed() {
		return enemySpeed;
	}

	/// <summary>
	/// GlobalScripts holds the pause flag; Countdown clears it and death sets it.
	/// </summary>
	public bool IsPaused() {
		return globalScripts.isPaused;
	}

	public Color GetBackgroundColor() {
		return combo.GetBackgroundColor ();
	}

	//-------------------------------------
	//  Player Life
	//-------------------------------------
	public void AddLife(int _life) {
		// Changes after death are ignored, so the death sequence runs once.
		if (playerDead == true) {
			return;
		}

		// Positive amounts heal and negative ones count as a hit; e.g. life 2 with -1 leaves 1 and
		// plays the hit effects, while life 1 with -1 reaches 0 and starts death.
		life += _life;
		//Reset Possible current POint combos by getting hit
		if (_life < 0) {
			CreateFlashFx ();
			player.LostLife ();
			player.ShakeCamera ();
			scoreBGTracker = 0;

			// Hit sound, effect and enemy clearing happen only when the hit is survived; character
			// 5 also clears its combo aid and queues melons within 9 units for delayed pickup.
			if (life > 0) {
				PlaySound (SoundManager.SoundEffect.lostLife, transform.position);
				GameObject playerLostLifeFx = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/PlayerLostLifeEffect"), GetPlayerObject().transform.position, Quaternion.identity);
			
				PlayerLostLifeEnemyEffect();
				if (GetPlayer ().GetCharacterID () == 5) {
					player.playerComboFx.ClearComboAux ();
					PickMelonsAroundPoint (player.transform.position, 9f);
				}
			}
		}
		
		// Death pauses the game, plays a 1.5 s death animation with a UI effect at the player's
		// position, stops the main audio source and plays a death sound unless muted. The pending
		// score is added at once so rank and score entry see the full total, and GameOver is
		// called after the same 1.5 s.
		if (life <= 0) {
			playerDead = true;
			// Setting the flag makes CheckForPause pause every object on the next fixed step and
			// stops Update draining the pending score.
			globalScripts.isPaused = true;
			player.Death (1.5f);

			GameObject playerDeathFX = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/PlayerDeathFx"), Vector3.zero, Quaternion.identity);
			playerDeathFX.transform.parent = globalScripts.GetUIPanel().transform;
			playerDeathFX.transform.localPosition = GetPlayerObject ().transform.position;
			if (globalScripts.soundManager.audioSource != null) {
				globalScripts.soundManager.audioSource.Stop ();
			}
			if (GetIsMuted () == false) {
				GameObject soundFx = (GameObject)GameObject.Instantiate (Resources.Load ("SoundFx/SoundFx_Dead"), transform.position, Quaternion.identity);
			}

			combo.Reset();
			score += scoreToAdd;
			ownHighscoreRank = globalScripts.scoreEntries.GetScoreRank (score);
			scoreEntry = GetGameTracker ().CreateScoreEntry();
			if(hadProgression == true) {
				GetGlobalScripts ().NextProgressionCharacter ();
			}
			Invoke ("DeathAnimationFinished_CallGameOver", 1.5f);
		} else if(life > 5) {
			life = 5;
		}

		// The second argument tells the bar whether this change was a hit.
		uiLifeBar.UpdateLifeBar (life, (_life < 0));
	}

	/// <summary>
	/// Enemies and bosses within 9 units of the player are destroyed and the rest get a new random
	/// direction. Targets are gathered first and destroyed after the loop, so BeginDestroy never
	/// runs while the list is being iterated.
	/// </summary>
	void PlayerLostLifeEnemyEffect() {
		//Enemies close to the player get ereased on getHit
		if (ballEnemyList.Count > 0) {
			List<BallEnemy> deleteEnemies = new List<BallEnemy>();
			foreach (KeyValuePair<GameObject, BallEnemy> enemy in ballEnemyList) {
				if (Vector3.Distance(enemy.Key.transform.position, GetPlayerObject().transform.position) < 9f) {
					deleteEnemies.Add(enemy.Value);
				} else {
					enemy.Value.SetRandomDirection();
				}
			}
			
			foreach(BallEnemy dEnemy in deleteEnemies) {
				dEnemy.BeginDestroy(false);
			}
		}

		//Enemies close to the player get ereased on getHit
		if (ballEnemyBossList.Count > 0) {
			List<BallEnemyBoss> deleteEnemies = new List<BallEnemyBoss>();
			foreach (KeyValuePair<GameObject, BallEnemyBoss> enemy in ballEnemyBossList) {
				if (Vector3.Distance(enemy.Key.transform.position, GetPlayerObject().transform.position) < 9f) {
					deleteEnemies.Add(enemy.Value);
				} else {
					enemy.Value.SetRandomDirection();
				}
			}
			
			foreach(BallEnemyBoss dEnemy in deleteEnemies) {
				dEnemy.BeginDestroy(false);
			}
		}
	}

	/// <summary>
	/// Same pattern without redirecting the others: anything strictly closer than _distance is
	/// destroyed.
	/// </summary>
	public void ClearEnemiesAroundPoint(Vector3 _position, float _distance) {
		//Enemies close to the position get erased
		if (ballEnemyList.Count > 0) {
			List<BallEnemy> deleteEnemies = new List<BallEnemy>();
			foreach (KeyValuePair<GameObject, BallEnemy> enemy in ballEnemyList) {
				if (Vector3.Distance(enemy.Key.transform.position, _position) < _distance) {
					deleteEnemies.Add(enemy.Value);
				} 
			}
			
			foreach(BallEnemy dEnemy in deleteEnemies) {
				dEnemy.BeginDestroy(false);
			}
		}

		//Bosses close to the position get erased
		if (ballEnemyBossList.Count > 0) {
			List<BallEnemyBoss> deleteEnemies = new List<BallEnemyBoss>();
			foreach (KeyValuePair<GameObject, BallEnemyBoss> enemy in ballEnemyBossList) {
				if (Vector3.Distance(enemy.Key.transform.position, _position) < _distance) {
					deleteEnemies.Add(enemy.Value);
				}
			}
			
			foreach(BallEnemyBoss dEnemy in deleteEnemies) {
				dEnemy.BeginDestroy(false);
			}
		}
	}

	/// <summary>
	/// Queues instead of picking: each point strictly closer than _distance is queued with enemy
	/// spawning switched off, and CleanUpObjects picks them up two at a time later. Calling this
	/// again before the queue drains queues the same points again.
	/// </summary>
	public void PickMelonsAroundPoint(Vector3 _position, float _distance) {
		//Melons close to the position get queued for pickup
		if (ballPointList.Count > 0) {
			foreach (KeyValuePair<GameObject, BallPoint> points in ballPointList) {
				if (Vector3.Distance (points.Key.transform.position, _position) < _distance) {
					DelayedPointPickup delayedPickup = new DelayedPointPickup();
					delayedPickup.ballPoint = points.Value;
					delayedPickup.spawnPP = true;
					delayedPickup.spawnPoint = true;
					delayedPickup.spawnEnemy = false;
					delayedPickup.playFx = true;
					AddDelayedPointPickup(delayedPickup);
				} 
			}
		}
	}

	/// <summary>
	/// Lets other components queue pickups into the same list CleanUpObjects drains.
	/// </summary>
	public void AddDelayedPointPickup(DelayedPointPickup _delayedPointPickup) {
		delayedPointPickupList.Add (_delayedPointPickup);
	}

	/// <summary>
	/// Runs 1.5 s after death; play time is measured from the first pickup.
	/// </summary>
	void DeathAnimationFinished_CallGameOver() {
		globalScripts.GameOver (ownHighscoreRank, scoreEntry, System.DateTime.Now - trackTimeStart);
	}


	//-------------------------------------
	//  Player Stuff
	//-------------------------------------
	GameObject InitializePlayer() {
		// Loads the prefab by character id, e.g. id 2 loads PlayerCharacters/Player2, at y 500,
		// outside the -14..14 field, until InitializeGameLogic moves it to (17.5, 0).
		GameObject pInstance = null;
		Vector3 spawnPosition = new Vector3 (0f, 500f, 0f);
		
		//Instantiate Player
		pInstance = (GameObject)GameObject.Instantiate (Resources.Load ("PlayerCharacters/Player" + globalScripts.characterID + ""), spawnPosition, Quaternion.identity);
		pInstance.name = "Player";

		return pInstance;
	}
	
	/// <summary>
	/// Keeps one title on screen: an existing one is soft-removed before the new banner is made.
	/// Each type sets a heading and sub-line, and types without a case keep the prefab's text. The
	/// life power-up also attempts to unlock PLAYERID.PLAYER8, which UnlockCharacter adds only
	/// under its own rules.
	/// </summary>
	public void CreatePPTitle(PowerUpLogic.PowerUpBase _powerUpBase) {
		if (currentPPTitle.Key != null) {
			currentPPTitle.Value.SoftRemove ();
		}
		
		GameObject newPPTitleObj = (GameObject)GameObject.Instantiate (Resources.Load ("PowerUp_Title"), Vector3.zero, Quaternion.identity);
		currentPPTitle = new KeyValuePair<GameObject, PPTitle> (newPPTitleObj, newPPTitleObj.GetComponent<PPTitle>());
		
		switch (_powerUpBase.powerUpType) {
		case PowerUpLogic.PowerUpType.ADDLIFE:
			currentPPTitle.Value.GetUILabel ().text = "* Grape *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Bonus Life";
			//Unlock Challenge Character
			UnlockCharacter((int)PLAYERID.PLAYER8);
			break;

		case PowerUpLogic.PowerUpType.ENEMIESPICK:
			currentPPTitle.Value.GetUILabel ().text = "* Pitaya *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Grumpies collect Melons";
			break;

		case PowerUpLogic.PowerUpType.EXTRASCORE:
			currentPPTitle.Value.GetUILabel ().text = "* Lolligo *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Extra Score per Melon";
			break;

		case PowerUpLogic.PowerUpType.NEWDIRECTION:
			currentPPTitle.Value.GetUILabel ().text = "* Strawberry *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Grumpies Flee";
			break;

		case PowerUpLogic.PowerUpType.PICKENEMIES:
			currentPPTitle.Value.GetUILabel ().text = "* Devoro Fruit *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Eat the Grumpies";
			break;

		case PowerUpLogic.PowerUpType.REMOVEENEMIES:
			currentPPTitle.Value.GetUILabel ().text = "* Honey Comb *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Pop nearby Grumpies";
			break;

		case PowerUpLogic.PowerUpType.SIZEDECREASE:
			currentPPTitle.Value.GetUILabel ().text = "* Exiguus *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Shrinks You";
			break;

		case PowerUpLogic.PowerUpType.SLOWERENEMIES:
			currentPPTitle.Value.GetUILabel ().text = "* Vultus *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Slow the Grumpies";
			break;

		case PowerUpLogic.PowerUpType.SPAWNPOINTS:
			currentPPTitle.Value.GetUILabel ().text = "* Gac *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "More Melons";
			break;

		case PowerUpLogic.PowerUpType.SPAWNRATE:
			currentPPTitle.Value.GetUILabel ().text = "* Horned Melon *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Double Power-Up Chance";
			break;

		case PowerUpLogic.PowerUpType.SPEEDBOOST:
			currentPPTitle.Value.GetUILabel ().text = "* Cherry *";
			currentPPTitle.Value.GetUIUnderLabel ().text = "Improved Speed & Control";
			break;
		}
	}

	/// <summary>
	/// Tween finish callback: destroys the tween, pins the final 1.3 scale and turns the trail on.
	/// </summary>
	void RemovePlayerIntroTween() {
		Destroy (playerIntroTweenScale);
		playerObject.transform.localScale = new Vector3 (1.3f, 1.3f, 1.3f);
		player.GetTrailrenderer ().gameObject.SetActive (true);
	}

	public List<int> GetUnlockedCharacterList() {
		return unlockedCharacters;
	}

	/// <summary>
	/// Adds the id when it equals the next progression character, which also flags progression for
	/// death handling; ids 6 and 3 are added in any case. Repeated calls add the same id again.
	/// </summary>
	public void UnlockCharacter(int _characterID) {
		if (_characterID == GetNextProgressionCharacterID ()) {
			unlockedCharacters.Add (_characterID);
			hadProgression = true;
		} else if (_characterID == 6 || _characterID == 3) {
			unlockedCharacters.Add (_characterID);
		}
	}


	//-------------------------------------
	//  GET Methods
	//-------------------------------------
	public int GetScorePerPoint() {
		return scorePerPoint;
	}

	public Combo GetCombo() {
		return combo;
	}

	public int GetLife() {
		return life;
	}

	public GameObject GetSoundGroup() {
		return soundGroup;
	}

	public void SetCanPickEnemies(bool _value) {
		ppCanPickEnemies = _value;
	}

	public bool GetCanPickEnemies() {
		return ppCanPickEnemies;
	}

	public void SetEnemiesSlowed(bool _value) {
		ppEnemiesSlowed = _value;
	}

	public bool GetEnemiesSlowed() {
		return ppEnemiesSlowed;
	}

	public void SetEnemiesCanPick(bool _value) {
		ppEnemiesCanPick = _value;
	}

	public bool GetCanEnemiesPick() {
		return ppEnemiesCanPick;
	}

	public void SetPPExtraScore(bool _value) {
		ppExtraScore = _value;
	}

	public bool GetPPExtraScore() {
		return ppExtraScore;
	}

	public int GetHighscore() {
		return highscore;
	}

	public List<KeyValuePair<GameObject,BallPoint>> GetPointList() {
		return ballPointList;
	}

	public List<KeyValuePair<GameObject,BallEnemy>> GetEnemyList() {
		return ballEnemyList;
	}

	public List<KeyValuePair<GameObject,BallEnemyBoss>> GetEnemyBossList() {
		return ballEnemyBossList;
	}

	public List<KeyValuePair<GameObject,BallPowerUp>> GetPowerUpList() {
		return ballPowerUpList;
	}

	public List<BallEnemy> GetEnemyDestroyList() {
		return ballEnemyDestroyList;
	}

	public List<BallEnemyBoss> GetEnemyBossDestroyList() {
		return ballEnemyBossDestroyList;
	}

	public List<LineLerp> GetLineList() {
		return lineList;
	}

	public SpriteRenderer GetBgSpriteRenderer() {
		return bgSpriteRenderer;
	}

	public SpriteRenderer GetBgSpriteRendererOuter() {
		return bgSpriteRendererOuter;
	}
	
	public WebLogic GetWebLogic() {
		return globalScripts.GetWebLogic ();
	}

	public void WriteLine(string _string) {
		print (_string);
	}

	public GlobalScripts GetGlobalScripts() {
		return globalScripts;
	}

	public CloudGen GetCloudGen() {
		return cloudGen;
	}

	public GameObject GetLifeBar() {
		return uiLifeBar.gameObject;
	}

	public EasyJoystick GetJoystick() {
		return joystick;
	}

	public P8UnlockChecker GetP8UnlockChecker() {
		return p8UnlockChecker;
	}

	public void SetJoystick(EasyJoystick _joystick) {
		joystick = _joystick;
	}

	/// <summary>
	/// Reseeds before each draw. Both offsets are -0.2, so red and blue ranges sit 0.2 above green:
	/// with (0.8, 1) green is 0.8..1.0 and red and blue 1.0..1.2. A channel above green is redrawn
	/// between 20% and 80% of green, e.g. green 0.9 gives 0.18..0.72, so green ends up the
	/// strongest channel.
	/// </summary>
	public Color GetRandomColor(float _min, float _max) {
		float minOffset = -0.2f;
		float maxOffset = -0.2f;

		GenerateRandomSeed ();
		float red = UnityEngine.Random.Range (_min- maxOffset, _max- minOffset);

		GenerateRandomSeed ();
		float green = UnityEngine.Random.Range (_min, _max);

		GenerateRandomSeed ();
		float blue = UnityEngine.Random.Range (_min- maxOffset, _max- minOffset);

		GenerateRandomSeed ();

		if (red > green) {
			red = UnityEngine.Random.Range(green * 0.2f, green * 0.8f);
		}

		if (blue > green) {
			blue = UnityEngine.Random.Range(green * 0.2f, green * 0.8f);
		}

		return new Color (red, green, blue);
	}

	/// <summary>
	/// Same reseeding, with all three channels drawn independently in _min.._max.
	/// </summary>
	public Color GetRandomColorNoOffset(float _min, float _max) {
		GenerateRandomSeed ();
		float red = UnityEngine.Random.Range (_min, _max);

		GenerateRandomSeed ();
		float green = UnityEngine.Random.Range (_min, _max);

		GenerateRandomSeed ();
		float blue = UnityEngine.Random.Range (_min, _max);

		GenerateRandomSeed ();

		return new Color (red, green, blue);
	}

	Color defaultBgColorAux;
	/// <summary>
	/// Applies the colour to the clouds, the player trail and power-up particles 0.1 s later. The
	/// colour is held in one field, so a second call inside that window makes both pending invokes
	/// use the newer colour.
	/// </summary>
	public void ComboSetRandomBGColorInvoker(Color _defaultBgColorAux) {
		defaultBgColorAux = _defaultBgColorAux;
		Invoke ("ComboSetRandomBGColorAux", 0.1f);
	}

	void ComboSetRandomBGColorAux() {
		GetCloudGen ().SetColor (defaultBgColorAux);
		GetPlayer ().SetTrailColor (defaultBgColorAux);
		foreach (KeyValuePair<GameObject, BallPowerUp> powerUp in GetPowerUpList ()) {
			powerUp.Value.SetParticleColor(defaultBgColorAux);
		}
	}

	public System.DateTime GetStartTime() {
		return trackTimeStart;
	}

	public int GetNextProgressionCharacterID() {
		return globalScripts.nextProgressionCharacter;
	}

	/// <summary>
	/// Sets life directly, bypassing the cap and the death check in AddLife.
	/// </summary>
	public void SetLife(int _life) {
		life = _life;
	}

	/// <summary>
	/// Unloads unused assets, creates one LineLerp far off at y 100, and calls Resources.Load on
	/// the prefabs, sprites and sounds used during play, discarding the results, so those loads
	/// happen here in Awake instead of during play.
	/// </summary>
	void PreLoadResources() {
		//Preload Screen Elements
		Resources.UnloadUnusedAssets ();
		GameObject lineObj = (GameObject)GameObject.Instantiate (Resources.Load ("Effects/LineLerp"), Vector3.zero, Quaternion.identity);
		LineLerp lineLerp = lineObj.GetComponent<LineLerp> ();
		lineLerp.Initialize (new Vector3(0f, 100f, 0f), new Vector3(100f, 100f, 0f), 1f, Color.red, this);

		Resources.Load ("Countdown");
		Resources.Load ("BallPoint");
		Resources.Load ("BallEnemy");
		Resources.Load ("BallEnemyBoss");
		Resources.Load ("Effects/ComboPointFx");
		Resources.Load ("Effects/ComboPointFxPE");
		Resources.Load ("Effects/CircleSFX");
		Resources.Load ("Effects/PowerUpFx");
		Resources.Load ("Effects/SlimeSplatFx");
		Resources.Load ("Effects/BallPoint_DeathParticles");
		Resources.Load ("Effects/BallEnemy_DeathParticles");
		Resources.Load ("Effects/FlashFx");
		Resources.Load ("Effects/PowerUpFlashFx");
		Resources.Load ("Effects/FloatingScorePanel");
		Resources.Load ("Effects/FloatingLifePanel");
		Resources.Load ("Effects/PlayerLostLifeEffect");
		Resources.Load ("Effects/PlayerDeathFx");
		Resources.Load ("Effects/ScoreFx0");
		Resources.Load ("Effects/ScoreFx1");
		Resources.Load ("Effects/ScoreFx2");
		Resources.Load ("Effects/ScoreFx3");
		Resources.Load ("Effects/ScoreFx4");
		Resources.Load ("Effects/ppRemoveEnemies");
		Resources.Load ("Sound/Pointspawn");
		Resources.Load ("Sound/Melon");
		Resources.Load ("Sound/countdown");
		Resources.Load("EnemyGameSprites/eMouthOne");
		Resources.Load("EnemyGameSprites/eMouthTwo");
		Resources.Load("EnemyGameSprites/eMouthThree");
		Resources.Load ("EnemyGameSprites/pEyesPupil_5");
		Resources.Load ("EnemyGameSprites/pEyesPupil_6");
		Resources.Load ("PowerUp_Title");
		Resources.Load ("InstantBuff");
		Resources.Load ("Buff");
		Resources.Load ("PowerUpSprites/fNippleFruit");
		Resources.Load ("PowerUpSprites/fStrawberry");
		Resources.Load ("PowerUpSprites/fDrill");
		Resources.Load ("Sprites/gHeartFull");
		Resources.Load ("PowerUps/BallPowerUp(AddLife)");
		Resources.Load ("PowerUps/BallPowerUp(EnemiesPick)");
		Resources.Load ("PowerUps/BallPowerUp(ExtraScore)");
		Resources.Load ("PowerUps/BallPowerUp(NewDirection)");
		Resources.Load ("PowerUps/BallPowerUp(PickEnemies)");
		Resources.Load ("PowerUps/BallPowerUp(RemoveEnemies)");
		Resources.Load ("PowerUps/BallPowerUp(SizeDecrease)");
		Resources.Load ("PowerUps/BallPowerUp(SlowerEnemies)");
		Resources.Load ("PowerUps/BallPowerUp(SpawnPoints)");
		Resources.Load ("PowerUps/BallPowerUp(SpawnRate)");
		Resources.Load ("PowerUps/BallPowerUp(SpeedBoost)");
		Resources.Load ("PlayerGameSprites/pEyesSatisfied");
		Resources.Load ("PlayerGameSprites/pEyesHappy");
		Resources.Load ("PlayerGameSprites/pEyesBlink");
		Resources.Load ("PlayerGameSprites/pEyesWhite");
	}

	/// <summary>
	/// Serves three queues in turn, one per FixedUpdate: step 0 destroys the oldest queued enemy,
	/// step 1 the oldest boss, step 2 performs up to two delayed pickups. With six enemies queued
	/// and nothing else, the last is destroyed on the 16th step.
	/// </summary>
	void CleanUpObjects() {
		// Wraps after 2; the counter is advanced at the end of the method.
		if (cleanUpObjectCounter > 2) {
			cleanUpObjectCounter = 0;
		}

		switch (cleanUpObjectCounter) {
		case 0:
			if (ballEnemyDestroyList.Count > 0) {
				BallEnemy objToDelete = ballEnemyDestroyList [0];
				ballEnemyDestroyList.Remove (objToDelete);
				objToDelete.DestroyObject ();
			}
			break;
		
		case 1:
			if (ballEnemyBossDestroyList.Count > 0) {
				BallEnemyBoss objToDelete = ballEnemyBossDestroyList [0];
				ballEnemyBossDestroyList.Remove (objToDelete);
				objToDelete.DestroyObject ();
			}
			break;

		case 2:
			if (delayedPointPickupList.Count > 0) {
				//Always pick two points each 2nd pickup for Alfred during clear - therefore skip every 2nd frame for clearing
				if (GetPlayer ().GetCharacterID () == 5) {	
					// The early return skips the increment at the end, so the next step is case 2
					// again: while pickups are queued for character 5, case 2 acts on every second
					// visit and a full cycle takes four steps.
					skipFrameCounter++;
					if (skipFrameCounter >= 2) {
						skipFrameCounter = 0;
					} else {
						return;
					}
				}

				//Pick two points at once while more than one is queued
				if (delayedPointPickupList.Count > 1) {
					// Each entry is removed before PickedUp runs, so anything PickedUp queues
					// lands behind the remaining entries.
					DelayedPointPickup dPUp = delayedPointPickupList [0];
					delayedPointPickupList.Remove (dPUp);
					dPUp.ballPoint.PickedUp (dPUp.spawnPP, dPUp.spawnEnemy, dPUp.spawnPoint, dPUp.playFx);
					dPUp = delayedPointPickupList [0];
					delayedPointPickupList.Remove (dPUp);
					dPUp.ballPoint.PickedUp (dPUp.spawnPP, dPUp.spawnEnemy, dPUp.spawnPoint, dPUp.playFx);
				} else {
					DelayedPointPickup dPUp = delayedPointPickupList [0];
					delayedPointPickupList.Remove (dPUp);
					dPUp.ballPoint.PickedUp (dPUp.spawnPP, dPUp.spawnEnemy, dPUp.spawnPoint, dPUp.playFx);
				}
			}
			break;
		}
		cleanUpObjectCounter++;
	}

	/// <summary>
	/// Runs the upload as a coroutine on this component, so it stops if this object is deactivated
	/// or destroyed.
	/// </summary>
	void CheckSubmitStats() {
		StartCoroutine (GetWebLogic ().SubmitStats ());
	}

}
