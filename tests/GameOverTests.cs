/*
 * Drives whole games through the host and engine stepping to check the game over flow: the window
 * that counts up the game's values, name entry into the local board, character unlock popups one
 * after another, and the buttons that follow. The helpers build on each other. Play or Again reach
 * a running game, EatUpTo and Corners meet challenges by moving the player, and Die ends the game.
 * EnterName, PopupName and ClosePopup then walk the popups in the order the window opens them.
 * Each test starts from Fresh.World or Fresh.Game, so PlayerPrefs and the world begin empty.
 * Output captures console text to check calls such as OpenURL and Quit.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class GameOverTests {

	// A new game from the menu with character 0, past the how-to-play screen and the countdown.
	static GameLogic Play() {
		return Fresh.Game();
	}

	// A game scene has loaded: remove its how-to-play screen and wait out the countdown.
	static GameLogic Again() {
		// Used after Button_PlayAgain has loaded a new game scene; the waits match the ones
		// Fresh.NewGame uses after its character click.
		Host.Command("wait 3");
		Assert.True(Host.Click("Button_RemoveScreen"));
		Host.Command("wait 5");
		return GameObject.Find("GameScripts").GetComponent<GameLogic>();
	}

	// The player touches melons, put onto one after another, until _total are collected.
	static void EatUpTo(GameLogic _game, int _total) {
		GameTracker tracker = _game.GetGameTracker();
		// At most 100 attempts, so a melon that is never picked ends in the Assert below rather
		// than an endless loop; the loop stops as soon as the tracker reaches _total.
		for (int i = 0; i < 100 && tracker.TrackerGetTotalPickedPickups() < _total; i++) {
			// The melons still to be picked, grown in; the one furthest from other melons, power-ups and Grumpies.
			List<BallPoint> melons = _game.GetPointList().ConvertAll(p => p.Value).FindAll(m => m.transform.localScale.x > 0.45f);
			// The point list's keys give positions to keep away from, joined below by every
			// power-up and Grumpy in the scene.
			List<Vector3> others = _game.GetPointList().ConvertAll(p => p.Key.transform.position);
			others.AddRange(UnityEngine.Object.FindObjectsOfType<BallPowerUp>().Select(b => b.transform.position));
			others.AddRange(UnityEngine.Object.FindObjectsOfType<BallEnemy>().Select(b => b.transform.position));
			// Each melon is scored by its distance to the nearest other object, and the highest
			// score is chosen. A distance of exactly 0, such as an object at the melon's own spot,
			// is left out. A melon with nothing else around scores 99. FirstOrDefault gives null
			// when no melon has grown in yet.
			BallPoint melon = melons.OrderByDescending(m => others.Select(o => Vector3.Distance(o, m.transform.position)).Where(d => d > 0f).DefaultIfEmpty(99f).Min()).FirstOrDefault();
			// No melon ready: step 0.1 s and try again; this still uses up one of the 100
			// attempts.
			if (melon == null) {
				Host.Command("wait 0.1");
				continue;
			}
			// Moving the player onto the melon and stepping up to 0.1 s lets the collision count
			// it; if the count has not risen in that time, the next attempt chooses again.
			int before = tracker.TrackerGetTotalPickedPickups();
			_game.GetPlayerObject().transform.position = melon.transform.position;
			WaitFor(() => tracker.TrackerGetTotalPickedPickups() > before, 0.1f);
		}
		// Exact equality, so a pick that takes the total past _total fails here too.
		Assert.Equal(_total, tracker.TrackerGetTotalPickedPickups());
	}

	// The player touches the first _count of the arena's four corners.
	static void Corners(GameLogic _game, int _count = 4) {
		// With _count 3 the last position, (34, -13), is left out, which one test uses to show the
		// corners challenge still open.
		Vector3[] corners = { new Vector3(1f, 13f, 0f), new Vector3(34f, 13f, 0f), new Vector3(1f, -13f, 0f), new Vector3(34f, -13f, 0f) };
		for (int i = 0; i < _count; i++) {
			_game.GetPlayerObject().transform.position = corners[i];
			// The 0.1 s wait after each move lets the game register the touch before the player
			// jumps on.
			Host.Command("wait 0.1");
		}
	}

	// Five lives lost, as five Grumpy touches make them; the game over window opens 1.5 s later.
	static UIGameOver Die(GameLogic _game) {
		// AddLife(-1) removes lives directly, so no Grumpy has to reach the player; the 2 s wait
		// outlasts the 1.5 s delay before the window.
		for (int i = 0; i < 5; i++) {
			_game.AddLife(-1);
		}
		Host.Command("wait 2");
		return GameObject.Find("GameOver Screen").GetComponent<UIGameOver>();
	}

	// A new game, then the window that TestGameOver opens with its sample values.
	static UIGameOver Preview() {
		Play();
		// The running game from Play gives the scene that TestGameOver's window is added to.
		new GameObject("Preview").AddComponent<TestGameOver>();
		Host.Command("wait 0.1");
		return GameObject.Find("GameOver Screen").GetComponent<UIGameOver>();
	}

	// Steps frames until _done holds, at most _seconds long.
	static bool WaitFor(Func<bool> _done, float _seconds = 30f) {
		// Time advances by Engine.FrameTime per step, so the limit is in game seconds. _done is
		// checked before each step and once more after the last one, so a condition met on the
		// final frame still counts.
		for (float t = 0f; t < _seconds; t += Engine.FrameTime) {
			if (_done()) {
				return true;
			}
			Engine.Step();
		}
		return _done();
	}

	// Waits for a popup made by an Invoke; one more frame runs its Start.
	static GameObject Popup(string _name, float _seconds = 30f) {
		// Fails the test if the object does not appear within _seconds, so callers never get null
		// from the Find below.
		Assert.True(WaitFor(() => Shown(_name), _seconds));
		Engine.Step();
		return GameObject.Find(_name);
	}

	static bool Shown(string _name) {
		return GameObject.Find(_name) != null;
	}

	static void EnterName(string _name) {
		Popup("HighscoreEnterName");
		Host.Command("type HighscoreEnterName " + _name);
		// A refused name keeps the popup open, as the name entry test checks; the 0.1 s wait lets
		// an accepted submit close it.
		Assert.True(Host.Click("Button_Submit"));
		Host.Command("wait 0.1");
	}

	// Closes the popup once its close button comes on (1.6 s); the next one may follow.
	static void ClosePopup() {
		// The first click must fail, since the close button is not yet on right after the popup
		// shows; WaitFor then retries the click every frame for up to 2 s.
		Assert.False(Host.Click("Button_Close"));
		Assert.True(WaitFor(() => Host.Click("Button_Close"), 2f));
		Host.Command("wait 0.1");
	}

	static string PopupName() {
		// The unlock popup must appear within 2 s of the previous step.
		return Text(Popup("CharacterUnlocked(Clone)", 2f).GetComponent<UINewPlayerUnlock>().nameLabel);
	}

	static string Text(UILabel _label) {
		// Strips color tags such as [FFFF00] and the closing [-], so "[941C58]LOCKED[-]" compares
		// as "LOCKED".
		return System.Text.RegularExpressions.Regex.Replace(_label.text, @"\[([0-9A-Fa-f]{6}|-)\]", "");
	}

	static string Output(Action _run) {
		TextWriter old = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			_run();
		} finally {
			// Restoring Console.Out in finally means a failing assertion inside _run does not
			// leave later output going into this StringWriter.
			Console.SetOut(old);
		}
		return output.ToString();
	}

	static bool Saved(string _key) {
		// Tries all three PlayerPrefs types with defaults the tests never store. A key counts as
		// saved if any getter returns something other than its default, so a deleted key gives
		// false for all three.
		return PlayerPrefs.GetInt(_key, -7) != -7 || PlayerPrefs.GetFloat(_key, -7f) != -7f || PlayerPrefs.GetString(_key, "-") != "-";
	}

	static bool PlayAgainOn() {
		GameObject b = GameObject.Find("Button_PlayAgain");
		// Null when the button is not in the scene, for example before the game over window has
		// opened.
		return b != null && b.GetComponent<UIButton>().isEnabled;
	}

	[Fact]
	public void GameOverWindowCountsUpTheGamesValuesThenNameEntryUnlocksAndButtons() {
		GameLogic game = Play();
		EatUpTo(game, 5);
		UIGameOver window = null;
		string output = Output(() => {
			window = Die(game);
			// Right after Die the window still shows 0, because its fields count up over later
			// frames.
			Assert.Equal("0", Text(window.labelScore));
			Assert.True(WaitFor(() => Shown("HighscoreEnterName")));
		});
		GameTracker tracker = game.GetGameTracker();
		// By the time name entry appears, every field has reached its final value.
		Assert.Equal(game.GetScore().ToString(), Text(window.labelScore));
		Assert.Equal("5", Text(window.labelPickups));
		Assert.Equal(tracker.TrackerGetLongestCombo().ToString(), Text(window.labelLongestCombo));
		Assert.Equal(tracker.TrackerGetEnemiesDestroyed().ToString(), Text(window.labelEnemies));
		// The score submission shows only as console output, captured while the window counted.
		Assert.Contains("Kongregate: score " + game.GetScore(), output);
		Assert.True(window.ribbonOwnHighscore.activeSelf);
		Assert.Equal("#1", Text(window.labelRibbonOwnRank));
		// Counting is over and the skip button is gone, but Play Again stays off until name entry
		// and the unlock popup are done.
		Assert.False(Shown("FastClickButton"));
		Assert.False(PlayAgainOn());

		// The five melons unlock character 5, the current progression target.
		EnterName("Ann");
		UINewPlayerUnlock popup = Popup("CharacterUnlocked(Clone)", 2f).GetComponent<UINewPlayerUnlock>();
		Assert.Equal("player5", popup.unlockSprite.spriteName);
		Assert.Equal("Sonya", Text(popup.nameLabel));
		Assert.Equal("Collected 5 Melons!", Text(popup.unlockLabel));
		Assert.False(PlayAgainOn());
		ClosePopup();
		Assert.True(PlayAgainOn());
		Assert.True(Host.Click("Button_PlayAgain"));
		Host.Command("wait 3");
		// Play Again reloads level 1, the game level, rather than going back to the menu at level
		// 0.
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(Shown("GameOver Screen"));
		Assert.True(Host.Click("Button_RemoveScreen"));
	}

	[Fact]
	public void NameEntryNeedsThreeWordCharactersThenSavesNameAndLocalEntry() {
		GameLogic game = Play();
		EatUpTo(game, 2);
		Die(game);
		// "A-b" has a non-word character, so the submit is refused: the popup stays and nothing is
		// saved.
		EnterName("A-b");
		Assert.True(Shown("HighscoreEnterName"));
		Assert.False(Saved("defaultName"));
		Assert.False(Saved("name0"));

		EnterName("Zoe");
		// WaitFor returning false means the popup stayed gone for the whole half second.
		Assert.False(WaitFor(() => Shown("HighscoreEnterName"), 0.5f));
		// The name is stored upper-cased, both as the default for later entries and in slot 0 of
		// the empty board.
		Assert.Equal("ZOE", PlayerPrefs.GetString("defaultName"));
		Assert.Equal("ZOE", PlayerPrefs.GetString("name0"));
		Assert.Equal(game.GetScore(), PlayerPrefs.GetInt("score0"));
		Assert.True(WaitFor(PlayAgainOn, 2f));

		// The next game's name entry starts with the saved name.
		Assert.True(Host.Click("Button_PlayAgain"));
		game = Again();
		EatUpTo(game, 1);
		Die(game);
		Assert.Equal("ZOE", Popup("HighscoreEnterName").GetComponent<UIEnterName>().labelName.text);
	}

	[Fact]
	public void ChallengesMetInAGameUnlockOncePopupAfterPopupAndMoveTheProgressionOn() {
		GameLogic game = Play();
		// All four corners and ten melons meet two challenges in one game; the popups come for
		// character 3 first, then 5.
		Corners(game);
		EatUpTo(game, 10);
		Die(game);
		EnterName("Ann");
		Assert.Equal("Justine", PopupName());
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedcharacter3"));
		ClosePopup();
		Assert.False(PlayAgainOn());
		Assert.Equal("Sonya", PopupName());
		Assert.Equal(1, PlayerPrefs.GetInt("unlockedcharacter5"));
		ClosePopup();
		Assert.False(Shown("CharacterUnlocked(Clone)"));
		Assert.True(PlayAgainOn());
		// Unlocking 5 moves the progression target to 1, the next in the progression order 5, 1,
		// 2, 4, 7, 8.
		Assert.Equal(1, GlobalScripts.Instance.nextProgressionCharacter);

		// The next game: no corners challenge, and five melons no longer unlock anything.
		Assert.True(Host.Click("Button_PlayAgain"));
		game = Again();
		// Character 3 is now saved as unlocked, so its challenge marker is not spawned.
		Assert.False(Shown("Challenge_Player3(Clone)"));
		EatUpTo(game, 5);
		Die(game);
		EnterName("Ann");
		// Character 5 is already unlocked and the target is now 1, which five melons do not meet.
		Assert.False(WaitFor(() => Shown("CharacterUnlocked(Clone)"), 3f));
		Assert.True(PlayAgainOn());
		Assert.Equal(1, GlobalScripts.Instance.nextProgressionCharacter);
	}

	[Fact]
	public void TweetAndMoreGamesHandTheirPagesToOpenURL() {
		GameLogic game = Play();
		EatUpTo(game, 1);
		Die(game);
		EnterName("Ann");
		Assert.True(WaitFor(PlayAgainOn, 2f));
		string tweet = Output(() => Assert.True(Host.Click("Button_Tweet")));
		// Only the start of the tweet text is checked; the words are joined by + and the game's
		// score is part of it.
		Assert.StartsWith("OpenURL: javascript:void(window.open('http://twitter.com/intent/tweet?text=I+just+scored+" + game.GetScore() + "+in+", tweet);

		Assert.True(Host.Click("Button_GameOverMainMenu"));
		Host.Command("wait 3");
		// Main Menu leads back to level 0, where the More Games button is.
		Assert.Equal(0, Application.loadedLevel);
		string games = Output(() => Assert.True(Host.Click("Button_MoreGames")));
		Assert.Equal("OpenURL: javascript:void(window.open('http://games.example/releases/'))", games.Trim());
	}

	[Fact]
	public void ResetPlayerPrefsDeletesControlsUnlocksAndLocalSlotsAndClearsTheOnlineLists() {
		Fresh.World();
		Host.Start();
		Host.Command("wait 1");
		GlobalScripts global = GlobalScripts.Instance;
		global.scoreEntries.SaveEntry(new ScoreEntry("Ann", 50, 1, 2, 3, 4.5f, 6, 7.5f, 2, "phone"));
		// One call for each online list, each given the same single pipe-separated entry, so the
		// test can see ResetPlayerPrefs empty both.
		global.scoreEntries.LoadHttpHighscores(true, "p1|Ann|120|3|4|5.5|6|7|8.25|2|");
		global.scoreEntries.LoadHttpHighscores(false, "p1|Ann|120|3|4|5.5|6|7|8.25|2|");
		PlayerPrefs.SetInt("controls", 1);
		PlayerPrefs.SetInt("unlockedcharacter5", 1);

		global.ResetPlayerPrefs();
		// The slot 0 keys written by SaveEntry, plus the two keys set just above.
		foreach (string key in new[] { "controls", "unlockedcharacter5", "id0", "name0", "score0", "longestComboTime0", "phoneid0" }) {
			Assert.False(Saved(key), key);
		}
		// installDate survives the reset.
		Assert.True(Saved("installDate"));
		Assert.Empty(global.scoreEntries.GetDailyScoreEntryList());
		Assert.Empty(global.scoreEntries.GetGlobalScoreEntryList());
	}

	[Fact]
	public void QuitButtonAsksTheApplicationToQuit() {
		Fresh.World();
		Host.Start();
		UIButtons buttons = UnityEngine.Object.FindObjectOfType<UIButtons>();
		// Quit shows here only as console output, so the captured text is compared.
		Assert.Equal("Quit", Output(() => buttons.MainMenu_Button_Quit()).Trim());
	}

	[Fact]
	public void PreviewBehavioursOpenTheWindowThePopupAndShiftTheParticleColour() {
		UIGameOver window = Preview();
		Assert.True(WaitFor(() => Shown("HighscoreEnterName")));
		Assert.Equal("3500", Text(window.labelScore));
		Assert.Equal("126", Text(window.labelPickups));
		Assert.Equal("54", Text(window.labelEnemies));
		Assert.Equal("#5", Text(window.labelRibbonOwnRank));
		// Both are destroyed so the unlock popup below and its Button_Close are the only ones
		// found.
		UnityEngine.Object.Destroy(window.gameObject);
		UnityEngine.Object.Destroy(GameObject.Find("HighscoreEnterName"));

		new GameObject("PreviewUnlock").AddComponent<TestUnlock>();
		UINewPlayerUnlock popup = Popup("CharacterUnlocked(Clone)", 1.5f).GetComponent<UINewPlayerUnlock>();
		// TestUnlock's own object is gone once the popup shows.
		Assert.False(Shown("PreviewUnlock"));
		Assert.Equal("player1", popup.unlockSprite.spriteName);
		Assert.Equal("Jericho", Text(popup.nameLabel));
		Assert.Equal("Collected 5 Power Ups!", Text(popup.unlockLabel));
		Assert.True(WaitFor(() => Host.Click("Button_Close"), 2f));
		Host.Command("wait 0.1");
		Assert.False(Shown("CharacterUnlocked(Clone)"));

		// Hue 0.95 moves on by 0.1 to 0.05, saturation x0.8, brightness x0.6, alpha 0.7.
		GameObject colors = new GameObject("Preview");
		// The object starts inactive so the ParticleSystem and its start color are set before
		// TestPPColors runs; activating it then starts that behaviour with this color.
		colors.SetActive(false);
		TestPPColors shift = colors.AddComponent<TestPPColors>();
		shift.ps = colors.AddComponent<ParticleSystem>();
		shift.ps.startColor = new Color(1f, 0f, 0.3f, 1f);
		colors.SetActive(true);
		Host.Command("wait 0.1");
		Color c = shift.ps.startColor;
		// Color (1, 0, 0.3) has hue 0.95, saturation 1 and value 1. At hue 0.05, saturation 0.8
		// and value 0.6, red is the maximum 0.6, blue the minimum 0.6 × 0.2 = 0.12, and green is
		// 0.12 + 0.48 × 0.3 = 0.264. Near allows 0.002 for float error.
		Assert.Equal(new[] { 0.6f, 0.264f, 0.12f, 0.7f }, new[] { c.r, c.g, c.b, c.a }, new Near());
	}

	[Fact]
	public void FieldsTickByOnePlusATwentiethOfWhatIsLeftAndTheSkipButtonFillsOneField() {
		UIGameOver window = Preview();
		// Clicking the skip button does nothing before the count has begun.
		Assert.False(Host.Click("FastClickButton"));
		Assert.True(WaitFor(() => Text(window.labelPickups) != "0", 1.5f));
		// 126 left: +7, then 119 left: +6, ... 95 left: +5.
		string seen = Text(window.labelPickups);
		for (int i = 0; i < 5; i++) {
			Engine.Step();
			seen += " " + Text(window.labelPickups);
		}
		// Each step adds 1 + remaining/20 with integer division: 126 left gives +7 = 7, then 119
		// gives +6 = 13, 113 gives 19, 107 gives 25, 101 gives 31, and 95 gives +5 = 36.
		Assert.Equal("7 13 19 25 31 36", seen);

		// A skip fills only the field that is counting; the next field, power-ups, begins on the
		// next frame at 1.
		Assert.True(Host.Click("FastClickButton"));
		Assert.Equal("126", Text(window.labelPickups));
		Engine.Step();
		Assert.Equal("1", Text(window.labelPowerups));
		Assert.True(Host.Click("FastClickButton"));
		Assert.Equal("5", Text(window.labelPowerups));

		// Longest combo ticks to 16 by itself; a skip in the pause before the next field does nothing.
		Assert.True(WaitFor(() => Text(window.labelLongestCombo) == "16", 2f));
		Engine.Step();
		Host.Click("FastClickButton");
		Assert.Equal("0s", Text(window.labelLongestComboTime));
		// Combo time then ticks to its end before enemies begin.
		Assert.True(WaitFor(() => Text(window.labelEnemies) != "0", 3f));
		Assert.StartsWith("18.8", Text(window.labelLongestComboTime));
		Assert.True(WaitFor(() => Text(window.labelEnemies) == "54", 5f));

		// The score's skip fills it; the next tick ends the count: skip button gone, own ribbon shown.
		Assert.True(WaitFor(() => Text(window.labelScore) != "0", 10f));
		Assert.True(Host.Click("FastClickButton"));
		Assert.Equal("3500", Text(window.labelScore));
		Host.Command("wait 0.2");
		Assert.False(Shown("FastClickButton"));
		Assert.Equal("#5", Text(window.labelRibbonOwnRank));
	}

	[Fact]
	public void TickedDecimalFieldsEndOnTheEntrysValueTruncatedToTwoDigits() {
		Play();
		// The window is built directly from the GameOver resource under Panel, so
		// InitializeGameOverWindow can be given chosen decimals.
		GameObject gameOver = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("GameOver"), Vector3.zero, Quaternion.identity);
		gameOver.transform.parent = GameObject.Find("Panel").transform;
		UIGameOver window = gameOver.GetComponent<UIGameOver>();
		window.InitializeGameOverWindow(5, new ScoreEntry("AAA", 3500, 126, 5, 54, 3.149f, 16, 8.78f, 0, string.Empty));
		Assert.True(WaitFor(() => Shown("HighscoreEnterName")));
		// 3.149 shows as 3.14, not 3.15, because the value is cut at two digits rather than
		// rounded; 8.78 stays as it is.
		Assert.Equal("8.78s", Text(window.labelLongestComboTime));
		Assert.Equal("3.14px", Text(window.labelDistanceTravelled));
	}

	[Fact]
	public void OwnRankPicksTheRibbonAndAFullBoardsLowestGivesWayThroughNameEntry() {
		Fresh.World();
		Host.Start();
		UIScoreEntries board = GlobalScripts.Instance.scoreEntries;
		// Nine high entries and one low entry make ten local entries.
		for (int i = 0; i < 9; i++) {
			board.SaveEntry(new ScoreEntry("Top", 100000, 1, 2, 3, 4.5f, 6, 7.5f, 0, "phone"));
		}
		board.SaveEntry(new ScoreEntry("Low", 1, 1, 2, 3, 4.5f, 6, 7.5f, 0, "phone"));
		// The low entry's slot id is read back because SaveEntry chooses the slot it lands in.
		int lowSlot = board.GetScoreEntryList().Find(e => e.name == "Low").id;

		// Score 0 is below the whole board: no ribbon, no name entry, straight on to the buttons.
		GameLogic game = Fresh.NewGame();
		UIGameOver window = Die(game);
		Assert.True(WaitFor(PlayAgainOn));
		Assert.False(Shown("HighscoreEnterName"));
		Assert.False(window.ribbonOwnHighscore.activeSelf);

		// A score above the lowest takes rank 10 and its slot.
		Assert.True(Host.Click("Button_PlayAgain"));
		game = Again();
		EatUpTo(game, 1);
		window = Die(game);
		EnterName("Eve");
		Assert.Equal("#10", Text(window.labelRibbonOwnRank));
		// The new name and score overwrite the low entry's slot instead of taking another one.
		Assert.Equal("EVE", PlayerPrefs.GetString("name" + lowSlot));
		Assert.Equal(game.GetScore(), PlayerPrefs.GetInt("score" + lowSlot));
	}

	[Fact]
	public void AllFourCornersUnlockCharacter3ButFewerThanTenMelonsTakeItBack() {
		GameLogic game = Play();
		// Three corners leave the challenge open and unlock nothing yet.
		Corners(game, 3);
		Assert.True(Shown("Challenge_Player3(Clone)"));
		Assert.Empty(game.GetUnlockedCharacterList());
		Corners(game);
		Assert.False(Shown("Challenge_Player3(Clone)"));
		// The fourth corner unlocks 3 during the game and removes the challenge marker.
		Assert.Equal(new[] { 3 }, game.GetUnlockedCharacterList().ToArray());
		EatUpTo(game, 9);
		Die(game);
		// At game end, nine melons miss the ten-melon condition, so 3 is dropped, while five
		// melons still unlock 5.
		Assert.Equal(new[] { 5 }, game.GetUnlockedCharacterList().ToArray());
		EnterName("Ann");
		Assert.Equal("Sonya", PopupName());
		ClosePopup();
		Assert.True(PlayAgainOn());
		// Character 3 was never written to PlayerPrefs.
		Assert.False(Saved("unlockedcharacter3"));

		// Not unlocked: the next game has the challenge again.
		Assert.True(Host.Click("Button_PlayAgain"));
		Again();
		Assert.True(Shown("Challenge_Player3(Clone)"));
	}

	[Fact]
	public void AnUnlockAlreadySavedIsSkippedAndTheNextOneStillShows() {
		GameLogic game = Play();
		Corners(game);
		EatUpTo(game, 10);
		// Saving 3 before the game ends leaves 3 in the game's list, but no popup shows for it;
		// the first popup is for 5.
		PlayerPrefs.SetInt("unlockedcharacter3", 1);
		Die(game);
		Assert.Equal(new[] { 3, 5 }, game.GetUnlockedCharacterList().ToArray());
		EnterName("Ann");
		Assert.Equal("Sonya", PopupName());
		ClosePopup();
		Assert.True(PlayAgainOn());
		Assert.False(Shown("CharacterUnlocked(Clone)"));
	}

	class Near : IEqualityComparer<float> {
		public bool Equals(float _a, float _b) {
			// Floats within 0.002 count as equal.
			return Math.Abs(_a - _b) < 0.002f;
		}

		public int GetHashCode(float _f) {
			// The same hash for every value, so floats that are equal within the tolerance are
			// never told apart by their hash.
			return 0;
		}
	}
}
