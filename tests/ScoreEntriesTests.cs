/*
 * Tests check that UIScoreEntries stores entries in ten rank-ordered PlayerPrefs slots, reloads
 * them sorted, admits only qualifying scores to a full list, and parses pipe-separated server
 * text. Each test calls Fresh.World before making instances.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ScoreEntriesTests {

	/// <summary>
	/// Only name and score vary; the fixed fields let tests check round-trips, such as
	/// longestComboTime 7.5.
	/// </summary>
	static ScoreEntry Entry(string _name, int _score) {
		return new ScoreEntry(_name, _score, 1, 2, 3, 4.5f, 6, 7.5f, 2, "phone");
	}

	[Fact]
	public void SavedEntriesComeBackSortedFromTheTenSlots() {
		Fresh.World();
		UIScoreEntries entries = Fresh.Make<UIScoreEntries>();
		Assert.True(entries.SaveEntry(Entry("Ann", 50)));
		Assert.True(entries.SaveEntry(Entry("Bob", 120)));
		Assert.True(entries.SaveEntry(Entry("Cid", 80)));
		// Keys are indexed by rank: after saving 50, 120 and 80, slot 0 holds 120 and slot 2 holds
		// Ann's 50.
		Assert.Equal(120, PlayerPrefs.GetInt("score0"));
		Assert.Equal("Ann", PlayerPrefs.GetString("name2"));

		// A second instance reads only the stored keys, so this order comes from storage.
		UIScoreEntries reloaded = Fresh.Make<UIScoreEntries>();
		reloaded.LoadEntryList();
		List<ScoreEntry> list = reloaded.GetScoreEntryList();
		Assert.Equal(new[] { "Bob", "Cid", "Ann" }, list.ConvertAll(e => e.name));
		Assert.Equal(new[] { 0, 1, 2 }, list.ConvertAll(e => e.id));
		Assert.Equal(7.5f, list[0].longestComboTime);
	}

	[Fact]
	public void AFullListTakesOnlyScoresThatMeetItsLowestAndReplacesThatOne() {
		Fresh.World();
		UIScoreEntries entries = Fresh.Make<UIScoreEntries>();
		for (int i = 1; i <= 10; i++) {
			entries.SaveEntry(Entry("P" + i, i * 10));
		}
		// Ranks are 1-based; 10 ties the lowest score and ranks tenth, while 9 gets -1.
		Assert.Equal(1, entries.GetScoreRank(100));
		Assert.Equal(10, entries.GetScoreRank(10));
		Assert.Equal(-1, entries.GetScoreRank(9));
		Assert.False(entries.IsHighscore(9));
		Assert.False(entries.SaveEntry(Entry("Low", 9)));

		// 55 follows 100 down to 60, landing at index 5; P1's 10 drops and P2's 20 moves to slot
		// 9.
		Assert.True(entries.SaveEntry(Entry("New", 55)));
		List<ScoreEntry> list = entries.GetScoreEntryList();
		Assert.Equal(10, list.Count);
		Assert.DoesNotContain(list, e => e.name == "P1");
		Assert.Equal("New", list[5].name);
		Assert.Equal("New", PlayerPrefs.GetString("name5"));
		Assert.Equal("P2", PlayerPrefs.GetString("name9"));
	}

	[Fact]
	public void ServerListTextIsReadRecordByRecordInAddscoreOrder() {
		Fresh.World();
		UIScoreEntries entries = Fresh.Make<UIScoreEntries>();
		// Each record holds ten fields, in the order asserted below, and ends with a separator.
		entries.LoadHttpHighscores(false, "p1|Ann|120|3|4|5.5|6|7|8.25|2|p2|Bob|90|1|1|1|1|1|1|0|");
		List<ScoreEntry> list = entries.GetGlobalScoreEntryList();
		Assert.Equal(2, list.Count);
		ScoreEntry ann = list[0];
		Assert.Equal(new object[] { "p1", "Ann", 120, 3, 4, 5.5f, 6, 7, 8.25f, 2 },
			new object[] { ann.phoneid, ann.name, ann.score, ann.pickupsCollected, ann.enemies, ann.distanceTravelled, ann.powerupsCollected, ann.longestCombo, ann.longestComboTime, ann.character });
		Assert.Equal("Bob", list[1].name);
		Assert.Empty(entries.GetDailyScoreEntryList());

		// The text "null" adds no daily entries, yet the connection flag is still true.
		entries.LoadHttpHighscores(true, "null");
		Assert.Empty(entries.GetDailyScoreEntryList());
		Assert.True(entries.GetHasInternetConnection());
	}
}
