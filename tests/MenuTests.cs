/*
 * Plays the main menu and its screens through host commands and frame stepping, checking what the
 * screen listing, PlayerPrefs and GlobalScripts show after each step. The helpers keep the common
 * paths short. Menu gives a started world past the intro, and NewGame goes from Button_Play
 * through character select into the game level. Entry picks the listed character rather than its
 * clone, and Travel measures how far CharacterSprite moves, to tell a shake from rest. Each test
 * starts from Fresh.World, so saved prefs never carry from one test to another; values a test
 * needs are set before Host.Start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 1-7 (menu, sound, easter egg, local board, character select, transitions, how to play),
// played through the example host, then the rules they rest on.
public class MenuTests {

	static GameObject Find(string _name) {
		return GameObject.Find(_name);
	}

	static bool On(string _button) {
		// Expects the button to exist in the scene.
		return Find(_button).GetComponent<UIButton>().isEnabled;
	}

	// The fresh world, started, intro over.
	static void Menu() {
		Fresh.World();
		Host.Start();
		// Five seconds is past the intro, which has ended by 4.5 s in the first test.
		Host.Command("wait 5");
	}

	// The listed entry of character _id (not the clone that flies out).
	static UIPlayerEntry Entry(int _id) {
		return UnityEngine.Object.FindObjectsOfType<UIPlayerEntry>().First(e => e.id == _id && !e.name.EndsWith("(Clone)"));
	}

	// From the menu: Button_Play, pick character _id, wait until the game level shows How to Play.
	static void NewGame(int _id) {
		Host.Command("click Button_Play");
		// 0.3 s lets the select screen build its entries; 2.5 s covers the fade into level 1, up
		// to How to Play.
		Host.Command("wait 0.3");
		Host.Command("click " + Entry(_id).name);
		Host.Command("wait 2.5");
	}

	// The way CharacterSprite moves over _seconds.
	static float Travel(float _seconds) {
		Transform t = Find("CharacterSprite").transform;
		float way = 0f;
		// The frame count is the seconds rounded to whole frames. Summing the distance of every
		// frame counts each back-and-forth move of a shake, where the net displacement could be
		// near zero.
		for (int i = 0; i < Math.Round(_seconds / Engine.FrameTime); i++) {
			Vector3 last = t.position;
			Engine.Step();
			way += Vector3.Distance(last, t.position);
		}
		return way;
	}

	static int Count<T>() where T : Component {
		return UnityEngine.Object.FindObjectsOfType<T>().Length;
	}

	[Fact]
	public void StartPlaysTheIntroThenEnablesTheMenu() {
		Fresh.World();
		Host.Start();
		Host.Command("wait 0.5");
		SoundManager sound = GlobalScripts.Instance.soundManager;
		Assert.NotNull(Find("IntroLogo"));
		Assert.Contains("introLogo", Host.Screen());
		// During the intro the sound manager reports muted and the menu buttons are off.
		Assert.True(sound.GetIsMuted());
		Assert.False(On("Button_Play"));
		Assert.False(On("Button_EasterEgg"));
		Assert.Equal(52, PlayerPrefs.GetInt("gameVersion"));
		Assert.Matches(@"^\d+-\d+_\d+-\d+-\d{4}$", PlayerPrefs.GetString("installDate"));

		Host.Command("wait 4");
		Assert.Null(Find("IntroLogo"));
		Assert.Null(Find("IntroFade"));
		Assert.Equal(0.4f, Find("MenuIntroTune").GetComponent<AudioSource>().volume);
		Assert.False(sound.GetIsMuted());
		// Host.Screen lists each button with its sprite name in brackets and its on state.
		Assert.Contains("Button_Play[m1ButtonPlay] on, Button_Highscore[m1ButtonHighscore] on, Button_MoreGames[m1ButtonMoreGames] on, Button_Exit[m1ButtonExit] on, Button_Sound[m1ButtonSoundOn] on, Button_EasterEgg on", Host.Screen());

		// A second start keeps the first run's install date.
		PlayerPrefs.SetString("installDate", "first");
		// Starting again without Fresh.World keeps the same PlayerPrefs file.
		Host.Start();
		Host.Command("wait 1");
		Assert.Equal("first", PlayerPrefs.GetString("installDate"));
	}

	[Fact]
	public void SoundButtonTurnsTheMusicOff() {
		Menu();
		Host.Command("click Button_Sound");
		string screen = Host.Screen();
		Assert.Contains(", no music", screen);
		Assert.Contains("UIFadeText: No Music", screen);
		Assert.Contains("Button_Sound[m1ButtonMusicOff] on", screen);
		SoundManager sound = GlobalScripts.Instance.soundManager;
		Assert.True(sound.GetIsMusicMuted());
		// With only the music off, sound effects still give a clip.
		Assert.NotNull(sound.GetAudioClip(SoundManager.SoundEffect.pMellon));
	}

	[Fact]
	public void EasterEggShakesTheCharacterForHalfASecond() {
		Menu();
		// Movement at rest is measured first, as a baseline that must stay below 2.
		float calm = Travel(0.1f);
		Host.Command("click Button_EasterEgg");
		Assert.Equal(1, Count<AutoDestruct>());
		// More than 5 units in 0.1 s during the shake, and below 2 once the half second is over.
		Assert.True(Travel(0.1f) > 5f);
		Host.Command("wait 0.5");
		Assert.True(Travel(0.1f) < 2f);
		Assert.True(calm < 2f);
	}

	[Fact]
	public void HighscoreBoardShowsTheLocalTopTenOrNoHighscore() {
		Menu();
		Host.Command("click Button_Highscore");
		Host.Command("wait 1");
		Assert.Contains("No highscores yet!", Host.Screen());
		Assert.Null(Find("Button_Play"));
		// Clicking the background closes the board, and the menu buttons come back on.
		Host.Command("click TiledSprite (Background+SBButton)");
		Assert.Equal(0, Count<UIScoreboard>());
		Assert.True(On("Button_Play") && On("Button_Highscore") && On("Button_MoreGames"));

		// Entries saved in PlayerPrefs, read at the next start, best first.
		UIScoreEntries entries = GlobalScripts.Instance.GetScoreEntries();
		entries.SaveEntry(new ScoreEntry("Ann", 50, 1, 2, 3, 4.5f, 6, 7.5f, 2, "phone"));
		entries.SaveEntry(new ScoreEntry("Bob", 120, 1, 2, 3, 4.5f, 6, 7.5f, 4, "phone"));
		Host.Start();
		Host.Command("wait 5");
		Host.Command("click Button_Highscore");
		Host.Command("wait 1");
		string screen = Host.Screen();
		Assert.DoesNotContain("No highscores yet!", screen);
		Assert.Contains("ScoreEntry0/Label (Rank): #1", screen);
		Assert.Contains("ScoreEntry0/Label (Name): Bob", screen);
		Assert.Contains("ScoreEntry0/Label (Score): SCORE: 120", screen);
		Assert.Contains("ScoreEntry1/Label (Name): Ann", screen);
		// player4 comes from the 4 passed as the higher entry's character.
		Assert.Equal("player4", Find("ScoreEntry0/Sprite (Character)").GetComponent<UISprite>().spriteName);
	}

	[Fact]
	public void CharacterSelectListsTheCharactersAndStartsAGame() {
		Fresh.World();
		PlayerPrefs.SetInt("unlockedcharacter5", 1);
		// Played twice before, so picking it below raises the count to 3.
		PlayerPrefs.SetInt("charplayed5", 2);
		Host.Start();
		Host.Command("wait 5");
		Host.Command("click Button_Play");
		Host.Command("wait 0.5");
		string screen = Host.Screen();
		// The digit prefixes on entry names put the entries in listing order.
		Assert.Contains("000PlayerCharacter0/Label (Name): Player 0", screen);
		Assert.Contains("001PlayerCharacter1/Label (Name): Player 5", screen);
		Assert.Contains("102PlayerCharacter2/Label (Description): In a single game, collect 5 Power Ups.", screen);
		Assert.Contains("207PlayerCharacter4/Label (Description): What could it be?", screen);
		Assert.Contains("208PlayerCharacter6/Label (Description): Get a daily Highscore.", screen);
		Assert.Contains("303PlayerCharacter3/Label (Name): LOCKED", screen);
		// With 5 unlocked, the next target is 1.
		Assert.Equal(1, GlobalScripts.Instance.GetNextProgressionCharacterID());

		// The close sprite closes it and brings the menu back.
		Host.Command("click TiledSprite (Background+PSButton)");
		Assert.Null(Find("PlayerSelect"));
		Assert.True(On("Button_Play") && On("Button_Sound"));

		Host.Command("click Button_Play");
		Host.Command("wait 0.3");
		Host.Command("click " + Entry(5).name);
		Assert.Equal(3, PlayerPrefs.GetInt("charplayed5"));
		Assert.Equal(5, GlobalScripts.Instance.characterID);
		Assert.NotNull(Find("TransitionFade"));
		Assert.False(On("Button_Sound"));
		Host.Command("wait 2.5");
		// After the fade, level 1 is loaded and the player is built as character 5.
		Assert.Equal(1, Application.loadedLevel);
		Assert.Equal(5, UnityEngine.Object.FindObjectOfType<Player>().GetCharacterID());
	}

	[Fact]
	public void TransitionsRepeatBetweenGameAndMenu() {
		Menu();
		// Three rounds check that going back and forth leaves no menu or game objects behind.
		for (int round = 0; round < 3; round++) {
			NewGame(0);
			Assert.Equal(1, Application.loadedLevel);
			Assert.Null(Find("PlayerSelect"));
			Host.Command("wait 2.1");
			Assert.Null(Find("TransitionFade"));
			Host.Command("click Button_RemoveScreen");
			Host.Command("wait 5");
			Host.Command("click Button_GameMenu");
			Host.Command("wait 0.5");
			if (round == 0) {
				// Restart goes through the same fade into a new game level.
				GameObject oldLevel = Find("GameScripts");
				Host.Command("click Button_Restart");
				Host.Command("wait 2.1");
				// Relies on Unity's ==, which compares a destroyed object equal to null once the
				// old level is gone.
				Assert.True(oldLevel == null);
				Assert.Contains("Button_RemoveScreen on", Host.Screen());
				Host.Command("wait 2.1");
				Host.Command("click Button_RemoveScreen");
				Host.Command("wait 5");
				Host.Command("click Button_GameMenu");
				Host.Command("wait 0.5");
			}
			Host.Command("click Button_MainMenu");
			Assert.NotNull(Find("TransitionFade"));
			Host.Command("wait 2.1");
			// Back at level 0, no game UI or character entries remain.
			Assert.Equal(0, Application.loadedLevel);
			Assert.Equal(GlobalScripts.GameState.MAINMENU, GlobalScripts.Instance.GetGameState());
			Assert.Null(Find("Score Label"));
			Assert.Null(Find("LifeBar"));
			Assert.Null(Find("GameMenu"));
			Assert.Equal(0, Count<UIPlayerEntry>());
			Host.Command("wait 2.1");
			Assert.Null(Find("TransitionFade"));
			Assert.Contains("Button_Play[m1ButtonPlay] on", Host.Screen());
		}
	}

	[Fact]
	public void HowToPlayThenCountdownThenPlay() {
		Menu();
		NewGame(0);
		GlobalScripts gs = GlobalScripts.Instance;
		Assert.Contains("HowToPlay(Clone)/Label (Base): How to Play", Host.Screen());
		Assert.Null(Find("InGame"));
		// The game stays paused under How to Play.
		Assert.True(gs.isPaused);

		Host.Command("click Button_RemoveScreen");
		List<string> shown = new List<string>();
		string unpausedAfter = null;
		// For 300 frames this records each new countdown text in order, and which text was showing
		// when the pause ended.
		for (int frame = 0; frame < 300; frame++) {
			Engine.Step();
			foreach (Countdown countdown in UnityEngine.Object.FindObjectsOfType<Countdown>()) {
				string text = countdown.GetComponent<UILabel>().text;
				if (shown.Count == 0 || shown[shown.Count - 1] != text) {
					shown.Add(text);
				}
			}
			if (!gs.isPaused && unpausedAfter == null) {
				unpausedAfter = shown.Count > 0 ? shown[shown.Count - 1] : "";
			}
		}
		Assert.Equal(new[] { "...", "..", "." }, shown);
		// The pause ends while "." shows, after the three countdown steps.
		Assert.Equal(".", unpausedAfter);
		Assert.Null(Find("HowToPlay(Clone)"));
		// By then the player has grown to a scale of 1.3.
		Assert.Equal(1.3f, UnityEngine.Object.FindObjectOfType<Player>().transform.localScale.x, 2);
		string screen = Host.Screen();
		Assert.Contains("running", screen);
		Assert.Contains("Score Label/Label (Score): 0", screen);
		Assert.Contains("gHeartFull x5", screen);
		Assert.Contains("Button_GameMenu[m1ButtonMenu] on", screen);
	}

	[Fact]
	public void SoundToggleCyclesThreeModesOnTheMenuAndPauseButtons() {
		Menu();
		SoundManager sound = GlobalScripts.Instance.soundManager;
		Vector3 button = Find("Button_Sound").transform.localPosition;
		string[] sprites = { "m1ButtonMusicOff", "m1ButtonSoundOff", "m1ButtonSoundOn" };
		string[] texts = { "No Music", "No Sound", "All Sound" };
		// Starting from all sound on, three presses go to music off, then all sound off, then all
		// on again; a sound effect's clip is null only while all sound is muted.
		bool[] muted = { false, true, false };
		bool[] musicMuted = { true, true, false };
		for (int i = 0; i < 3; i++) {
			sound.Button_MuteSound();
			UIFadeText fade = UnityEngine.Object.FindObjectsOfType<UIFadeText>().Last();
			Assert.Equal(sprites[i], Find("Button_Sound").GetComponent<UISprite>().spriteName);
			Assert.Equal(texts[i], fade.label.text);
			// Each fade text starts 10 left of the menu button and 110 above it.
			Assert.Equal(button.x - 10f, fade.transform.localPosition.x, 2);
			Assert.Equal(button.y + 110f, fade.transform.localPosition.y, 2);
			Assert.Equal(muted[i], sound.GetIsMuted());
			Assert.Equal(musicMuted[i], sound.GetIsMusicMuted());
			Assert.Equal(muted[i], sound.GetAudioClip(SoundManager.SoundEffect.countDown) == null);
		}
		// Each text rises 50 and is gone after its fade.
		Host.Command("wait 1.45");
		// After 1.45 s the latest text has risen to 160 above, 50 more than its start; 0.2 s later
		// every fade text is gone.
		Assert.Equal(button.y + 160f, UnityEngine.Object.FindObjectsOfType<UIFadeText>().Last().transform.localPosition.y, 0);
		Host.Command("wait 0.2");
		Assert.Equal(0, Count<UIFadeText>());

		// In the game the pause menu's button shows the mode, and its text goes below it.
		sound.Button_MuteSound();
		NewGame(0);
		Host.Command("wait 2.1");
		Host.Command("click Button_RemoveScreen");
		Host.Command("wait 5");
		Host.Command("click Button_GameMenu");
		Host.Command("wait 0.5");
		Assert.Contains("Button_IGSound[m1ButtonMusicOff] on", Host.Screen());
		Host.Click("Button_IGSound");
		Assert.Equal("m1ButtonSoundOff", Find("Button_IGSound").GetComponent<UISprite>().spriteName);
		UIFadeText below = UnityEngine.Object.FindObjectOfType<UIFadeText>();
		Assert.Equal("No Sound", below.label.text);
		// In the pause menu the text goes 70 below the button instead.
		Assert.Equal(Find("Button_IGSound").transform.localPosition.y - 70f, below.transform.localPosition.y, 0);
		Assert.True(sound.GetIsMuted());

		// Back in the menu its button shows the mode set in the game.
		Host.Command("click Button_MainMenu");
		Host.Command("wait 2.1");
		// The mode set in the game carries over to the menu.
		Assert.Contains("Button_Sound[m1ButtonSoundOff] on", Host.Screen());
	}

	[Fact]
	public void EasterEggIgnoresPressesWithinFourTenthsAndRestartsTheShake() {
		Menu();
		UIPlaySound click = Find("Button_EasterEgg").GetComponent<UIPlaySound>();
		Host.Command("click Button_EasterEgg");
		Assert.True(Travel(0.1f) > 5f);
		// A press 0.36 s later is ignored, without its click sound.
		Host.Command("wait 0.24");
		Host.Command("click Button_EasterEgg");
		// While a press is ignored, the button's click sound component is off.
		Assert.False(click.enabled);
		Assert.Equal(1, Count<AutoDestruct>());
		// It did not extend the shake: that ends 0.5 s after the first press.
		Host.Command("wait 0.22");
		Assert.True(Travel(0.1f) < 2f);

		// This press comes over 0.4 s after the last accepted one, so it is taken: the sound is on
		// and a second AutoDestruct exists.
		Host.Command("click Button_EasterEgg");
		Assert.True(click.enabled);
		Assert.Equal(2, Count<AutoDestruct>());
		// An accepted press 0.44 s later starts the half second again.
		Host.Command("wait 0.42");
		Host.Command("click Button_EasterEgg");
		Host.Command("wait 0.1");
		Assert.True(Travel(0.1f) > 5f);
		Host.Command("wait 0.4");
		Assert.True(Travel(0.1f) < 2f);
	}

	[Fact]
	public void CharacterListFollowsTheProgressionOrderOfGlobalScripts() {
		Menu();
		GlobalScripts gs = GlobalScripts.Instance;
		List<int> order = new List<int>(gs.GetProgressionList());
		Assert.Equal(new[] { 5, 1, 2, 4, 7, 8 }, order);
		string[] challenges = {
			"In a single game, collect 5 Melons.", "In a single game, collect 5 Power Ups.",
			"In a single game, get a Combo of 15.", "In a single game, pop 25 Grumpies.",
			"In a single game, collect a Grape.", "In a single game, collect one of each Power Up."
		};
		// step runs one past the list. At step n the first n characters have been unlocked through
		// PlayerPrefs at the end of earlier passes. The final pass has no next challenge, so the
		// next id is -1.
		for (int step = 0; step <= order.Count; step++) {
			Host.Command("click Button_Play");
			Host.Command("wait 0.3");
			UIPlayerEntry[] entries = UnityEngine.Object.FindObjectsOfType<UIPlayerEntry>();
			// The table lists by name: unlocked ones first, then the next challenge, the always-shown
			// ones, the hidden ones.
			List<int> bands = entries.OrderBy(e => e.name, StringComparer.Ordinal).Select(e => e.sortingID / 100).ToList();
			// Ordinal sorting lets the name's prefix digits decide, and the bands must not go down
			// in that order.
			Assert.Equal(bands.OrderBy(b => b), bands);
			foreach (UIPlayerEntry e in entries) {
				int band = e.sortingID / 100;
				// Character 0 is unlocked from the start.
				bool unlocked = e.id == 0 || (order.Contains(e.id) && order.IndexOf(e.id) < step);
				Assert.Equal(unlocked, e.unlocked);
				Assert.Equal(unlocked, e.button.isEnabled);
				Assert.Equal(unlocked, e.boxCollider.enabled);
				if (unlocked) {
					Assert.Equal(0, band);
					Assert.Equal("Player " + e.id, e.labelName.text);
				} else if (e.id == 3 || e.id == 6) {
					Assert.Equal(2, band);
					Assert.Equal("[941C94]CHALLENGE[-]", e.labelName.text);
				} else if (step < order.Count && e.id == order[step]) {
					Assert.Equal(1, band);
					Assert.Equal("[FFFF00]" + challenges[step] + "[-]", e.labelDescription.text);
				} else {
					Assert.Equal(3, band);
					Assert.Equal("[941C58]LOCKED[-]", e.labelName.text);
					// A locked entry refuses the click.
					Assert.False(Host.Click(e.name));
				}
			}
			Assert.Equal(step < order.Count ? order[step] : -1, gs.GetNextProgressionCharacterID());
			// The remaining progression list is the order with the unlocked ones dropped from the
			// front.
			Assert.Equal(order.Skip(step), gs.GetProgressionList());
			Host.Command("click TiledSprite (Background+PSButton)");
			if (step < order.Count) {
				// Writing the unlock key directly is enough for the next pass's select screen to
				// list that character as unlocked.
				PlayerPrefs.SetInt("unlockedcharacter" + order[step], 1);
			}
		}
	}
}
