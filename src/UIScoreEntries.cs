/*
 * Keeps a local top-ten score table in PlayerPrefs, plus daily and global tables parsed from
 * server text, and survives scene loads so every screen reads the same lists. Start loads the
 * local table. SaveEntry admits a score only if IsHighscore agrees; SortList then renumbers ids by
 * rank, and StoreEntriesInPlayerPrefs rewrites the slots. LoadHttpHighscores rebuilds one server
 * list from a '|'-separated string. The getters return the live lists, not copies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UIScoreEntries : MonoBehaviour {

	/// <summary>
	/// Local table, at most 10 entries. After SortList it is in descending score order and each id
	/// equals its index.
	/// </summary>
	private List<ScoreEntry> scoreEntryList = new List<ScoreEntry>();

	private int emptyListID;

	/// <summary>
	/// Only daily loads update this flag.
	/// </summary>
	private bool hasInternetConnection;

	private List<ScoreEntry> dailyScoreEntryList = new List<ScoreEntry>();
	private List<ScoreEntry> globalScoreEntryList = new List<ScoreEntry>();

	// Use this for initialization
	void Start () {
	
		LoadEntryList();
	}

	/// <summary>
	/// Each record has ten fields, each ended by '|': player id, name, score, rank, date, pickups,
	/// enemies, distance, longest combo, combo time. Characters after the last complete record are
	/// dropped.
	/// </summary>
	public void LoadHttpHighscores(bool isDaily, string _text)
	{
		if(isDaily == true)
		{
			// The flag is true only when the daily text is exactly "null". That text has no
			// separator, so it adds no entries.
			if(_text == "null")
			{
				hasInternetConnection = true;
			}
			else
			{
				hasInternetConnection = false;
			}
		}

		// The target list is cleared before parsing, so a parse that throws leaves it empty or
		// partial.
		if(isDaily == true)
		{
			dailyScoreEntryList.Clear(); //Reset list
		}
		else
		{
			globalScoreEntryList.Clear(); //Reset list
		}

		int passedChars = 0; //Every | means 1 passed char group
		string name = string.Empty;
		string score = string.Empty;
		string rank = string.Empty;
		string dateString = string.Empty;
		string pickupsString = string.Empty;
		string enemiesString = string.Empty;
		string distanceString = string.Empty;
		string longestComboString = string.Empty;
		string longestComboTimeString = string.Empty;
		string playerID = string.Empty;

		// Example: "a|Bo|500|1|0|2|3|40|1.5|6|" fills the ten strings in order. The tenth '|'
		// raises passedChars to 10 and builds one entry.
		for(int i = 0; i < _text.Length; i++)
		{
			if(_text[i] != '|') //If is not seperator
			{
				switch(passedChars)
				{

					case 0:
						playerID += _text[i];
						break;

					case 1:
						name += _text[i];
						break;

					case 2:
						score += _text[i];
						break;

					case 3:
						rank += _text[i];
						break;

					case 4:
						dateString += _text[i];
						break;

					case 5:
						pickupsString += _text[i];
						break;

					case 6:
						enemiesString += _text[i];
						break;

					case 7:
						distanceString += _text[i];
						break;

					case 8:
						longestComboString += _text[i];
						break;

					case 9:
						longestComboTimeString += _text[i];
						break;
				}
			}
			else //If is seperator
			{
				passedChars += 1; //Next char group

				// int.Parse and float.Parse throw on a malformed or empty field, which ends the
				// whole call. float.Parse follows the current culture's decimal separator.
				if(passedChars > 9) //Final char group -> part
				{
					//Sort sting to object

					ScoreEntry _scoreEntry = new ScoreEntry(name, int.Parse(score), int.Parse(rank), int.Parse(enemiesString), int.Parse(dateString), float.Parse(pickupsString), int.Parse(distanceString), float.Parse(longestComboString), int.Parse(longestComboTimeString), playerID);

					if(isDaily == true)
					{
						dailyScoreEntryList.Add(_scoreEntry);
					}
					else
					{
						globalScoreEntryList.Add(_scoreEntry);
					}

					//Reset part
					name = string.Empty;
					score = string.Empty;
					rank = string.Empty;
					dateString = string.Empty;
					pickupsString = string.Empty;
					enemiesString = string.Empty;
					distanceString = string.Empty;
					longestComboString = string.Empty;
					longestComboTimeString = string.Empty;
					playerID = string.Empty;

					passedChars = 0;
				}
			}
		}
	}

	/// <summary>
	/// Returns false and changes nothing when the score doesn't qualify. Whatever id is set here,
	/// SortList renumbers every entry by rank before storing.
	/// </summary>
	public bool SaveEntry(ScoreEntry _scoreEntry)
	{
		bool _isHighscore = IsHighscore (_scoreEntry.score);

		if(_isHighscore == true)
		{
			int _changedID;

			// On a full table, the lowest entry (the last of equal lowest scores) is swapped out
			// for the new one.
			if(scoreEntryList.Count >= 10)
			{
				ScoreEntry _lowestScoreEntry = GetLowestScoreEntry();

				_changedID = _lowestScoreEntry.id;
				_scoreEntry.id = _changedID;
				
				scoreEntryList.Remove(_lowestScoreEntry);
				scoreEntryList.Add(_scoreEntry);

			}
			else if(scoreEntryList.Count == 0)
			{
				_scoreEntry.id = emptyListID;
				scoreEntryList.Add(_scoreEntry);

				emptyListID++;
			}
			else
			{
				// Takes the highest slot index 0..9 that has no stored id.
				_changedID = GetAvailablePlayerPrefsID();
				
				_scoreEntry.id = _changedID;
				scoreEntryList.Add(_scoreEntry);
			}

			SortList ();
			StoreEntriesInPlayerPrefs ();

			return true;
		}
		else
		{
			return false;
		}
	}

	/// <summary>
	/// Clears all ten slots, so slots beyond the current entry count don't keep old data.
	/// </summary>
	private void DeleteAllHighscorePlayerPrefs()
	{
		for(int i = 0; i < 10; i++)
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
	}

	private void StoreEntriesInPlayerPrefs()
	{
		DeleteAllHighscorePlayerPrefs ();

		foreach (ScoreEntry scoreEntry in scoreEntryList)
		{
			scoreEntry.StoreEntryInPlayerPrefs ();
		}
	}

	private ScoreEntry GetLowestScoreEntry()
	{
		ScoreEntry _checkedLowestEntry = null;

		foreach (ScoreEntry scoreEntry in scoreEntryList)
		{
			//Workaround for null comparison
			if(_checkedLowestEntry == null)
			{
				_checkedLowestEntry = scoreEntry;
			}

			// The >= lets a later entry with an equal score replace the current pick.
			if(_checkedLowestEntry.score >= scoreEntry.score)
			{
				_checkedLowestEntry = scoreEntry;
			}
		}

		return _checkedLowestEntry;
	}

	/// <summary>
	/// Ties count: on a full table, a score equal to the lowest one qualifies.
	/// </summary>
	public bool IsHighscore(int _score)
	{
		if(scoreEntryList.Count < 10)
		{
			return true; //Not filled list yet
		}
		else
		{
			foreach (ScoreEntry scoreEntry in scoreEntryList)
			{
				if(_score >= scoreEntry.score) //Is greater than a score already on the list
				{
					return true;
				}
			}
			
			return false;
		}
	}

	/// <summary>
	/// Returns the 1-based position the score would take, with ties placed ahead of equal entries,
	/// or -1 when it wouldn't fit a full table.
	/// </summary>
	public int GetScoreRank(int _score)
	{
		int _numberOfLowScores = 0;

		foreach (ScoreEntry scoreEntry in scoreEntryList)
		{
			if(_score >= scoreEntry.score) //Is high
			{
				_numberOfLowScores++;
			}
		}

		if(_numberOfLowScores > 0) //There are lower or equal entries on the list
		{
			// Example: with scores 900, 500, 100 and _score 500, there are 2 lower-or-equal
			// entries, so 3 + 1 - 2 gives rank 2.
			return scoreEntryList.Count + 1 - _numberOfLowScores;
		}
		else if(scoreEntryList.Count < 10) //HS list is not full
		{
			return scoreEntryList.Count + 1;
		}
		else
		{
			return -1; //Not a highscore
		}
	}

	/// <summary>
	/// The loop doesn't stop at the first free slot, so the highest free index wins. Returns -1
	/// when all ten slots are used.
	/// </summary>
	private int GetAvailablePlayerPrefsID()
	{
		int _id = -1;
		for(int i = 0; i < 10; i++)
		{
			int _keyID = PlayerPrefs.GetInt("id" + i, -1);
			if(_keyID == -1)
			{
				_id = i;
			}
		}
		return _id;
	}

	/// <summary>
	/// A slot counts as filled only if its id key exists, since missing keys read as -1. The phone
	/// id is not loaded here.
	/// </summary>
	public void LoadEntryList()
	{
		scoreEntryList.Clear();

		for(int i = 0; i < 10; i++)
		{
			ScoreEntry _scoreEntry = new ScoreEntry();
			//If there is an available id
			_scoreEntry.id = PlayerPrefs.GetInt("id" + i, -1);
			_scoreEntry.name = PlayerPrefs.GetString("name" + i);
			_scoreEntry.score = PlayerPrefs.GetInt("score" + i);
			_scoreEntry.pickupsCollected = PlayerPrefs.GetInt("pickupsCollected" + i);
			_scoreEntry.enemies = PlayerPrefs.GetInt("enemies" + i);
			_scoreEntry.powerupsCollected = PlayerPrefs.GetInt("powerupsCollected" + i);
			_scoreEntry.distanceTravelled = PlayerPrefs.GetFloat("distanceTravelled" + i);
			_scoreEntry.longestComboTime = PlayerPrefs.GetFloat("longestComboTime" + i);

			_scoreEntry.longestCombo = PlayerPrefs.GetInt("longestCombo" + i);
			_scoreEntry.character = PlayerPrefs.GetInt("character" + i);
			
			if(_scoreEntry.id != -1) //If there is an id
			{
				scoreEntryList.Add(_scoreEntry);
			}
		}

		SortList();

	}

	private void SortList()
	{

		List<ScoreEntry> _sortedList = scoreEntryList.OrderByDescending(x => x.score).ToList();
		// This replaces the list object, so a list fetched earlier from GetScoreEntryList no
		// longer reflects later changes.
		scoreEntryList = _sortedList;

		int i = 0;

		foreach (ScoreEntry scoreEntry in scoreEntryList)
		{
			// Ids become rank indexes, so the highest score gets 0.
			scoreEntry.id = i;
			i++;
		}
	}

	public List<ScoreEntry> GetScoreEntryList()
	{
		return scoreEntryList;
	}

	public List<ScoreEntry> GetDailyScoreEntryList()
	{
		return dailyScoreEntryList;
	}

	public List<ScoreEntry> GetGlobalScoreEntryList()
	{
		return globalScoreEntryList;
	}

	public void ScoreEntryListToString()
	{
		foreach (ScoreEntry scoreEntry in scoreEntryList)
		{
			print (scoreEntry.ToString());
		}
	}

	public bool GetHasInternetConnection()
	{
		return hasInternetConnection;
	}


	/// <summary>
	/// Keeps this object and its loaded lists alive across scene loads.
	/// </summary>
	void Awake()
	{
		DontDestroyOnLoad (this.gameObject);
	}
}
