using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using PU = PowerUpLogic.PowerUpType;

// Jobs 8-13, 17, 18 (melons, combo, Grumpies, power-ups, pause, lives, character powers, music)
// played through the example host, then the rules they rest on. A touch: the thing is moved to the
// arena's freest spot (nothing else is touched), the player put onto it, the physics reports it.
public class PlayTests {

	static T[] All<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType<T>();
	}

	// A new game as character _id (unlocked first), past How to Play and the countdown.
	static GameLogic Play(int _id = 0) {
		return Fresh.Game(_id);
	}

	static float Flat(Vector3 _a, Vector3 _b) {
		return (float)Math.Sqrt((_a.x - _b.x) * (_a.x - _b.x) + (_a.y - _b.y) * (_a.y - _b.y));
	}

	// The point of the arena farthest from the player and every melon, Grumpy and power-up but _except.
	static Vector3 Free(GameObject _except) {
		List<Vector3> taken = All<BallPoint>().Select(c => c.gameObject).Concat(All<BallEnemy>().Select(c => c.gameObject))
			.Concat(All<BallPowerUp>().Select(c => c.gameObject)).Concat(All<Player>().Select(c => c.gameObject))
			.Where(o => o != _except).Select(o => o.transform.position).ToList();
		Vector3 best = Vector3.zero;
		float room = -1f;
		for (int x = 3; x <= 32; x++) {
			for (int y = -11; y <= 11; y++) {
				Vector3 p = new Vector3(x, y, 0f);
				float r = taken.Min(q => Flat(q, p));
				if (r > room) {
					room = r;
					best = p;
				}
			}
		}
		return best;
	}

	static void Put(Transform _t, Vector3 _at) {
		_t.position = new Vector3(_at.x, _at.y, _t.position.z);
	}

	// The player touches _target (moved to the freest spot first unless _stay); a longer wait is
	// spent away from the Grumpy a melon may bring.
	static void Touch(Component _target, float _seconds = 0.1f, bool _stay = false) {
		if (!_stay) {
			Put(_target.transform, Free(_target.gameObject));
		}
		Player player = All<Player>().Single();
		Put(player.transform, _target.transform.position);
		player.GetRigidBody().velocity = Vector2.zero;
		if (_seconds >= 0.5f && !_stay) {
			Engine.Run(0.1f);
			_seconds -= 0.1f;
			Put(player.transform, Free(null));
			player.GetRigidBody().velocity = Vector2.zero;
		}
		Engine.Run(_seconds);
	}

	static void Wait(float _seconds) {
		Host.Command("wait " + _seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	static BallPoint Melon() {
		return All<BallPoint>().First(b => !b.GetIsDestroying());
	}

	// A live power-up of that kind, spawned the way GameLogic spawns them (its pool draw decides the kind).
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

	static bool Listed(GameLogic _game, BallEnemy _enemy) {
		return _game.GetEnemyList().Any(e => e.Value == _enemy);
	}

	[Fact]
	public void MouseAndKeysMoveThePlayerAndMelonsScoreAndComeBack() {
		GameLogic game = Play();
		GameTracker tracker = game.GetGameTracker();
		Player player = game.GetPlayer();
		Assert.Contains("melons 22, grumpies 0 (boss 0), power-ups 0", Host.Screen());
		Assert.False(Layer("BGM_MAINMUSIC").isPlaying);
		Host.Command("mouse 1200 360 1");
		Assert.True(player.transform.position.x > 18.5f);
		// Straight up, away from the right wall (a hit there would shake the camera).
		Host.Command("key W 1");
		Vector3 p = player.transform.position;
		Camera camera = player.GetMainCamera();
		Assert.True(p.y > 1f && Flat(camera.transform.position, p) < 2f && camera.orthographicSize > 10.5f);

		// Sweeps the arena row by row until a melon is met.
		string[] legs = { "A 3.5", "S 0.4", "D 3.5", "S 0.4" };
		for (int i = 0; i < 24 && tracker.TrackerGetTotalPickedPickups() == 0; i++) {
			Host.Command("key " + legs[i % 4]);
		}
		int picked = tracker.TrackerGetTotalPickedPickups();
		Assert.True(picked > 0 && Layer("BGM_MAINMUSIC").isPlaying);
		Wait(1.5f);
		Assert.True(tracker.TrackerGetCurrentPickups() >= 22);
		Assert.Equal("" + game.GetScore(), GameObject.Find("Label (Score)").GetComponent<UILabel>().text);
		Assert.True(game.GetScore() >= 6 * picked);
	}

	[Fact]
	public void QuickMelonsRaiseTheComboToSixThenItRunsOut() {
		GameLogic game = Play();
		Combo combo = game.GetCombo();
		Player player = game.GetPlayer();
		for (int i = 0; i < 8; i++) {
			Touch(Melon(), 0.3f);
		}
		Assert.Contains("combo 6 of 6", Host.Screen());
		Assert.Equal(("pMouthEcstatic", 1.8f, 90f), (player.rMouth.sprite.name, (float)Math.Round(player.trailRenderer.time, 3), player.GetBonusSpeed()));
		Assert.NotEqual(Color.white, GameObject.Find("BackgroundSprite").GetComponent<SpriteRenderer>().color);
		Wait(4f);
		Assert.Equal(0, combo.GetCombo());
		Assert.True(game.GetGameTracker().TrackerGetLongestCombo() >= 8);
		Assert.Equal(("pMouthIndifferent", 0.6f, 0f), (player.rMouth.sprite.name, (float)Math.Round(player.trailRenderer.time, 3), player.GetBonusSpeed()));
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
		// The score entry's time: the longest chain's, from its first melon to its last.
		Func<double> time = () => Math.Round(tracker.CreateScoreEntry().longestComboTime, 1);
		// Character 0's window: 2.75 s and one more.
		for (int i = 0; i < 3; i++) {
			Touch(Melon(), i < 2 ? 0.5f : 3.6f);
		}
		Assert.Equal((3, 0), (combo.GetCombo(), tracker.TrackerGetLongestCombo()));
		Wait(0.3f);
		Assert.Equal((0, 3, 1.0), (combo.GetCombo(), tracker.TrackerGetLongestCombo(), time()));
		// A shorter chain leaves the record as it is, and so does a Grumpy's touch with no combo.
		Touch(Melon(), 0.1f);
		Touch(Melon(), 4f);
		BallEnemy grumpy = Grumpy(game, Free(null));
		Wait(2.1f);
		Touch(grumpy, 0.02f, true);
		Assert.Equal((0, 3, 1.0), (combo.GetCombo(), tracker.TrackerGetLongestCombo(), time()));
		// A chain that a Grumpy cuts 0.5 s after its last melon counts to that melon.
		grumpy = Grumpy(game, Free(null));
		Wait(0.2f);
		Touch(Melon(), 1.5f);
		Touch(Melon(), 0.5f);
		Touch(grumpy, 0.02f, true);
		Assert.Equal((0, 3, 1.5), (combo.GetCombo(), tracker.TrackerGetLongestCombo(), time()));
	}

	[Fact]
	public void GrumpiesTurnHarmfulBounceAndTheirTouchCostsALifeAndClearsNearbyOnes() {
		GameLogic game = Play();
		Touch(Melon(), 0.1f);
		Host.Command("key F 0.1");
		BallEnemy forced = game.GetEnemyList().Select(e => e.Value).Single(e => e.transform.position.y > 12f);
		Assert.Contains("grumpies 2 (boss 0)", Host.Screen());
		Assert.NotEqual(9, forced.gameObject.layer);
		// One near the player, one far; after 2 s all are harmful.
		Vector3 spot = game.GetPlayerObject().transform.position;
		BallEnemy near = Grumpy(game, spot + new Vector3(spot.x < 17.5f ? 4f : -4f, 0f, 0f));
		BallEnemy far = Grumpy(game, new Vector3(spot.x < 17.5f ? 33f : 2f, spot.y < 0f ? 12f : -12f, 0f));
		// The player is out of reach meanwhile: one may bounce into it as it turns.
		CircleCollider2D body = game.GetPlayerObject().GetComponent<CircleCollider2D>();
		body.enabled = false;
		Wait(2.1f);
		body.enabled = true;
		Assert.Equal((9, "enemy3"), (forced.gameObject.layer, forced.rBody.sprite.name));

		// Touched within the combo: a life and the combo go, and the Grumpies within 9 units.
		int life = game.GetLife();
		int enemies = game.GetGameTracker().TrackerGetCurrentEnemies();
		Assert.True(game.GetCombo().GetCombo() > 0);
		BallEnemy mid = Grumpy(game, near.transform.position + new Vector3(0f, near.transform.position.y < 0f ? 5f : -5f, 0f));
		Touch(near, 0.1f, true);
		Assert.Equal((life - 1, life - 1, 0), (game.GetLife(), Hearts(), game.GetCombo().GetCombo()));
		Assert.True(!Listed(game, near) && !Listed(game, mid) && Listed(game, far));
		Assert.True(game.GetGameTracker().TrackerGetCurrentEnemies() < enemies);

		// More forced in at y 15: they stay in the arena and turn back off what they meet.
		for (int i = 0; i < 4; i++) {
			Host.Command("key F 0.1");
			Wait(0.1f);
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
		Vector3 away = new Vector3(game.GetPlayerObject().transform.position.x < 17.5f ? 30f : 5f, 10f, 0f);
		List<int> grumpies = new List<int>(), bosses = new List<int>();
		for (int i = 0; i < 22; i++) {
			game.PointPickedUp(away, Color.white, null, false, true, false);
			grumpies.Add(game.GetEnemyList().Count);
			bosses.Add(game.GetEnemyBossList().Count);
		}
		Assert.Equal(Enumerable.Range(0, 22).Select(i => Math.Min(i / 2 + 1, 10)), grumpies);
		Assert.Equal(Enumerable.Range(0, 22).Select(i => i < 20 ? 0 : 1), bosses);
		Assert.Equal("BallEnemyBoss", game.GetEnemyBossList()[0].Key.name);
		// None while the player eats Grumpies; fifty at most.
		game.SetCanPickEnemies(true);
		game.PointPickedUp(away, Color.white, null, false, true, false);
		game.SetCanPickEnemies(false);
		Assert.Equal(11, game.GetEnemyList().Count + game.GetEnemyBossList().Count);
		for (int i = 0; i < 45 && game.SpawnEnemy(away) != null; i++) {
			Engine.Step();
		}
		Engine.Step();
		Assert.Equal(50, tracker.TrackerGetCurrentEnemies());
		Assert.True(game.SpawnEnemy(away) == null && game.SpawnEnemyBoss(away) == null);

		// 22 at the start; normal spawns stop at 24; forced ones once more than 35 are out.
		Assert.Equal(22, tracker.TrackerGetCurrentPickups());
		for (int i = 0; i < 5; i++) {
			game.SpawnPoint(false, false, false);
		}
		Assert.Equal(24, tracker.TrackerGetCurrentPickups());
		for (int i = 0; i < 20; i++) {
			game.SpawnPoint(true, false, false);
		}
		Assert.Equal((36, 36), (tracker.TrackerGetCurrentPickups(), game.GetPointList().Count));
	}

	[Fact]
	public void APowerUpTouchShowsItsTitleAndBuffAndEndsAfterItsDuration() {
		GameLogic game = Play();
		Player player = game.GetPlayer();
		Touch(PowerUp(game, "SpeedBoost"), 0.3f);
		string screen = Host.Screen();
		Assert.Contains("* Cherry *", screen);
		Assert.Contains("Improved Speed & Control", screen);
		Assert.Matches(@"buffs: fCherry \d+%", screen);
		Assert.Equal((10f, 1, true), (player.GetRigidBody().drag, game.GetGameTracker().TrackerGetTotalPickedPowerUps(), game.GetPowerUpLogic().GetIsPowerUpEnabled()));
		Wait(8.8f);
		Assert.Equal((6f, false), (player.GetRigidBody().drag, game.GetPowerUpLogic().GetIsPowerUpEnabled()));
		Wait(0.6f);
		Assert.DoesNotContain("buffs:", Host.Screen());
		Assert.DoesNotContain("* Cherry *", Host.Screen());
	}

	[Fact]
	public void EachTimedPowerUpAppliesItsEffectAndTakesItBackWhenItEnds() {
		GameLogic game = Play();
		Player player = game.GetPlayer();
		float speed = player.GetSpeed();
		Grumpy(game, new Vector3(30f, 12f, 0f));
		Func<float, bool> scale = _s => Math.Abs(player.transform.localScale.x - _s) < 0.01f;
		Func<float, bool> enemies = _s => game.GetEnemySpeed() == _s;
		var timed = new (string kind, string sprite, float seconds, Func<bool> on, Func<bool> off)[] {
			("SpeedBoost", "fCherry", 9f, () => player.GetSpeed() == speed + 600f, () => player.GetSpeed() == speed),
			("SizeDecrease", "fBlue", 6f, () => scale(1.3f / 1.5f), () => scale(1.3f)),
			("SpawnRate", "fPimpleFruit", 8f, () => game.GetPPSpawnPowerUp(), () => !game.GetPPSpawnPowerUp()),
			("ExtraScore", "fTentacleFruit", 13f, () => game.GetScorePerPoint() == 7 && game.GetPPExtraScore(), () => game.GetScorePerPoint() == 5 && !game.GetPPExtraScore()),
			("SlowerEnemies", "fSquidward", 7f, () => enemies(20f) && game.GetEnemiesSlowed(), () => enemies(50f) && !game.GetEnemiesSlowed()),
			("PickEnemies", "fAgressive", 7f, () => enemies(170f) && game.GetCanPickEnemies() && scale(1.95f), () => enemies(50f) && !game.GetCanPickEnemies() && scale(1.3f)),
			("EnemiesPick", "fFlareFruit", 4f, () => game.GetCanEnemiesPick(), () => !game.GetCanEnemiesPick()),
		};
		foreach (var p in timed) {
			Assert.True(p.off(), p.kind);
			Touch(PowerUp(game, p.kind), 0.2f);
			Assert.True(p.on(), p.kind);
			Assert.Contains("buffs: " + p.sprite, Host.Screen());
			Wait(p.seconds - 0.3f);
			Assert.True(p.on(), p.kind);
			Wait(0.2f);
			Assert.True(p.off(), p.kind);
		}
	}

	[Fact]
	public void InstantPowerUpsPopNearbyGrumpiesAddMelonsTurnGrumpiesAwayAndGiveALifeUpToFive() {
		GameLogic game = Play();
		GameTracker tracker = game.GetGameTracker();
		Func<string> icon = () => All<UIInstantBuff>().Single().buffSprite.sprite.name;
		BallPowerUp drill = PowerUp(game, "RemoveEnemies");
		Put(drill.transform, Free(drill.gameObject));
		Vector3 at = drill.transform.position;
		BallEnemy near = Grumpy(game, at + new Vector3(at.x < 17.5f ? 4f : -4f, 0f, 0f));
		BallEnemy far = Grumpy(game, new Vector3(at.x < 17.5f ? 28f : 7f, 0f, 0f));
		Touch(drill, 0.1f, true);
		Assert.Contains("* Honey Comb *", Host.Screen());
		Assert.True(!Listed(game, near) && Listed(game, far) && game.GetLife() == 5 && icon() == "fDrill");
		Wait(1.5f);

		int melons = tracker.TrackerGetCurrentPickups();
		Touch(PowerUp(game, "SpawnPoints"), 0.1f);
		Assert.Equal((melons + 7, 7, "fNippleFruit"), (tracker.TrackerGetCurrentPickups(), All<PPBallPointFx>().Length, icon()));
		Wait(1.5f);

		// Grumpies flee: wide eyes, heading away from the player.
		Touch(PowerUp(game, "NewDirection"), 0.04f);
		Vector3 from = game.GetPlayerObject().transform.position;
		Vector2 v = far.GetComponent<Rigidbody2D>().velocity;
		Assert.True(v.x * (far.transform.position.x - from.x) + v.y * (far.transform.position.y - from.y) > 0f && far.eyeTS.enabled);
		Wait(0.06f);
		Assert.Equal("fStrawberry", icon());
		Wait(1.5f);

		Touch(PowerUp(game, "AddLife"), 1.5f);
		Assert.Equal(5, game.GetLife());
		game.AddLife(-1);
		Touch(PowerUp(game, "AddLife"), 0.1f);
		Assert.Equal((5, 5, "gHeartFull"), (game.GetLife(), Hearts(), icon()));
		Assert.Contains("* Grape *", Host.Screen());
		// Instant ones leave nothing running.
		Assert.DoesNotContain("buffs: f", Host.Screen());
		Wait(0.1f);
		Assert.False(game.GetPowerUpLogic().GetIsPowerUpEnabled());
		// Each went back to the pool once, where it already was.
		List<PowerUpLogic.PowerUpBase> pool = (List<PowerUpLogic.PowerUpBase>)typeof(PowerUpLogic).GetField("inactivePowerupList", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(game.GetPowerUpLogic());
		foreach (PU type in new[] { PU.REMOVEENEMIES, PU.SPAWNPOINTS, PU.NEWDIRECTION, PU.ADDLIFE }) {
			Assert.Single(pool, p => p.powerUpType == type);
		}
	}

	[Fact]
	public void SixPowerUpsLiveAtMostAndTimedOnesLeaveThePoolUntilTheyEnd() {
		string[] instant = { "REMOVEENEMIES", "SPAWNPOINTS", "NEWDIRECTION", "ADDLIFE" };
		Func<BallPowerUp, string> kind = p => p.name.ToUpperInvariant().Replace("(CLONE)", "").Replace("BALLPOWERUP(", "").TrimEnd(')');
		GameLogic game = null;
		BallPowerUp timedOne = null;
		// Six live, whatever more is asked (a new game in the rare case that all six are instant ones).
		for (int i = 0; i < 5 && timedOne == null; i++) {
			game = Play();
			for (int n = 0; n < 26; n++) {
				game.SpawnPowerUp(false);
				Engine.Step();
			}
			timedOne = All<BallPowerUp>().FirstOrDefault(p => !instant.Contains(kind(p)));
		}
		Assert.Equal(6, game.GetGameTracker().TrackerGetCurrentPowerUps());
		// Each timed one is live or in the pool, drawn from it once; instant ones stay in it.
		PowerUpLogic logic = game.GetPowerUpLogic();
		List<string> field = All<BallPowerUp>().Select(kind).ToList();
		List<string> drawn = Enumerable.Range(0, 300).Select(i => logic.GetRandomPowerUp().powerUpType.ToString()).ToList();
		foreach (PU type in Enum.GetValues(typeof(PU))) {
			string name = type.ToString();
			int count = field.Count(f => f == name) + drawn.Count(d => d == name);
			Assert.True(type == PU.NONE ? count == 0 : instant.Contains(name) ? count > 20 : count == 1, name);
		}
		Assert.All(drawn.Skip(200), d => Assert.Contains(d, instant));
		game.SpawnPowerUp(true);
		Engine.Step();
		Assert.Equal(7, All<BallPowerUp>().Length);
		// A timed one picked comes back to the pool once it has ended.
		string back = kind(timedOne);
		Touch(timedOne, 14f);
		Assert.Single(Enumerable.Range(0, 100).Select(i => logic.GetRandomPowerUp().powerUpType.ToString()), d => d == back);
	}

	[Fact]
	public void BuffsSortByTimeLeftFillSevenSlotsAndGoWhenTheyEnd() {
		GameLogic game = Play();
		UIBuffManager buffs = game.GetComponent<UIBuffManager>();
		Func<string> row = () => string.Join(" ", All<UIBuff>().OrderBy(b => b.transform.localPosition.x).Select(b => b.buffSprite.spriteName));
		Vector3 at = new Vector3(10f, 5f, 0f);
		Assert.Equal(0, buffs.AddBuff(PU.SPEEDBOOST, 5f, at));
		Assert.Equal(0, buffs.AddBuff(PU.SIZEDECREASE, 9f, at));
		Assert.Equal(1, buffs.AddBuff(PU.SPAWNRATE, 7f, at));
		Wait(1f);
		Assert.Equal("fBlue fPimpleFruit fCherry", row());
		// Placed before the first with less time left than its whole duration.
		Assert.Equal(3, buffs.AddBuff(PU.EXTRASCORE, 3.5f, at));
		for (int i = 0; i < 3; i++) {
			buffs.AddBuff(PU.SLOWERENEMIES, 20f, at);
		}
		Assert.Equal(0, buffs.AddBuff(PU.ENEMIESPICK, 30f, at));
		Wait(0.5f);
		Assert.Equal("fSquidward fSquidward fSquidward fBlue fPimpleFruit fCherry fTentacleFruit", row());
		// The 3.5 s one fades out, then the 5 s one; the rest keep their slots.
		Wait(3.8f);
		Assert.Equal("fSquidward fSquidward fSquidward fBlue fPimpleFruit fCherry", row());
		Wait(1.7f);
		Assert.Equal("fSquidward fSquidward fSquidward fBlue fPimpleFruit", row());
		float left = GameObject.Find("BuffBaseGridLocator").transform.localPosition.x;
		Assert.Equal(Enumerable.Range(0, 5).Select(i => left + 85f * i), All<UIBuff>().Select(b => b.transform.localPosition.x).OrderBy(x => x));
		Assert.Equal(3, buffs.AddBuff(PU.ENEMIESPICK, 10f, at));
	}

	[Fact]
	public void ThePauseMenuFreezesThePlayAndResumeGoesOn() {
		GameLogic game = Play();
		Player player = game.GetPlayer();
		Touch(Melon(), 1.5f);
		Host.Command(player.transform.position.y < 0f ? "key W 0.3" : "key S 0.3");
		Vector2 velocity = player.GetRigidBody().velocity;
		int combo = game.GetCombo().GetCombo();
		Assert.True(Host.Click("Button_GameMenu"));
		Wait(0.5f);
		Vector3 at = player.transform.position;
		string screen = Host.Screen();
		Assert.Contains(", paused, screen tint", screen);
		Assert.Contains("Button_Resume[m1ButtonResume] on", screen);
		Assert.True(player.GetRigidBody().IsSleeping() && game.GetPointList().All(b => b.Value.GetRigidBody().IsSleeping()));
		Assert.Equal(0f, Layer("BGM_MAINMUSIC").volume);
		Host.Command("key W+D 5");
		Assert.Equal((at, combo), (player.transform.position, game.GetCombo().GetCombo()));

		Assert.True(Host.Click("Button_Resume"));
		Wait(0.02f);
		Assert.Contains(", running", Host.Screen());
		// The velocity it had comes back, less a frame's drag.
		float back = player.GetRigidBody().velocity.y / velocity.y;
		Assert.True(!player.GetRigidBody().IsSleeping() && Math.Abs(velocity.y) > 1f && back > 0.8f && back < 1f);
		Assert.Equal((0.5f, combo), (Layer("BGM_MAINMUSIC").volume, game.GetCombo().GetCombo()));
		Wait(4f);
		Assert.Equal(0, game.GetCombo().GetCombo());
		// Paused and resumed within the buttons' 0.35 s tween, the menu button still comes back.
		Assert.True(Host.Click("Button_GameMenu"));
		Wait(0.1f);
		Assert.True(Host.Click("Button_Resume"));
		Wait(0.5f);
		Assert.Contains("Button_GameMenu[m1ButtonMenu] on", Host.Screen());
	}

	[Fact]
	public void LivesStopAtFiveGrumpiesTakeTheHeartsAndTheLastEndsTheGame() {
		GameLogic game = Play();
		// Five at most.
		game.AddLife(1);
		Assert.Equal(5, game.GetLife());
		for (int life = 4; life >= 0; life--) {
			BallEnemy grumpy = Grumpy(game, Free(null));
			Wait(2.1f);
			if (life == 0) {
				Touch(Melon(), 0.02f);
			}
			Touch(grumpy, 0.02f, true);
			Assert.Equal((life, life), (game.GetLife(), Hearts()));
			Assert.NotEmpty(All<FloatingLife>());
		}
		// The pending points count at once; the player spins and shrinks; 1.5 s later, game over.
		Assert.True(GlobalScripts.Instance.isPaused);
		int score = game.GetScore();
		Assert.True(int.Parse(GameObject.Find("Label (Score)").GetComponent<UILabel>().text) < score);
		Transform player = game.GetPlayerObject().transform;
		float turn = player.rotation.z;
		Wait(0.5f);
		Assert.True(player.rotation.z != turn && player.localScale.x < 1.2f);
		Wait(0.9f);
		Assert.Null(GameObject.Find("GameOver Screen"));
		Wait(0.3f);
		Assert.NotNull(GameObject.Find("GameOver Screen"));
		Assert.Equal(score, game.GetScore());
		// Dead is dead: a Grape changes nothing.
		game.AddLife(1);
		Assert.Equal(0, game.GetLife());
	}

	[Fact]
	public void AGameUnlocksTheNextCharacterOnlyForItsChallenge() {
		GameLogic game = Play();
		GameTracker tracker = game.GetGameTracker();
		List<int> unlocked = game.GetUnlockedCharacterList();
		// Just under every threshold: 4 power-ups, a combo of 14, 24 Grumpies, 4 melons.
		for (int i = 0; i < 24; i++) {
			tracker.TrackerAddEnemies(-1);
			if (i < 4) {
				tracker.TrackerAddPowerUps(-1);
				tracker.TrackerAddCurrentPickups(-1);
			}
		}
		tracker.TrackerSetLongestCombo(14);
		var steps = new (int id, Action reach)[] {
			(1, () => tracker.TrackerAddPowerUps(-1)), (2, () => tracker.TrackerSetLongestCombo(15)),
			(4, () => tracker.TrackerAddEnemies(-1)), (5, () => tracker.TrackerAddCurrentPickups(-1)), (7, () => { })
		};
		foreach (var step in steps) {
			GlobalScripts.Instance.nextProgressionCharacter = step.id;
			unlocked.Clear();
			tracker.CreateScoreEntry();
			Assert.Empty(unlocked);
			step.reach();
			tracker.CreateScoreEntry();
			// All met, but only the next one in the progression counts (7 has no such challenge).
			Assert.Equal(step.id == 7 ? new int[0] : new[] { step.id }, unlocked);
		}
	}

	[Fact]
	public void EachCharactersPowerTakesEffect() {
		for (int id = 0; id < 8; id++) {
			GameLogic game = Play(id);
			Combo combo = game.GetCombo();
			GameTracker tracker = game.GetGameTracker();
			Assert.Equal(id, game.GetPlayer().GetCharacterID());
			if (id == 0 || id == 3) {
				// The combo window: 2.75 s, one more for 0, one less for 3 (who reaches melons from further).
				Assert.All(All<BallPoint>(), b => Assert.Equal(id == 3, b.p3ExtraCollision.gameObject.activeSelf));
				Touch(Melon(), 1.9f);
				Assert.Equal(id == 0 ? 1 : 0, combo.GetCombo());
				Wait(1.7f);
				Assert.Equal(id == 0 ? 1 : 0, combo.GetCombo());
			} else if (id == 1) {
				// Two more melons with every power-up.
				game.SpawnPowerUp(true);
				Engine.Step();
				BallPowerUp powerUp = All<BallPowerUp>().Single();
				int melons = tracker.TrackerGetCurrentPickups() + (powerUp.name.Contains("SpawnPoints") ? 7 : 0);
				Touch(powerUp, 0.1f);
				Assert.Equal(melons + 2, tracker.TrackerGetCurrentPickups());
			} else if (id == 2 || id == 7) {
				// A higher max combo: 8 and 11; 7 has one life.
				for (int i = 0; i < 8; i++) {
					Touch(Melon(), 0.2f);
				}
				int lives = id == 2 ? 5 : 1;
				Assert.Equal((8, id == 2 ? 8 : 11, lives, lives), (combo.GetCombo(), combo.GetMaxCombo(), game.GetLife(), Hearts()));
			} else if (id == 4) {
				// No score for melons but the combo's, 25 for a popped Grumpy.
				Touch(Melon(), 0.5f);
				Assert.Equal(1, game.GetScore());
				BallEnemy grumpy = Grumpy(game, Free(null));
				Wait(2.1f);
				Touch(grumpy, 3f, true);
				Assert.True(game.GetLife() == 4 && game.GetScore() > 1 && (game.GetScore() - 1) % 25 == 0);
			} else if (id == 5) {
				// A lost life collects the melons around.
				Vector3 me = game.GetPlayerObject().transform.position;
				Vector3 at = All<BallPoint>().Select(b => b.transform.position).OrderBy(b => -Flat(b, me)).First();
				BallEnemy grumpy = Grumpy(game, at + new Vector3(at.x < 17.5f ? 2f : -2f, 0f, 0f));
				Wait(2.1f);
				List<BallPoint> near = All<BallPoint>().Where(b => !b.GetIsDestroying() && Flat(b.transform.position, grumpy.transform.position) < 7.5f).ToList();
				Assert.NotEmpty(near);
				Touch(grumpy, 2f, true);
				Assert.Equal(4, game.GetLife());
				Assert.All(near, b => Assert.True(b == null || b.GetIsDestroying()));
			} else if (id == 6) {
				// Light melons that slide about.
				BallPoint[] melons = All<BallPoint>();
				Assert.All(melons, b => Assert.True(b.GetRigidBody().mass == 0.1f && b.GetRigidBody().drag == 0.2f));
				Vector3[] before = melons.Select(b => b.transform.position).ToArray();
				Wait(2f);
				Assert.Contains(Enumerable.Range(0, melons.Length), i => Flat(melons[i].transform.position, before[i]) > 0.05f);
			}
		}
	}

	[Fact]
	public void MusicStartsOnTheFirstMelonFollowsComboPowerUpsAndGrumpiesAndSoundsStopWhenMuted() {
		GameLogic game = Play();
		string[] clips = { "BGM_MAINMUSIC", "BGM_MAXCOMBO", "BGM_POWERUP" };
		Assert.All(clips, c => Assert.False(Layer(c).isPlaying));
		Func<int> effects = () => All<CleanUpSoundFx>().Length;
		int before = effects();
		Touch(Melon(), 0.1f);
		Assert.All(clips, c => Assert.True(Layer(c).isPlaying));
		Assert.Equal((0.5f, 0.15f), (Layer("BGM_MAINMUSIC").volume, Layer("BGM_POWERUP").volume));
		Assert.Contains(All<CleanUpSoundFx>(), a => a.transform.parent.name == "Group_Sound" && a.GetComponent<AudioSource>().clip.name == "pMellon");
		Assert.True(effects() >= before + 2);
		Touch(Melon(), 0.1f);
		Touch(Melon(), 2.1f);
		Assert.Equal(3f / 6f * 0.4f, Layer("BGM_MAXCOMBO").volume, 2);
		int grumpies = game.GetGameTracker().TrackerGetCurrentEnemies();
		Assert.True(grumpies >= 2);
		Assert.Equal(0.99f + 0.06f * grumpies / 50f, Layer("BGM_MAINMUSIC").pitch, 4);

		Touch(PowerUp(game, "SizeDecrease"), 1.6f);
		Assert.Equal(0.5f, Layer("BGM_POWERUP").volume, 2);
		Wait(7f);
		Assert.Equal(0.15f, Layer("BGM_POWERUP").volume, 2);
		Assert.Equal(0f, Layer("BGM_MAXCOMBO").volume, 2);

		// No Sound from the pause menu: no effects, no music.
		Host.Click("Button_GameMenu");
		Host.Command("click Button_IGSound");
		Host.Command("click Button_IGSound");
		Host.Click("Button_Resume");
		Wait(4f);
		int quiet = effects();
		Touch(Melon(), 0.5f);
		Assert.Equal(quiet, effects());
		Assert.All(clips, c => Assert.Equal(0f, Layer(c).volume));
	}
}
