// The game level's prefabs (player characters, melons, Grumpies, power-ups, the in-game UI pieces, effects and sounds), built in code as the scripts look them up.
//
// Sizes (radii in the prefab, before the scale GameLogic gives): player body 0.5 (scaled in to
// 1.3); melon 0.5 solid, a 1.4 pickup trigger and character 3's 2.0 one (scale 0.5); Grumpy 0.8
// solid and a 0.9 touch trigger (scale 0.5, the boss 0.7); power-up 0.5 solid and a 0.8 pickup
// trigger (scale 0.5, grown by BallPowerUp.Awake). Each trigger reaches a little beyond its solid
// body, so a touch is reported before the bodies push each other.
using UnityEngine;

public static class GamePrefabs {

	// Layers (GameLevel sets which ones meet): the player, and character 3's wider melon reach,
	// which meets the player only. Grumpies turn to layer 9 themselves when they turn harmful.
	public const int PlayerLayer = 8;
	public const int ReachLayer = 10;

	// Per character id: the theme colour Player keeps.
	static readonly Color[] themes = {
		new Color(0.55f, 0.85f, 0.35f), new Color(0.95f, 0.55f, 0.25f), new Color(0.35f, 0.65f, 0.95f),
		new Color(0.85f, 0.35f, 0.75f), new Color(0.95f, 0.85f, 0.3f), new Color(0.4f, 0.85f, 0.8f),
		new Color(0.9f, 0.4f, 0.4f), new Color(0.6f, 0.45f, 0.9f), new Color(0.8f, 0.8f, 0.8f)
	};

	public static void Register() {
		for (int n = 0; n < 9; n++) {
			int id = n;
			global::Build.prefabs["PlayerCharacters/Player" + id] = () => PlayerCharacter(id);
		}
		global::Build.prefabs["BallPoint"] = BallPointPrefab;
		global::Build.prefabs["BallEnemy"] = () => Enemy("BallEnemy", false);
		global::Build.prefabs["BallEnemyBoss"] = () => Enemy("BallEnemyBoss", true);
		PowerUp("AddLife", "fPurple");
		PowerUp("EnemiesPick", "fFlareFruit");
		PowerUp("ExtraScore", "fTentacleFruit");
		PowerUp("NewDirection", "fStrawberry");
		PowerUp("PickEnemies", "fAgressive");
		PowerUp("RemoveEnemies", "fDrill");
		PowerUp("SizeDecrease", "fBlue");
		PowerUp("SlowerEnemies", "fSquidward");
		PowerUp("SpawnPoints", "fNippleFruit");
		PowerUp("SpawnRate", "fPimpleFruit");
		PowerUp("SpeedBoost", "fCherry");

		global::Build.prefabs["Buff"] = BuffPrefab;
		global::Build.prefabs["InstantBuff"] = InstantBuffPrefab;
		global::Build.prefabs["PowerUp_Title"] = PowerUpTitle;
		global::Build.prefabs["Score Label"] = ScoreLabel;
		global::Build.prefabs["LifeBar"] = LifeBar;
		global::Build.prefabs["Countdown"] = CountdownPrefab;
		global::Build.prefabs["ScreenTint"] = ScreenTint;
		global::Build.prefabs["HowToPlay"] = HowToPlay;

		global::Build.prefabs["Effects/LineLerp"] = () => global::Build.Add<LineLerp>("LineLerp").gameObject;
		global::Build.prefabs["Effects/ComboPointFx"] = () => Sprite("ComboPointFx", null, 0f, 0f, "Effects/gComboPoint").gameObject;
		global::Build.prefabs["Effects/ComboPointFxPE"] = () => global::Build.Add<ParticleSystem>("ComboPointFxPE").gameObject;
		global::Build.prefabs["Effects/htpComboPointFx"] = () => Sprite("htpComboPointFx", null, 0f, 0f, "Effects/gComboPoint").gameObject;
		global::Build.prefabs["Effects/CircleSFX"] = () => CircleFx(null).gameObject;
		global::Build.prefabs["Effects/FlashFx"] = () => Flash("FlashFx");
		global::Build.prefabs["Effects/PowerUpFlashFx"] = () => Flash("PowerUpFlashFx");
		global::Build.prefabs["Effects/FloatingScorePanel"] = FloatingScorePanel;
		global::Build.prefabs["Effects/FloatingLifePanel"] = FloatingLifePanel;
		global::Build.prefabs["Effects/ppBallPointFx"] = BallPointFx;
		for (int n = 0; n < 5; n++) {
			string name = "ScoreFx" + n;
			global::Build.prefabs["Effects/" + name] = () => ScoreFxPrefab(name);
		}
		foreach (string name in new string[] { "PowerUpFx", "SlimeSplatFx", "BallPoint_DeathParticles", "BallEnemy_DeathParticles",
				"BallPowerUp_DeathParticles", "ppRemoveEnemies", "PlayerLostLifeEffect", "PlayerDeathFx" }) {
			string effect = name;
			global::Build.prefabs["Effects/" + effect] = () => Burst(effect, 1f);
		}

		global::Build.prefabs["SoundFx/SoundFx"] = () => SoundFx("SoundFx", null);
		global::Build.prefabs["SoundFx/SoundFx_Dead"] = () => SoundFx("SoundFx_Dead", "Sound/Dead");
	}

	// ---- play field ----

	// The creature: body, ears, eyes, mouth (the sprites Player swaps), the trail (shown once the
	// intro scale-in ends) and the combo points around it (PlayerComboFx).
	static GameObject PlayerCharacter(int _id) {
		GameObject root = global::Build.Obj("Player" + _id);
		root.tag = "Player";
		root.layer = PlayerLayer;
		Rigidbody2D body = root.AddComponent<Rigidbody2D>();
		body.interpolation = RigidbodyInterpolation2D.Interpolate;
		root.AddComponent<CircleCollider2D>().radius = 0.5f;
		Player player = root.AddComponent<Player>();
		player.playerComboFx = root.AddComponent<PlayerComboFx>();
		player.colorTheme = themes[_id];
		player.rBody = Sprite("Body", root, 0f, 0f, "PlayerGameSprites/player" + _id);
		player.rEarLeft = Sprite("EarLeft", root, -0.3f, 0.45f, "PlayerGameSprites/pEar" + _id);
		player.rEarRight = Sprite("EarRight", root, 0.3f, 0.45f, "PlayerGameSprites/pEar" + _id);
		// In front of the body: the eye white (where Player puts it back after a lost life), then
		// the pupils and the mouth. Player reads the pupils' sprite name to reload
		// "PlayerGameSprites/Eyes/<name>".
		player.rEyeWhite = Sprite("EyeWhite", root, 0f, 0.15f, "PlayerGameSprites/pEyesWhite", -0.2f);
		player.rEyeLeft = Sprite("EyeLeft", root, -0.12f, 0.15f, "PlayerGameSprites/Eyes/pEyes" + _id, -0.3f);
		player.rEyeRight = Sprite("EyeRight", root, 0.12f, 0.15f, "PlayerGameSprites/Eyes/pEyes" + _id, -0.3f);
		player.rMouth = Sprite("Mouth", root, 0f, -0.15f, "PlayerGameSprites/pMouthIndifferent", -0.3f);
		TrailRenderer trail = global::Build.Add<TrailRenderer>("Trail", root);
		trail.time = 0.6f;
		trail.gameObject.SetActive(false);
		player.trailRenderer = trail;
		// The eyes turn to a power-up within 6 units of where the player is heading (its
		// position plus a fifth of its velocity), checked twice a second, and let go past 8.
		player.eyeGoodieDistance = 6f;
		player.newLookTargetDuration = 0.5f;
		player.loseLookTargetDistance = 8f;
		player.tLookLerpDuration = 0.5f;
		player.velocityDivider = 5f;
		return root;
	}

	// A melon: tag "BallPickup" and a solid body (Grumpies bounce off it), the pickup trigger
	// (BallPointPickup), character 3's wider pickup trigger (P3_BallCollision, off until
	// GameLogic turns it on) and the particles BallPoint switches on.
	static GameObject BallPointPrefab() {
		GameObject root = global::Build.Obj("BallPoint");
		root.tag = "BallPickup";
		Rigidbody2D body = root.AddComponent<Rigidbody2D>();
		body.mass = 1f;
		body.drag = 3f;
		CircleCollider2D solid = root.AddComponent<CircleCollider2D>();
		solid.radius = 0.5f;
		// Grows in to the scale GameLogic gives it.
		TweenScale spawn = root.AddComponent<TweenScale>();
		spawn.from = Vector3.zero;
		spawn.to = new Vector3(0.5f, 0.5f, 1f);
		spawn.duration = 0.3f;
		spawn.method = UITweener.Method.EaseOut;
		BallPoint ballPoint = root.AddComponent<BallPoint>();
		ballPoint.spriteObject = Sprite("Sprite", root, 0f, 0f, "GameSprites/gMelon").gameObject;
		ballPoint.particleSystem = Particles("Particles", root, false);
		ballPoint.particleSystem.emissionRate = 2f;
		ballPoint.ppParticleSystem = Particles("PPParticles", root, false);
		ballPoint.circleSFX = CircleFx(root);

		GameObject pickup = global::Build.Obj("Pickup", root);
		CircleCollider2D trigger = pickup.AddComponent<CircleCollider2D>();
		trigger.radius = 1.4f;
		trigger.isTrigger = true;
		pickup.AddComponent<BallPointPickup>().ballPoint = ballPoint;

		GameObject p3 = global::Build.Obj("P3Collision", root);
		p3.layer = ReachLayer;
		CircleCollider2D p3Trigger = p3.AddComponent<CircleCollider2D>();
		p3Trigger.radius = 2f;
		p3Trigger.isTrigger = true;
		ballPoint.p3ExtraCollision = p3.AddComponent<P3_BallCollision>();
		ballPoint.p3ExtraCollision.ballPoint = ballPoint;
		p3.SetActive(false);

		ballPoint.colliderList = new CircleCollider2D[] { solid, trigger, p3Trigger };
		return root;
	}

	// A Grumpy (or the boss, the same with BallEnemyBoss): colliderList[0] is the solid body
	// that bounces off walls, melons, power-ups and other Grumpies, [1] the trigger that meets
	// the player. DurationBlink blinks body and eyes until it turns harmful.
	static GameObject Enemy(string _name, bool _boss) {
		GameObject root = global::Build.Obj(_name);
		root.tag = "BallEnemy";
		Rigidbody2D body = root.AddComponent<Rigidbody2D>();
		body.mass = 1f;
		CircleCollider2D solid = root.AddComponent<CircleCollider2D>();
		solid.radius = 0.8f;
		CircleCollider2D trigger = root.AddComponent<CircleCollider2D>();
		trigger.radius = 0.9f;
		trigger.isTrigger = true;
		BallEnemy enemy = _boss ? root.AddComponent<BallEnemyBoss>() : root.AddComponent<BallEnemy>();
		enemy.colliderList = new CircleCollider2D[] { solid, trigger };
		enemy.rBody = Sprite("Body", root, 0f, 0f, "EnemyGameSprites/enemy2");
		enemy.rEyes = Sprite("Eyes", root, 0f, 0.1f, "EnemyGameSprites/pEyesPupil_6", -0.1f);
		enemy.eyeTS = enemy.rEyes.gameObject.AddComponent<TweenScale>();
		enemy.eyeTS.duration = 0.2f;
		enemy.eyeTS.method = UITweener.Method.EaseInOut;
		enemy.eyeTS.enabled = false;
		enemy.ppOverLay = Sprite("PPOverLay", root, 0f, 0f, "EnemyGameSprites/ePPOverLay");
		enemy.ppOverLay.gameObject.SetActive(false);
		enemy.ppSlowFx = Particles("PPSlowFx", root, false);
		enemy.circleSFX = CircleFx(root);
		enemy.speed = 50f;
		DurationBlink blink = root.AddComponent<DurationBlink>();
		blink.spriteList = new SpriteRenderer[] { enemy.rBody, enemy.rEyes };
		blink.particleObject = enemy.ppSlowFx.gameObject;
		enemy.durationBlink = blink;
		return root;
	}

	// PowerUps/BallPowerUp(_kind): tag "BallPowerUp", a solid body and a wider pickup trigger on
	// the root (BallPowerUp removes both), and the spawn tween whose end BallPowerUp.Awake sets.
	static void PowerUp(string _kind, string _sprite) {
		global::Build.prefabs["PowerUps/BallPowerUp(" + _kind + ")"] = () => {
			GameObject root = global::Build.Obj("BallPowerUp(" + _kind + ")");
			root.tag = "BallPowerUp";
			root.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
			Rigidbody2D body = root.AddComponent<Rigidbody2D>();
			body.mass = 1f;
			body.drag = 3f;
			root.AddComponent<CircleCollider2D>().radius = 0.5f;
			CircleCollider2D trigger = root.AddComponent<CircleCollider2D>();
			trigger.radius = 0.8f;
			trigger.isTrigger = true;
			TweenScale spawn = root.AddComponent<TweenScale>();
			spawn.from = Vector3.zero;
			spawn.duration = 0.5f;
			spawn.method = UITweener.Method.EaseOut;
			BallPowerUp powerUp = root.AddComponent<BallPowerUp>();
			powerUp.spriteObject = Sprite("Sprite", root, 0f, 0f, "PowerUpSprites/" + _sprite).gameObject;
			powerUp.particleSystem = Particles("Particles", root, true);
			return root;
		};
	}

	// ---- in-game UI ----

	// A timed buff in the buff row: its icon, the background and the timer that empties.
	static GameObject BuffPrefab() {
		GameObject root = global::Build.Obj("Buff");
		root.tag = "UIBuff";
		UIBuff buff = root.AddComponent<UIBuff>();
		buff.backgroundSprite = UISpriteObj("Background", root, "gBuffBackground", 80, 80);
		buff.backgroundSprite.alpha = 0.7843f;
		buff.buffSprite = UISpriteObj("Icon", root, "", 64, 64);
		buff.buffSprite.depth = 1;
		buff.foregroundSprite = UISpriteObj("Timer", root, "gBuffTimer", 80, 80);
		buff.foregroundSprite.depth = 2;
		return root;
	}

	// An instant power-up's icon, rising from where it was picked.
	static GameObject InstantBuffPrefab() {
		GameObject root = global::Build.Obj("InstantBuff");
		UIInstantBuff buff = root.AddComponent<UIInstantBuff>();
		buff.backgroundSprite = Sprite("Background", root, 0f, 0f, "Sprites/gBuffBackground");
		buff.buffSprite = Sprite("Icon", root, 0f, 0f, "");
		return root;
	}

	// The power-up's name and what it does: scales in, stays three seconds, fades and goes (or
	// goes sooner when the next title comes, PPTitle.SoftRemove).
	static GameObject PowerUpTitle() {
		UILabel label = Label("PowerUp_Title", null, 0f, 0f, "");
		label.width = 1600;
		label.height = 120;
		PPTitle title = label.gameObject.AddComponent<PPTitle>();
		title.label = label;
		title.underLabel = Label("UnderTitle", label.gameObject, 0f, -70f, "");
		TweenScale scaleIn = label.gameObject.AddComponent<TweenScale>();
		scaleIn.from = Vector3.zero;
		scaleIn.to = Vector3.one;
		scaleIn.duration = 0.3f;
		scaleIn.method = UITweener.Method.EaseOut;
		TweenAlpha fadeOut = label.gameObject.AddComponent<TweenAlpha>();
		fadeOut.from = 1f;
		fadeOut.to = 0f;
		fadeOut.delay = 3f;
		fadeOut.duration = 0.5f;
		fadeOut.onFinished.Add(new EventDelegate(title, "HardRemove"));
		return label.gameObject;
	}

	// The score and its pulsing copy behind it (UIScoreLabelBG), found by GameLogic by name.
	static GameObject ScoreLabel() {
		GameObject root = global::Build.Obj("Score Label");
		Label("Label (Score)", root, 0f, 0f, "0").depth = 2;
		UILabel background = Label("Label (Score_BG)", root, 0f, 0f, "0");
		background.depth = 1;
		background.gameObject.AddComponent<UIScoreLabelBG>().scoreLabelBG = background;
		return root;
	}

	// Five hearts; UILifeBar lays them out and swaps full and lost ones.
	static GameObject LifeBar() {
		GameObject root = global::Build.Obj("LifeBar");
		UILifeBar lifeBar = root.AddComponent<UILifeBar>();
		lifeBar.lifeSpriteList = new UISprite[5];
		for (int i = 0; i < 5; i++) {
			lifeBar.lifeSpriteList[i] = UISpriteObj("Heart" + (i + 1), root, "gHeartFull", 60, 60);
		}
		return root;
	}

	// One step of the countdown ("...", "..", "."), with its tick (silenced when muted).
	static GameObject CountdownPrefab() {
		UILabel label = Label("Countdown", null, 0f, 0f, "");
		label.width = 400;
		label.height = 200;
		label.gameObject.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/countdown");
		label.gameObject.AddComponent<Countdown>();
		return label.gameObject;
	}

	// The dark tint over the field while paused (and before the game starts).
	static GameObject ScreenTint() {
		UISprite sprite = UISpriteObj("ScreenTint", null, "", 1280, 720);
		sprite.color = new Color(0f, 0f, 0f, 0f);
		sprite.depth = 50;
		sprite.gameObject.AddComponent<UIScreenTint>().sprite = sprite;
		return sprite.gameObject;
	}

	// The how-to-play overlay: its texts, a combo demo, "Tap to start" pulsing, and the button
	// over the whole screen that starts the game.
	static GameObject HowToPlay() {
		GameObject root = global::Build.Obj("HowToPlay");
		UIHowToPlay howToPlay = root.AddComponent<UIHowToPlay>();
		howToPlay.bgFade = UISpriteObj("Background", root, "", 1280, 720);
		howToPlay.bgFade.color = new Color(0f, 0f, 0f, 0.8f);
		howToPlay.baseLabel = Label("Label (Base)", root, 0f, 300f, "How to Play");

		GameObject controls = global::Build.Obj("HowToPlay (Controls)", root, -300f, 60f);
		Label("Label (Move)", controls, 0f, 120f, "Move with W A S D, or hold the mouse where you want to go");
		Label("Label (Melons)", controls, 0f, 60f, "Collect Melons, avoid the Grumpies");
		Label("Label (Combo)", controls, 0f, 0f, "Collect Melons quickly for a Combo:");
		UILabel comboText = Label("Label (ComboText)", controls, 0f, -50f, "[FFFF44]Extra Score[-]!");
		htpComboTextSwitch textSwitch = comboText.gameObject.AddComponent<htpComboTextSwitch>();
		textSwitch.label = comboText;
		textSwitch.duration = 2f;
		textSwitch.colorDuration = 0.5f;
		htpPlayerCombo playerCombo = global::Build.Add<htpPlayerCombo>("PlayerCombo", controls, 0f, -150f);
		playerCombo.rotationSpeed = 90f;
		playerCombo.distance = 60f;
		playerCombo.scale = 20f;
		playerCombo.comboAmount = 3;
		howToPlay.htpHTP = controls;

		GameObject powerUps = global::Build.Obj("HowToPlay (PowerUps)", root, 300f, 60f);
		Label("Label (PowerUps)", powerUps, 0f, 120f, "Power-Ups:");
		Label("Label (PowerUpsText)", powerUps, 0f, 60f, "Fruits with special powers, for a few seconds");
		howToPlay.htpPowerUp = powerUps;

		howToPlay.htpTapToStart = Label("Label (TapToStart)", root, 0f, -280f, "Tap to start");
		TweenAlpha pulse = howToPlay.htpTapToStart.gameObject.AddComponent<TweenAlpha>();
		pulse.from = 1f;
		pulse.to = 0.3f;
		pulse.duration = 0.8f;
		pulse.style = UITweener.Style.PingPong;

		UISprite button = UISpriteObj("Button_RemoveScreen", root, "", 1280, 720);
		button.color = new Color(1f, 1f, 1f, 0f);
		howToPlay.button = global::Build.OnClick(button.gameObject, howToPlay, "Button_RemoveScreen");
		return root;
	}

	// ---- effects and sounds ----

	// The ring that grows or shrinks around a melon or Grumpy (CircleSFX drives its tween).
	static CircleSFX CircleFx(GameObject _parent) {
		SpriteRenderer sprite = Sprite("CircleSFX", _parent, 0f, 0f, "Effects/gCircle");
		CircleSFX circle = sprite.gameObject.AddComponent<CircleSFX>();
		circle.spriteRenderer = sprite;
		circle.tweenScale = sprite.gameObject.AddComponent<TweenScale>();
		circle.tweenScale.enabled = false;
		return circle;
	}

	// A flash over the whole arena; FlashFx fades it in and out and removes it.
	static GameObject Flash(string _name) {
		SpriteRenderer sprite = Sprite(_name, null, 0f, 0f, "Effects/gFlash");
		sprite.transform.localScale = new Vector3(80f, 60f, 1f);
		sprite.gameObject.AddComponent<FlashFx>().spriteRenderer = sprite;
		return sprite.gameObject;
	}

	// "+N" rising over the field: FloatingScoreLabel counts it up and plays the tweens on its label.
	static GameObject FloatingScorePanel() {
		GameObject root = global::Build.Obj("FloatingScorePanel");
		FloatingScoreLabel floating = root.AddComponent<FloatingScoreLabel>();
		floating.label = Label("Label", root, 0f, 0f, "");
		GameObject labelObject = floating.label.gameObject;
		floating.tweenScale = labelObject.AddComponent<TweenScale>();
		floating.tweenScale.enabled = false;
		floating.tweenPosition = labelObject.AddComponent<TweenPosition>();
		floating.tweenPosition.enabled = false;
		floating.tweenAlpha = labelObject.AddComponent<TweenAlpha>();
		floating.tweenAlpha.enabled = false;
		floating.particleSystem = Particles("Particles", root, true);
		return root;
	}

	// The heart that falls from the life bar; FloatingLife tweens it, it goes after a second.
	static GameObject FloatingLifePanel() {
		GameObject root = global::Build.Obj("FloatingLifePanel");
		FloatingLife floating = root.AddComponent<FloatingLife>();
		floating.sprite = UISpriteObj("Heart", root, "gHeartFull", 60, 60);
		root.AddComponent<AutoDestruct>().destructDelay = 1f;
		return root;
	}

	// A melon flying from the player to where the Gac power-up put a new one.
	static GameObject BallPointFx() {
		SpriteRenderer sprite = Sprite("ppBallPointFx", null, 0f, 0f, "GameSprites/gMelon");
		PPBallPointFx fx = sprite.gameObject.AddComponent<PPBallPointFx>();
		fx.sprite = sprite;
		fx.tweenPosition = sprite.gameObject.AddComponent<TweenPosition>();
		fx.tweenPosition.duration = 0.4f;
		fx.tweenPosition.method = UITweener.Method.EaseOut;
		sprite.gameObject.AddComponent<AutoDestruct>().destructDelay = 0.5f;
		return sprite.gameObject;
	}

	static GameObject ScoreFxPrefab(string _name) {
		ParticleSystem particles = global::Build.Add<ParticleSystem>(_name);
		particles.gameObject.AddComponent<ScoreFx>().particleSystem = particles;
		particles.gameObject.AddComponent<AutoDestruct>().destructDelay = 1f;
		return particles.gameObject;
	}

	// Particles that remove themselves after _seconds.
	static GameObject Burst(string _name, float _seconds) {
		ParticleSystem particles = global::Build.Add<ParticleSystem>(_name);
		particles.gameObject.AddComponent<AutoDestruct>().destructDelay = _seconds;
		return particles.gameObject;
	}

	// An AudioSource that CleanUpSoundFx removes once it is done.
	static GameObject SoundFx(string _name, string _clip) {
		AudioSource source = global::Build.Add<AudioSource>(_name);
		if (_clip != null) {
			source.clip = Resources.Load<AudioClip>(_clip);
		}
		source.gameObject.AddComponent<CleanUpSoundFx>();
		return source.gameObject;
	}

	// ---- small builders ----

	// A SpriteRenderer showing the placeholder sprite of that path ("" for none yet), _z in front of
	// its parent when negative.
	static SpriteRenderer Sprite(string _name, GameObject _parent, float _x, float _y, string _sprite, float _z = 0f) {
		SpriteRenderer sprite = global::Build.Add<SpriteRenderer>(_name, _parent, _x, _y);
		sprite.transform.localPosition = new Vector3(_x, _y, _z);
		if (_sprite != "") {
			sprite.sprite = Resources.Load<Sprite>(_sprite);
		}
		return sprite;
	}

	static ParticleSystem Particles(string _name, GameObject _parent, bool _active) {
		ParticleSystem particles = global::Build.Add<ParticleSystem>(_name, _parent);
		particles.gameObject.SetActive(_active);
		return particles;
	}

	static UISprite UISpriteObj(string _name, GameObject _parent, string _spriteName, int _width, int _height) {
		return global::Build.Sprite(_name, _parent, 0f, 0f, _spriteName, _width, _height);
	}

	static UILabel Label(string _name, GameObject _parent, float _x, float _y, string _text) {
		return global::Build.Label(_name, _parent, _x, _y, _text, 600, 60);
	}
}
