/*
 * Exchanges data with the score and statistics web servers and opens sharing pages. Score posts
 * and stats uploads append query parameters to fixed URLs and sign them with an MD5 digest of the
 * values plus a secret key. Score checks and leaderboard fetches run as coroutines that either
 * store parsed results in fields or pass the raw text to UIScoreEntries. CheckScore is
 * asynchronous: callers start it, then poll GetReturnCode, which stays -1 until a reply has been
 * parsed.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Text;
using System.Security.Cryptography;

public class WebLogic : MonoBehaviour {
	
	private UIScoreEntries scoreEntries;
	/// <summary>
	/// -1 means no result yet; RequestCheckScore sets it and CheckScore resets it.
	/// </summary>
	private int returnCode = -1;
	/// <summary>
	/// -1 means no result yet. CheckScore does not reset it, so a caller that needs a fresh rank
	/// calls ResetReturnCodeRank first.
	/// </summary>
	private int returnCodeRank = -1;

	private string postSecretKey = "YOUR_POST_SECRET_KEY";
	private string addScoreURL = "http://scores.example/tinyfruit/pc/addscore.php?";
	private string scoreDailyURL = "http://scores.example/tinyfruit/pc/display_daily.php?";
	private string scoreGlobalURL = "http://scores.example/tinyfruit/pc/display_global.php?";
	private string checkScoreURL = "http://scores.example/tinyfruit/pc/check_score.php?";

	private string postStatsSecretKey = "YOUR_STATS_SECRET_KEY";
	private string checkSubmitURL = "http://scores.example/tinyfruit/stats/CheckSubmit.php";
	private string postSubmitURL = "http://scores.example/tinyfruit/stats/SubmitStats.php?";
	
	void Start () {
		scoreEntries = GameObject.Find("GlobalScripts").GetComponent<UIScoreEntries>();
	}

	/// <summary>
	/// Must be run with StartCoroutine. The name is URL-escaped in the query but hashed unescaped
	/// by GetHash. Other values are appended with their default ToString. Since the base URL
	/// already ends in '?', the query begins with "?&amp;phoneid=".
	/// </summary>
	public IEnumerator PostScores(ScoreEntry _scoreEntry) {
		string hash = GetHash(_scoreEntry);
		string post_url = addScoreURL + 
			"&phoneid=" + SystemInfo.deviceUniqueIdentifier + 
			"&name=" + WWW.EscapeURL(_scoreEntry.name) + 
			"&score=" + _scoreEntry.score + 
			"&pickup=" + _scoreEntry.pickupsCollected +
			"&enemies=" + _scoreEntry.enemies +
			"&distance=" + _scoreEntry.distanceTravelled +
			"&powerups=" + _scoreEntry.powerupsCollected +
			"&combo=" + _scoreEntry.longestCombo +
			"&combotime=" + _scoreEntry.longestComboTime +
			"&character=" + _scoreEntry.character +
			"&hash=" + hash;

		// post the URL to the site
		WWW hs_post = new WWW(post_url);
		yield return hs_post; // Wait until the download is done
		if (hs_post.error != null) {
			print("There was an error posting the highscore: " + hs_post.error);
		} else {
			print("Posted Score!");
		}
	}

	// Asks the stats server whether to send ("1": yes), then sends the recorded statistics
	public IEnumerator SubmitStats() {
		WWW check_get = new WWW(checkSubmitURL);
		yield return check_get;
		// A transport error also cancels the upload.
		if (check_get.error != null || check_get.text != "1") {
			yield break;
		}
		string stats = "&phoneid=" + SystemInfo.deviceUniqueIdentifier +
			"&gamesplayed=" + PlayerPrefs.GetInt("gamesPlayed", 0) +
			"&gametime=" + PlayerPrefs.GetFloat("gameTime", 0f) +
			"&installdate=" + PlayerPrefs.GetString("installDate");
		// Each counter that was never saved is sent as 0.
		for (int i = 0; i < 9; i++) { // characters 0-8
			stats += "&charplayed" + i + "=" + PlayerPrefs.GetInt("charplayed" + i, 0);
		}

		// The hash covers the stats string exactly as sent, including its leading '&', followed by
		// the stats key.
		WWW stats_post = new WWW(postSubmitURL + stats + "&hash=" + Md5Sum(stats + postStatsSecretKey));
		yield return stats_post;
		if (stats_post.error != null) {
			print("There was an error posting the statistics: " + stats_post.error);
		} else {
			print("Posted Statistics!");
		}
	}

	private IEnumerator RequestCheckScore(ScoreEntry _scoreEntry) {

		// Only the score is sent here, with no hash or device id.
		WWW hs_get = new WWW(checkScoreURL + "score=" + _scoreEntry.score);
		yield return hs_get;
		// On error nothing is assigned, so returnCode keeps the -1 set by CheckScore.
		if (hs_get.error != null) {
		} else {
			// Process the string, we expect:
			// returnCode|returnCodeRank@... (anything after '@' is ignored)
			string sText = hs_get.text;
			bool hasReadReturnCode = false;
			string returnCodeString = string.Empty;
			string returnCodeRankString = string.Empty;

			// Characters before the first '|' form the code and later ones form the rank; any
			// further '|' is skipped. For example, "3|12@x" gives code 3 and rank 12, and "1|2|3"
			// gives rank 23.
			for (int i = 0; i < sText.Length; i++) {
				if (sText[i] != '|' && sText[i] != '@') {
					if (!hasReadReturnCode) {
						returnCodeString += char.ToString(sText[i]);
					}
					else {
						returnCodeRankString += char.ToString(sText[i]);
					}
				}
				else {
					if (sText[i] == '@') { // end now
						break;
					}
					else {
						hasReadReturnCode = true;
					}
				}
			}

			// Both parts must parse as integers, or int.Parse throws FormatException. If only the
			// rank part fails, returnCode has already been assigned.
			returnCode = int.Parse(returnCodeString);
			returnCodeRank = int.Parse(returnCodeRankString);
		}
	}

	private IEnumerator RequestDailyScores() {
		WWW hs_get = new WWW(scoreDailyURL);
		yield return hs_get;
		if (hs_get.error != null) {
			print("There was an error getting the daily highscore: " + hs_get.error);
		} else {
			string sText = hs_get.text;
			// true selects the daily list and false (below) the global one; the response text is
			// passed on without parsing.
			scoreEntries.LoadHttpHighscores(true, sText);
		}
	}
	
	private IEnumerator RequestGlobalScores() {
		WWW hs_get = new WWW(scoreGlobalURL);
		yield return hs_get;
		if (hs_get.error != null) {
			print("There was an error getting the global highscore: " + hs_get.error);
		} else {
			string sText = hs_get.text;
			scoreEntries.LoadHttpHighscores(false, sText);
		}
	}

	
	public void PostTwitter() {
		string txtToSend = string.Empty;
		// Reads the stored best score under key score0. -1 means none is saved, which selects the
		// generic message.
		int score = PlayerPrefs.GetInt("score" + 0, -1);

		if (score != -1) {
			txtToSend = "I've scored " + score + " in Tiny Fruit! Can you beat me? Get it for Android on Google Play!";
		}
		else {
			txtToSend = "I'm playing Tiny Fruit! Get it for Android on Google Play!";
		}
		
		string url = "http://twitter.com/intent/tweet?text=" + WWW.EscapeURL(txtToSend);
		
		// The tweet link is opened through a javascript: window.open call passed to
		// Application.OpenURL.
		Application.OpenURL("javascript:void(window.open('" + url + "'))");
	}

	public void DrarolixMoreGamesWebsite() {
		string url = "http://games.example/releases/";
		
		Application.OpenURL("javascript:void(window.open('" + url + "'))");
	}


	public void GetDailyScores() {
		StartCoroutine(RequestDailyScores());
	}
	
	public void GetGlobalScores() {
		StartCoroutine(RequestGlobalScores());
	}

	/// <summary>
	/// Only starts the request; the results arrive in later frames.
	/// </summary>
	public void CheckScore(ScoreEntry _scoreEntry) {
		ResetReturnCode();
		StartCoroutine(RequestCheckScore(_scoreEntry));
	}

	public int GetReturnCodeRank() {
		return returnCodeRank;
	}

	public void ResetReturnCodeRank() {
		returnCodeRank = -1;
	}

	public int GetReturnCode() {
		return returnCode;
	}

	public void ResetReturnCode() {
		returnCode = -1;
	}

	// Create a md5 sum of the score entry
	private string GetHash(ScoreEntry _scoreEntry) {
		// Fields are joined with no separators in this fixed order, followed by the device id and
		// the secret key. For example, name "Al" with score 120 starts "Al120". Changing the order
		// or the set of fields changes every hash.
		return Md5Sum(_scoreEntry.name + _scoreEntry.score + _scoreEntry.pickupsCollected + _scoreEntry.enemies + 
			_scoreEntry.distanceTravelled + _scoreEntry.powerupsCollected + _scoreEntry.longestCombo + 
			_scoreEntry.longestComboTime + _scoreEntry.character + SystemInfo.deviceUniqueIdentifier + postSecretKey);
	}

	// Create a md5 sum of string
	private string Md5Sum(string strToEncrypt) {
		System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);

		// hash bytes
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = 
			new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hashBytes = md5.ComputeHash(bytes);
		
		// Convert the hashed bytes to a string (base 16)
		string hashString = string.Empty;
		
		for (int i = 0; i < hashBytes.Length; i++) {
			// Each byte becomes lowercase hex padded to two digits; for example, 10 gives "a",
			// padded to "0a". MD5's 16 bytes yield 32 characters, so the final PadLeft adds
			// nothing.
			hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
		}

		return hashString.PadLeft(32, '0');
	}

	public void PostKongregate(ScoreEntry _scoreEntry) {
		KongregateAPI.Submit("score", _scoreEntry.score);
		KongregateAPI.Submit("pickup", _scoreEntry.pickupsCollected);
		KongregateAPI.Submit("enemies", _scoreEntry.enemies);
		// Float stats are scaled by 1000 and truncated to ints; for example, a distance of 12.3456
		// submits 12345.
		KongregateAPI.Submit("distance", (int)(_scoreEntry.distanceTravelled * 1000));
		KongregateAPI.Submit("powerups", _scoreEntry.powerupsCollected);
		KongregateAPI.Submit("combo", _scoreEntry.longestCombo);
		KongregateAPI.Submit("combotime", (int)(_scoreEntry.longestComboTime * 1000));
	}
}
