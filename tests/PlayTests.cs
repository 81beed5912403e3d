using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 8-13, 17, 18 (play: melons, combo, Grumpies, power-ups, pause, lives, character powers,
// music), played through the example host, then the rules they rest on. A touch is made by
// putting the player onto a thing (moved first to the freest spot of the arena, so that nothing
// else is touched) and letting the physics report it.
public class PlayTests {

	static T[] All<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	// A new game as character _id (unlocked first), past How to Play and the countdown.
	static GameLogic Play(int _id = 0) {
		Fresh.World();
		if (_id != 0) {
			PlayerPrefs.SetInt("unlockedcharacter" + _id, 1);
		}
		Host.Start();
		Host.Command("wait 8");
		Assert.True(Host.Click("Button_Play"));
		Host.Command("wait 1");
		Assert.True(Host.Click(All<UIPlayerEntry>().First(e => e.id == _id && !e.name.EndsWith("(Clone)")).name));
		Host.Command("wait 3");
		Assert.True(Host.Click("Button_RemoveScreen"));
		Host.Command("wait 5");
		return GameObject.Find("GameScripts").GetComponent<GameLogic>();
	}

	// The point of the arena farthest from the player and every melon, Grumpy and power-up but _except.
	static Vector3 Free(GameObject _except) {
		List<Vector3> taken = All<BallPoint>().Select(c => c.gameObject).Concat(All<BallEnemy>().Select(c => c.gameObject))
			.Concat(All<BallPowerUp>().Select(c => c.gameObject)).Concat(All<Player>().Select(c => c.gameObject)).Where(o => o != _except).Select(o => o.transform.position).ToList();
		Vector3 best = new Vector3(17.5f, 0f, 0f);
		float room = -1f;
		for (int x = 3; x <= 32; x++) {
			for (int y = -11; y <= 11; y++) {
				Vector3 p = new Vector3(x, y, 0f);
				float r = taken.Count == 0 ? 99f : taken.Min(q => Flat(q, p));
				if (r > room) {
					room = r;
					best = p;
				}
			}
		}
		return best;
	}

	static float Flat(Vector3 _a, Vector3 _b) {
		return (float)Math.Sqrt((_a.x - _b.x) * (_a.x - _b.x) + (_a.y - _b.y) * (_a.y - _b.y));
	}

	// The player touches _target (moved to the freest spot first unless _stay), then _seconds pass.
	static void Touch(Component _target, float _seconds = 0.1f, bool _stay = false) {
		Transform t = _target.transform;
		if (!_stay) {
			Vector3 free = Free(_target.gameObject);
			t.position = new Vector3(free.x, free.y, t.position.z);
		}
		Player player = All<Player>().Single();
		player.transform.position = new Vector3(t.position.x, t.position.y, player.transform.position.z);
		player.GetRigidBody().velocity = Vector2.zero;
		if (_seconds < 0.5f || _stay) {
			Engine.Run(_seconds);
			return;
		}
		// A longer wait is spent away from the Grumpy a melon may have brought.
		Engine.Run(0.1f);
		Vector3 away = Free(null);
		player.transform.position = new Vector3(away.x, away.y, player.transform.position.z);
		player.GetRigidBody().velocity = Vector2.zero;
		Engine.Run(_seconds - 0.1f);
	}

	static BallPoint Melon() {
		return All<BallPoint>().First(b => !b.GetIsDestroying());
	}

	// A live power-up of that kind, spawned as GameLogic spawns them (its pool draw decides the kind).
	static BallPowerUp PowerUp(GameLogic _game, string _kind) {
		for (int i = 0; i < 300; i++) {
			BallPowerUp found = All<BallPowerUp>().FirstOrDefault(p => p.name.StartsWith("BallPowerUp(" + _kind + ")") && p.GetComponent<CircleCollider2D>() != null);
			if (found != null) {
				return found;
			}
			_game.SpawnPowerUp(true);
			Engine.Step();
		}
		throw new Exception("no " + _kind);
	}

	static BallEnemy Grumpy(GameLogic _game, Vector3 _at) {
		return _game.SpawnEnemy(_at).GetComponent<BallEnemy>();
	}

	static int Hearts() {
		return GameObject.Find("LifeBar").GetComponent<UILifeBar>().lifeSpriteList.Count(s => s.spriteName == "gHeartFull");
	}

	static AudioSource Layer(string _clip) {
		return GlobalScripts.Instance.soundManager.GetComponents<AudioSource>().Single(a => a.clip != null && a.clip.name == _clip);
	}

	[Fact]
	public void Job8_MouseAndKeysMoveThePlayerAndMelonsScoreAndComeBack() {
		GameLogic game = Play();
		GameTracker tracker = game.GetGameTracker();
		Player player = game.GetPlayer();
		Assert.Contains("melons 22, grumpies 0 (boss 0), power-ups 0", Host.Screen());
		Assert.Equal(22, tracker.TrackerGetCurrentPickups());
		Assert.False(Layer("BGM_MAINMUSIC").isPlaying);

		Host.Command("mouse 1200 360 1");
		Assert.True(player.transform.position.x > 18.5f);
		Host.Command("key W+D 1");
		Vector3 p = player.transform.position;
		Camera camera = player.GetMainCamera();
		Assert.True(p.y > 1f);
		Assert.True(Flat(camera.transform.position, p) < 2f);
		Assert.True(camera.orthographicSize > 10.5f);

		// Sweeps the arena row by row until a melon is met.
		string[] legs = { "A 3.5", "S 0.4", "D 3.5", "S 0.4" };
		for (int i = 0; i < 24 && tracker.TrackerGetTotalPickedPickups() == 0; i++) {
			Host.Command("key " + legs[i % 4]);
		}
		int picked = tracker.TrackerGetTotalPickedPickups();
		Assert.True(picked > 0);
		Assert.True(Layer("BGM_MAINMUSIC").isPlaying);
		Host.Command("wait 1.5");
		Assert.True(tracker.TrackerGetCurrentPickups() >= 22);
		Assert.Equal("" + game.GetScore(), GameObject.Find("Label (Score)").GetComponent<UILabel>().text);
		Assert.True(game.GetScore() >= 6 * picked);
	}

	[Fact]
	public void Job9_QuickMelonsRaiseTheComboToSixThenItRunsOut() {
		GameLogic game = Play();
		Combo combo = game.GetCombo();
		Player player = game.GetPlayer();
		SpriteRenderer background = GameObject.Find("BackgroundSprite").GetComponent<SpriteRenderer>();
		for (int i = 0; i < 8; i++) {
			Touch(Melon(), 0.3f);
		}
		Assert.Equal(6, combo.GetCombo());
		Assert.Contains("combo 6 of 6", Host.Screen());
		Assert.Equal("pMouthEcstatic", player.rMouth.sprite.name);
		Assert.Equal(1.8f, player.trailRenderer.time, 3);
		Assert.NotEqual(Color.white, background.color);
		Assert.Equal(6 * 15f, player.GetBonusSpeed());

		Host.Command("wait 4");
		Assert.Equal(0, combo.GetCombo());
		Assert.True(game.GetGameTracker().TrackerGetLongestCombo() >= 8);
		Assert.Equal("pMouthIndifferent", player.rMouth.sprite.name);
		Assert.Equal(0.6f, player.trailRenderer.time, 3);
		Assert.Equal(0f, player.GetBonusSpeed());
	}

	[Fact]
	public void AMelonScoresFivePlusTheComboAndFortyAtMaxComboBringFifty() {
		GameLogic game = Play();
		List<int> gains = new List<int>();
		for (int i = 0; i < 10; i++) {
			int before = game.GetScore();
			Touch(Melon(), 1.3f);
			gains.Add(game.GetScore() - before);
		}
		// 11 a melon at combo 6; the fourth of them passes 40 and adds the "!" 50.
		Assert.Equal(new[] { 6, 7, 8, 9, 10, 11, 11, 11, 61, 11 }, gains);
	}

	[Fact]
	public void TheComboEndsAfterItsWindowAndKeepsTheLongestChainAndItsTime() {
		GameLogic game = Play();
		Combo combo = game.GetCombo();
		GameTracker tracker = game.GetGameTracker();
		for (int i = 0; i < 3; i++) {
			Touch(Melon(), i < 2 ? 0.5f : 3.6f);
		}
		// Character 0's window: 2.75 s and one more.
		Assert.Equal(3, combo.GetCombo());
		Assert.Equal(0, tracker.TrackerGetLongestCombo());
		Host.Command("wait 0.3");
		Assert.Equal(0, combo.GetCombo());
		Assert.Equal(3, tracker.TrackerGetLongestCombo());
		Assert.Equal(1f, tracker.TrackerGetLongestComboTime(), 1);

		// A shorter chain leaves the record as it is.
		Touch(Melon(), 0.1f);
		Touch(Melon(), 4f);
		Assert.Equal(0, combo.GetCombo());
		Assert.Equal(3, tracker.TrackerGetLongestCombo());
		Assert.Equal(1f, tracker.TrackerGetLongestComboTime(), 1);
	}

	[Fact]
	public void Job10_GrumpiesTurnHarmfulBounceAndTheirTouchCostsALifeAndClearsNearbyOnes() {
		GameLogic game = Play();
		Touch(Melon(), 0.1f);
		Host.Command("key F 0.1");
		BallEnemy forced = game.GetEnemyList().Select(e => e.Value).Single(e => e.transform.position.y > 12f);
		Assert.Contains("grumpies 2 (boss 0)", Host.Screen());
		Assert.NotEqual(9, forced.gameObject.layer);

		// Two more: one near the player, one far; after 2 s they are harmful.
		Vector3 spot = game.GetPlayerObject().transform.position;
		BallEnemy near = Grumpy(game, spot + new Vector3(spot.x < 17.5f ? 4f : -4f, 0f, 0f));
		BallEnemy far = Grumpy(game, new Vector3(spot.x < 17.5f ? 33f : 2f, spot.y < 0f ? 12f : -12f, 0f));
		Host.Command("wait 2.1");
		Assert.Equal(9, forced.gameObject.layer);
		Assert.Equal("enemy3", forced.rBody.sprite.name);

		// A touch within the combo: a life and the combo go, and the Grumpies within 9 units.
		int life = game.GetLife();
		Assert.True(game.GetCombo().GetCombo() > 0);
		int enemies = game.GetGameTracker().TrackerGetCurrentEnemies();
		Touch(near, 0.1f, true);
		Assert.Equal(life - 1, game.GetLife());
		Assert.Equal(0, game.GetCombo().GetCombo());
		Assert.Equal(life - 1, Hearts());
		Assert.DoesNotContain(game.GetEnemyList(), e => e.Value == near);
		Assert.Contains(game.GetEnemyList(), e => e.Value == far);
		Assert.True(game.GetGameTracker().TrackerGetCurrentEnemies() < enemies);

		// More forced in at y 15: they stay in the arena and turn back off what they meet.
		for (int i = 0; i < 4; i++) {
			Host.Command("key F 0.1");
			Host.Command("wait 0.1");
		}
		List<Rigidbody2D> bodies = game.GetEnemyList().Select(e => e.Key.GetComponent<Rigidbody2D>()).ToList();
		List<Vector2> first = bodies.Select(b => b.velocity).ToList();
		bool turned = false;
		for (int i = 0; i < 3000 && !turned; i++) {
			Engine.Step();
			for (int n = 0; n < bodies.Count; n++) {
				Vector3 at = bodies[n].transform.position;
				Assert.True(at.x > -0.5f && at.x < 35.5f && at.y > -14.5f && at.y < 14.5f);
				turned |= bodies[n].velocity.x * first[n].x < 0f || bodies[n].velocity.y * first[n].y < 0f;
			}
		}
		Assert.True(turned);
	}

	[Fact]
	public void EverySecondMelonSpawnsAGrumpyEveryEleventhABossAndThePickupCapsHold() {
		GameLogic game = Play();
		GameTracker tracker = game.GetGameTracker();
		Vector3 away = game.GetPlayerObject().transform.position.x < 17.5f ? new Vector3(30f, 10f, 0f) : new Vector3(5f, 10f, 0f);
		List<int> grumpies = new List<int>(), bosses = new List<int>();
		for (int i = 0; i < 22; i++) {
			game.PointPickedUp(away, Color.white, null, false, true, false);
			grumpies.Add(game.GetEnemyList().Count);
			bosses.Add(game.GetEnemyBossList().Count);
		}
		Assert.Equal(new[] { 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 10, 10 }, grumpies);
		Assert.Equal(Enumerable.Repeat(0, 20).Concat(new[] { 1, 1 }), bosses);
		Assert.Equal("BallEnemyBoss", game.GetEnemyBossList()[0].Key.name);
		// While the player eats Grumpies no new ones come.
		game.SetCanPickEnemies(true);
		game.PointPickedUp(away, Color.white, null, false, true, false);
		game.SetCanPickEnemies(false);
		Assert.Equal(11, game.GetEnemyList().Count + game.GetEnemyBossList().Count);
		// Fifty at most.
		for (int i = 0; i < 45 && game.SpawnEnemy(away) != null; i++) {
			Engine.Step();
		}
		Engine.Step();
		Assert.Equal(50, tracker.TrackerGetCurrentEnemies());
		Assert.Null(game.SpawnEnemy(away));
		Assert.Null(game.SpawnEnemyBoss(away));

		// 22 at the start; normal spawns stop at 24; forced ones once more than 35 are out.
		Assert.Equal(22, tracker.TrackerGetCurrentPickups());
		for (int i = 0; i < 5; i++) {
			game.SpawnPoint(false, false, false);
		}
		Assert.Equal(24, tracker.TrackerGetCurrentPickups());
		for (int i = 0; i < 20; i++) {
			game.SpawnPoint(true, false, false);
		}
		Assert.Equal(36, tracker.TrackerGetCurrentPickups());
		Assert.Equal(36, game.GetPointList().Count);
	}

	[Fact]
	public void Job11_APowerUpTouchShowsItsTitleAndBuffAndEndsAfterItsDuration() {
		GameLogic game = Play();
		Player player = game.GetPlayer();
		float speed = player.GetSpeed();
		Touch(PowerUp(game, "SpeedBoost"), 0.3f);
		string screen = Host.Screen();
		Assert.Contains("* Cherry *", screen);
		Assert.Contains("Improved Speed & Control", screen);
		Assert.Matches(@"buffs: fCherry \d+%", screen);
		Assert.Equal(speed + 600f, player.GetSpeed());
		Assert.Equal(10f, player.GetRigidBody().drag);
		Assert.Equal(1, game.GetGameTracker().TrackerGetTotalPickedPowerUps());
		Assert.True(game.GetPowerUpLogic().GetIsPowerUpEnabled());
		Host.Command("wait 8.8");
		Assert.Equal(speed, player.GetSpeed());
		Assert.Equal(6f, player.GetRigidBody().drag);
		Assert.False(game.GetPowerUpLogic().GetIsPowerUpEnabled());
		Host.Command("wait 0.6");
		screen = Host.Screen();
		Assert.DoesNotContain("buffs:", screen);
		Assert.DoesNotContain("* Cherry *", screen);
	}

	[Fact]
	public void EachTimedPowerUpAppliesItsEffectAndTakesItBackWhenItEnds() {
		GameLogic game = Play();
		Player player = game.GetPlayer();
		float speed = player.GetSpeed();
		Grumpy(game, new Vector3(30f, 12f, 0f));
		Func<float> scale = () => player.transform.localScale.x;
		var timed = new (string kind, string sprite, float seconds, Func<bool> on, Func<bool> off)[] {
			("SpeedBoost", "fCherry", 9f, () => player.GetSpeed() == speed + 600f, () => player.GetSpeed() == speed),
			("SizeDecrease", "fBlue", 6f, () => Math.Abs(scale() - 1.3f / 1.5f) < 0.01f, () => Math.Abs(scale() - 1.3f) < 0.01f),
			("SpawnRate", "fPimpleFruit", 8f, () => game.GetPPSpawnPowerUp(), () => !game.GetPPSpawnPowerUp()),
			("ExtraScore", "fTentacleFruit", 13f, () => game.GetScorePerPoint() == 7 && game.GetPPExtraScore(), () => game.GetScorePerPoint() == 5 && !game.GetPPExtraScore()),
			("SlowerEnemies", "fSquidward", 7f, () => game.GetEnemySpeed() == 20f && game.GetEnemiesSlowed(), () => game.GetEnemySpeed() == 50f && !game.GetEnemiesSlowed()),
			("PickEnemies", "fAgressive", 7f, () => game.GetEnemySpeed() == 170f && game.GetCanPickEnemies() && Math.Abs(scale() - 1.95f) < 0.01f,
				() => game.GetEnemySpeed() == 50f && !game.GetCanPickEnemies() && Math.Abs(scale() - 1.3f) < 0.01f),
			("EnemiesPick", "fFlareFruit", 4f, () => game.GetCanEnemiesPick(), () => !game.GetCanEnemiesPick()),
		};
		foreach (var p in timed) {
			Assert.True(p.off(), p.kind);
			Touch(PowerUp(game, p.kind), 0.2f);
			Assert.True(p.on(), p.kind);
			Assert.Contains("buffs: " + p.sprite, Host.Screen());
			Host.Command("wait " + (p.seconds - 0.3f).ToString(System.Globalization.CultureInfo.InvariantCulture));
			Assert.True(p.on(), p.kind);
			Host.Command("wait 0.2");
			Assert.True(p.off(), p.kind);
		}
	}

	[Fact]
	public void InstantPowerUpsPopNearbyGrumpiesAddMelonsTurnGrumpiesAwayAndGiveALifeUpToFive() {
		GameLogic game = Play();
		GameTracker tracker = game.GetGameTracker();
		Func<string, string> icon = _kind => All<UIInstantBuff>().Single().buffSprite.sprite.name;

		BallPowerUp drill = PowerUp(game, "RemoveEnemies");
		drill.transform.position = Free(drill.gameObject);
		Vector3 at = drill.transform.position;
		BallEnemy near = Grumpy(game, at + new Vector3(at.x < 17.5f ? 4f : -4f, 0f, 0f));
		BallEnemy far = Grumpy(game, new Vector3(at.x < 17.5f ? 28f : 7f, 0f, 0f));
		Touch(drill, 0.1f, true);
		Assert.Contains("* Honey Comb *", Host.Screen());
		Assert.Equal("fDrill", icon(""));
		Assert.DoesNotContain(game.GetEnemyList(), e => e.Value == near);
		Assert.Contains(game.GetEnemyList(), e => e.Value == far);
		Assert.Equal(5, game.GetLife());
		Host.Command("wait 1.5");

		int melons = tracker.TrackerGetCurrentPickups();
		Touch(PowerUp(game, "SpawnPoints"), 0.1f);
		Assert.Equal(melons + 7, tracker.TrackerGetCurrentPickups());
		Assert.Equal(7, All<PPBallPointFx>().Length);
		Assert.Equal("fNippleFruit", icon(""));
		Host.Command("wait 1.5");

		Touch(PowerUp(game, "NewDirection"), 0.1f);
		Vector3 from = game.GetPlayerObject().transform.position;
		Vector2 v = far.GetComponent<Rigidbody2D>().velocity;
		Assert.True(v.x * (far.transform.position.x - from.x) + v.y * (far.transform.position.y - from.y) > 0f);
		Assert.Equal("fStrawberry", icon(""));
		Host.Command("wait 1.5");

		Touch(PowerUp(game, "AddLife"), 1.5f);
		Assert.Equal(5, game.GetLife());
		game.AddLife(-1);
		Touch(PowerUp(game, "AddLife"), 0.1f);
		Assert.Equal(5, game.GetLife());
		Assert.Equal(5, Hearts());
		Assert.Equal("gHeartFull", icon(""));
		Assert.Contains("* Grape *", Host.Screen());
		// Instant ones leave nothing running.
		Assert.DoesNotContain("buffs: f", Host.Screen());
		Host.Command("wait 0.1");
		Assert.False(game.GetPowerUpLogic().GetIsPowerUpEnabled());
	}

	[Fact]
	public void SixPowerUpsLiveAtMostAndTimedOnesLeaveThePoolUntilTheyEnd() {
		string[] instant = { "REMOVEENEMIES", "SPAWNPOINTS", "NEWDIRECTION", "ADDLIFE" };
		Func<BallPowerUp, string> kind = p => p.name.ToUpperInvariant().Replace("(CLONE)", "").Replace("BALLPOWERUP(", "").TrimEnd(')');
		GameLogic game = null;
		BallPowerUp timedOne = null;
		// Six spawned; a new game in the rare case that all six are instant ones.
		for (int i = 0; i < 5 && timedOne == null; i++) {
			game = Play();
			for (int n = 0; n < 6; n++) {
				game.SpawnPowerUp(false);
				Engine.Step();
			}
			timedOne = All<BallPowerUp>().FirstOrDefault(p => !instant.Contains(kind(p)));
		}
		PowerUpLogic logic = game.GetPowerUpLogic();
		List<string> field = All<BallPowerUp>().Select(kind).ToList();
		Assert.Equal(6, field.Count);
		List<string> drawn = Enumerable.Range(0, 300).Select(i => logic.GetRandomPowerUp().powerUpType.ToString()).ToList();
		foreach (PowerUpLogic.PowerUpType type in Enum.GetValues(typeof(PowerUpLogic.PowerUpType))) {
			string name = type.ToString();
			if (type == PowerUpLogic.PowerUpType.NONE) {
				Assert.DoesNotContain(name, drawn);
			} else if (instant.Contains(name)) {
				Assert.True(drawn.Count(d => d == name) > 20, name);
			} else {
				Assert.Equal(1, field.Count(f => f == name) + drawn.Count(d => d == name));
			}
		}
		Assert.All(drawn.Skip(200), d => Assert.Contains(d, instant));

		// Six live: no more, unless forced.
		game.SpawnPowerUp(false);
		Engine.Step();
		Assert.Equal(6, game.GetGameTracker().TrackerGetCurrentPowerUps());
		game.SpawnPowerUp(true);
		Engine.Step();
		Assert.Equal(7, All<BallPowerUp>().Length);

		// A timed one picked comes back to the pool once it has ended.
		string back = kind(timedOne);
		Touch(timedOne, 14f);
		Assert.Single(Enumerable.Range(0, 100).Select(i => logic.GetRandomPowerUp().powerUpType.ToString()), d => d == back);
	}

	[Fact]
	public void ASpawnRefusedBySixLivePowerUpsLosesNoneFromThePool() {
		GameLogic game = Play();
		for (int n = 0; n < 30; n++) {
			game.SpawnPowerUp(false);
			Engine.Step();
		}
		List<string> seen = All<BallPowerUp>().Select(p => p.name.ToUpperInvariant()).ToList();
		seen.AddRange(Enumerable.Range(0, 300).Select(i => "(" + game.GetPowerUpLogic().GetRandomPowerUp().powerUpType + ")"));
		Assert.All(new[] { "SPEEDBOOST", "SIZEDECREASE", "SPAWNRATE", "EXTRASCORE", "SLOWERENEMIES", "PICKENEMIES", "ENEMIESPICK" },
			t => Assert.Contains(seen, s => s.Contains("(" + t + ")")));
	}

	[Fact]
	public void BuffsSortByTimeLeftFillSevenSlotsAndShiftLeftWhenOneEnds() {
		GameLogic game = Play();
		UIBuffManager buffs = game.GetComponent<UIBuffManager>();
		Func<string[]> row = () => All<UIBuff>().OrderBy(b => b.transform.localPosition.x).Select(b => b.buffSprite.spriteName).ToArray();
		Vector3 at = new Vector3(10f, 5f, 0f);
		Assert.Equal(0, buffs.AddBuff(PowerUpLogic.PowerUpType.SPEEDBOOST, 5f, at));
		Assert.Equal(0, buffs.AddBuff(PowerUpLogic.PowerUpType.SIZEDECREASE, 9f, at));
		Assert.Equal(1, buffs.AddBuff(PowerUpLogic.PowerUpType.SPAWNRATE, 7f, at));
		Host.Command("wait 1");
		Assert.Equal(new[] { "fBlue", "fPimpleFruit", "fCherry" }, row());
		// 5.5 s: less than the 5 s one had left at 1 s is the 4 s one, placed after it.
		Assert.Equal(3, buffs.AddBuff(PowerUpLogic.PowerUpType.EXTRASCORE, 3.5f, at));
		for (int i = 0; i < 3; i++) {
			buffs.AddBuff(PowerUpLogic.PowerUpType.SLOWERENEMIES, 20f, at);
		}
		Assert.Equal(7, All<UIBuff>().Length);
		Assert.Equal(0, buffs.AddBuff(PowerUpLogic.PowerUpType.ENEMIESPICK, 30f, at));
		Host.Command("wait 0.5");
		Assert.Equal(7, All<UIBuff>().Length);
		Assert.Equal(new[] { "fSquidward", "fSquidward", "fSquidward", "fBlue", "fPimpleFruit", "fCherry", "fTentacleFruit" }, row());
		float left = GameObject.Find("BuffBaseGridLocator").transform.localPosition.x;

		// The 3.5 s one fades out; then the 5 s one; the rest move up.
		Host.Command("wait 3.8");
		Assert.Equal(new[] { "fSquidward", "fSquidward", "fSquidward", "fBlue", "fPimpleFruit", "fCherry" }, row());
		Host.Command("wait 1.7");
		Assert.Equal(new[] { "fSquidward", "fSquidward", "fSquidward", "fBlue", "fPimpleFruit" }, row());
		Assert.Equal(Enumerable.Range(0, 5).Select(i => left + 85f * i), All<UIBuff>().Select(b => b.transform.localPosition.x).OrderBy(x => x));
		// A new one goes in front of the first with less time left than its whole duration.
		Assert.Equal(3, buffs.AddBuff(PowerUpLogic.PowerUpType.ENEMIESPICK, 10f, at));
	}

	[Fact]
	public void Job12_ThePauseMenuFreezesThePlayAndResumeGoesOn() {
		GameLogic game = Play();
		Player player = game.GetPlayer();
		Touch(Melon(), 1.5f);
		Host.Command(player.transform.position.y < 0f ? "key W 0.3" : "key S 0.3");
		Vector2 velocity = player.GetRigidBody().velocity;
		int combo = game.GetCombo().GetCombo();
		Assert.True(Host.Click("Button_GameMenu"));
		Host.Command("wait 0.5");
		Vector3 at = player.transform.position;
		string screen = Host.Screen();
		Assert.Contains(", paused, screen tint", screen);
		Assert.Contains("Button_Resume[m1ButtonResume] on", screen);
		Assert.True(player.GetRigidBody().IsSleeping());
		Assert.All(game.GetPointList(), b => Assert.True(b.Value.GetRigidBody().IsSleeping()));
		Assert.Equal(0f, Layer("BGM_MAINMUSIC").volume);

		Host.Command("key W+D 5");
		Assert.Equal(at, player.transform.position);
		Assert.Equal(combo, game.GetCombo().GetCombo());

		Assert.True(Host.Click("Button_Resume"));
		Host.Command("wait 0.02");
		Assert.Contains(", running", Host.Screen());
		Assert.False(player.GetRigidBody().IsSleeping());
		// The velocity it had comes back (less a frame's drag).
		Vector2 now = player.GetRigidBody().velocity;
		Assert.True(Math.Abs(velocity.y) > 1f && now.y / velocity.y > 0.8f && now.y / velocity.y < 1f);
		Assert.NotEqual(at, player.transform.position);
		Assert.Equal(0.5f, Layer("BGM_MAINMUSIC").volume);
		Assert.Equal(combo, game.GetCombo().GetCombo());
		Host.Command("wait 4");
		Assert.Equal(0, game.GetCombo().GetCombo());
	}

	[Fact]
	public void Job13_GrumpyTouchesTakeTheHeartsAndTheLastEndsTheGame() {
		GameLogic game = Play();
		for (int life = 4; life >= 0; life--) {
			BallEnemy grumpy = Grumpy(game, Free(null));
			Host.Command("wait 2.1");
			if (life == 0) {
				Touch(Melon(), 0.02f);
			}
			Touch(grumpy, 0.02f, true);
			Assert.Equal(life, game.GetLife());
			Assert.Equal(life, Hearts());
			Assert.NotEmpty(All<FloatingLife>());
		}
		Assert.True(GlobalScripts.Instance.isPaused);
		int score = game.GetScore();
		Assert.True(int.Parse(GameObject.Find("Label (Score)").GetComponent<UILabel>().text) < score);
		Quaternion turn = game.GetPlayerObject().transform.rotation;
		Host.Command("wait 0.5");
		Assert.NotEqual(turn.z, game.GetPlayerObject().transform.rotation.z);
		Assert.True(game.GetPlayerObject().transform.localScale.x < 1.2f);
		Host.Command("wait 0.9");
		Assert.Null(GameObject.Find("GameOver Screen"));
		Host.Command("wait 0.3");
		Assert.NotNull(GameObject.Find("GameOver Screen"));
		Assert.Equal(score, game.GetScore());
	}

	[Fact]
	public void LivesStopAtFiveAndTheGameEndsAtNone() {
		GameLogic game = Play();
		game.AddLife(1);
		Assert.Equal(5, game.GetLife());
		game.AddLife(-1);
		game.AddLife(-1);
		game.AddLife(1);
		Assert.Equal(4, game.GetLife());
		Assert.Equal(4, Hearts());
		Assert.False(GlobalScripts.Instance.isPaused);
		for (int i = 0; i < 4; i++) {
			game.AddLife(-1);
		}
		Assert.Equal(0, game.GetLife());
		Assert.True(GlobalScripts.Instance.isPaused);
		// Dead is dead: a Grape or another touch changes nothing.
		game.AddLife(1);
		game.AddLife(-1);
		Assert.Equal(0, game.GetLife());
		Assert.Equal(0, Hearts());
	}

	[Fact]
	public void AGameUnlocksTheNextCharacterOnlyForItsChallenge() {
		GameLogic game = Play();
		GameTracker tracker = game.GetGameTracker();
		GlobalScripts gs = GlobalScripts.Instance;
		// Just under every threshold: 4 power-ups, a combo of 14, 24 Grumpies, 4 melons.
		for (int i = 0; i < 4; i++) {
			tracker.TrackerAddPowerUps(-1);
			tracker.TrackerAddCurrentPickups(-1);
		}
		for (int i = 0; i < 24; i++) {
			tracker.TrackerAddEnemies(-1);
		}
		tracker.TrackerSetLongestCombo(14);
		var steps = new (int id, Action reach)[] {
			(1, () => tracker.TrackerAddPowerUps(-1)), (2, () => tracker.TrackerSetLongestCombo(15)),
			(4, () => tracker.TrackerAddEnemies(-1)), (5, () => tracker.TrackerAddCurrentPickups(-1)),
		};
		foreach (var step in steps) {
			gs.nextProgressionCharacter = step.id;
			game.GetUnlockedCharacterList().Clear();
			tracker.CreateScoreEntry();
			Assert.Empty(game.GetUnlockedCharacterList());
			step.reach();
			tracker.CreateScoreEntry();
			Assert.Equal(new[] { step.id }, game.GetUnlockedCharacterList());
		}
		// Only the next one in the progression: all are met, 7 is next and has no such challenge.
		gs.nextProgressionCharacter = 7;
		game.GetUnlockedCharacterList().Clear();
		ScoreEntry entry = tracker.CreateScoreEntry();
		Assert.Empty(game.GetUnlockedCharacterList());
	}

	[Fact]
	public void Job17_EachCharactersPowerTakesEffect() {
		for (int id = 0; id < 8; id++) {
			GameLogic game = Play(id);
			Combo combo = game.GetCombo();
			GameTracker tracker = game.GetGameTracker();
			Assert.Equal(id, game.GetPlayer().GetCharacterID());
			if (id == 0 || id == 3) {
				// The combo window: 2.75 s, one more for 0, one less for 3 (who reaches melons from further).
				if (id == 3) {
					Assert.All(All<BallPoint>(), b => Assert.True(b.p3ExtraCollision.gameObject.activeSelf));
				}
				Touch(Melon(), 1.9f);
				Assert.Equal(id == 0 ? 1 : 0, combo.GetCombo());
				Host.Command("wait 1.7");
				Assert.Equal(id == 0 ? 1 : 0, combo.GetCombo());
			} else if (id == 1) {
				// Two more melons with every power-up.
				game.SpawnPowerUp(true);
				Engine.Step();
				BallPowerUp powerUp = All<BallPowerUp>().Single();
				int melons = tracker.TrackerGetCurrentPickups();
				bool gac = powerUp.name.Contains("SpawnPoints");
				Touch(powerUp, 0.1f);
				Assert.Equal(melons + 2 + (gac ? 7 : 0), tracker.TrackerGetCurrentPickups());
			} else if (id == 2 || id == 7) {
				// A higher max combo: 8 and 11; 7 has one life.
				for (int i = 0; i < 8; i++) {
					Touch(Melon(), 0.2f);
				}
				Assert.Equal(8, combo.GetCombo());
				Assert.Equal(id == 2 ? 8 : 11, combo.GetMaxCombo());
				Assert.Equal(id == 2 ? 5 : 1, game.GetLife());
				Assert.Equal(id == 2 ? 5 : 1, Hearts());
			} else if (id == 4) {
				// No score for melons but the combo's, 25 for a popped Grumpy.
				Touch(Melon(), 0.5f);
				Assert.Equal(1, game.GetScore());
				BallEnemy grumpy = Grumpy(game, Free(null));
				Host.Command("wait 2.1");
				Touch(grumpy, 3f, true);
				Assert.Equal(4, game.GetLife());
				Assert.True(game.GetScore() > 1 && (game.GetScore() - 1) % 25 == 0);
			} else if (id == 5) {
				// A lost life collects the melons around.
				Vector3 me = game.GetPlayerObject().transform.position;
				Vector3 at = All<BallPoint>().Select(b => b.transform.position).OrderBy(b => -Flat(b, me)).First();
				BallEnemy grumpy = Grumpy(game, at + new Vector3(at.x < 17.5f ? 2f : -2f, 0f, 0f));
				Host.Command("wait 2.1");
				List<BallPoint> near = All<BallPoint>().Where(b => !b.GetIsDestroying() && Vector3.Distance(b.transform.position, grumpy.transform.position) < 7.5f).ToList();
				Assert.NotEmpty(near);
				Touch(grumpy, 2f, true);
				Assert.Equal(4, game.GetLife());
				Assert.All(near, b => Assert.True(b == null || b.GetIsDestroying()));
			} else if (id == 6) {
				// Light melons that slide about.
				BallPoint[] melons = All<BallPoint>();
				Assert.All(melons, b => Assert.True(b.GetRigidBody().mass == 0.1f && b.GetRigidBody().drag == 0.2f));
				Vector3[] before = melons.Select(b => b.transform.position).ToArray();
				Host.Command("wait 2");
				Assert.Contains(Enumerable.Range(0, melons.Length), i => Flat(melons[i].transform.position, before[i]) > 0.05f);
			}
		}
	}

	[Fact]
	public void Job18_MusicStartsOnTheFirstMelonFollowsComboPowerUpsAndGrumpiesAndSoundsStopWhenMuted() {
		GameLogic game = Play();
		string[] clips = { "BGM_MAINMUSIC", "BGM_MAXCOMBO", "BGM_POWERUP" };
		Assert.All(clips, c => Assert.False(Layer(c).isPlaying));
		Transform sounds = GameObject.Find("Group_Sound").transform;
		Func<int> effects = () => All<CleanUpSoundFx>().Length;
		int before = effects();
		Touch(Melon(), 0.1f);
		Assert.All(clips, c => Assert.True(Layer(c).isPlaying));
		Assert.Equal(0.5f, Layer("BGM_MAINMUSIC").volume);
		Assert.Equal(0.15f, Layer("BGM_POWERUP").volume);
		Assert.Contains(All<AudioSource>(), a => a.transform.parent == sounds && a.clip != null && a.clip.name == "pMellon");
		Assert.True(effects() >= before + 2);
		Touch(Melon(), 0.1f);
		Touch(Melon(), 2.1f);
		Assert.Equal(3f / 6f * 0.4f, Layer("BGM_MAXCOMBO").volume, 2);
		int grumpies = game.GetGameTracker().TrackerGetCurrentEnemies();
		Assert.True(grumpies >= 2);
		Assert.Equal(0.99f + 0.06f * grumpies / 50f, Layer("BGM_MAINMUSIC").pitch, 4);

		Touch(PowerUp(game, "SizeDecrease"), 1.6f);
		Assert.Equal(0.5f, Layer("BGM_POWERUP").volume, 2);
		Host.Command("wait 7");
		Assert.Equal(0.15f, Layer("BGM_POWERUP").volume, 2);
		Assert.Equal(0f, Layer("BGM_MAXCOMBO").volume, 2);

		// No Sound from the pause menu: no effects, no music.
		Host.Click("Button_GameMenu");
		Host.Command("click Button_IGSound");
		Host.Command("click Button_IGSound");
		Host.Click("Button_Resume");
		Host.Command("wait 4");
		int quiet = effects();
		Touch(Melon(), 0.5f);
		Assert.Equal(quiet, effects());
		Assert.All(clips, c => Assert.Equal(0f, Layer(c).volume));
	}
}
