/*
 * Holds one finished run's statistics and writes them to PlayerPrefs, one key per field with the
 * id appended, so several entries can be stored side by side.
 */
using UnityEngine;

public class ScoreEntry
{
		/// <summary>
		/// No constructor sets id, so it stays 0 until assigned, and StoreEntryInPlayerPrefs writes
		/// under whatever number it holds.
		/// </summary>
		public int id;
		public string name = string.Empty;
		public int score = 0;
		public int pickupsCollected = 0;
		public int enemies = 0;
		public float distanceTravelled = 0.0f;
		public int powerupsCollected = 0;
		public int longestCombo = 0;
		public float longestComboTime = 0.0f;
		public int character = 0;
		public string phoneid = string.Empty;

		/// <summary>
		/// Leaves name, character and phoneid at their initializer values.
		/// </summary>
		public ScoreEntry ()
		{
				score = 0;
				pickupsCollected = 0;
				enemies = 0;
				distanceTravelled = 0.0f;
				powerupsCollected = 0;
				longestCombo = 0;
				longestComboTime = 0.0f;
		}

		/// <summary>
		/// Argument order differs from field order: powerups come before enemies here.
		/// </summary>
		public ScoreEntry (string _name, int _score, int _pickupsCollected, int _powerupsCollected, int _enemies, float _distanceTravelled, int _longestCombo, float _longestComboTime, int _character, string _phoneid)
		{
				name = _name;
				score = _score;
				pickupsCollected = _pickupsCollected;
				powerupsCollected = _powerupsCollected;
				enemies = _enemies;
				distanceTravelled = _distanceTravelled;
				longestCombo = _longestCombo;
				longestComboTime = _longestComboTime;
				character = _character;
				phoneid = _phoneid;
		}

		/// <summary>
		/// Each key joins the field name and the id, e.g. id 3 stores the score under "score3", and
		/// storing a second entry with the same id overwrites the first.
		/// </summary>
		public void StoreEntryInPlayerPrefs ()
		{
				PlayerPrefs.SetInt ("id" + id, id);
				PlayerPrefs.SetString ("name" + id, name);
				PlayerPrefs.SetInt ("score" + id, score);
				PlayerPrefs.SetInt ("pickupsCollected" + id, pickupsCollected);
				PlayerPrefs.SetInt ("enemies" + id, enemies);
				PlayerPrefs.SetFloat ("distanceTravelled" + id, distanceTravelled);
				PlayerPrefs.SetInt ("longestCombo" + id, longestCombo);
				PlayerPrefs.SetInt ("powerupsCollected" + id, powerupsCollected);
				PlayerPrefs.SetFloat ("longestComboTime" + id, longestComboTime);
				PlayerPrefs.SetInt ("character" + id, character);
				PlayerPrefs.SetString ("phoneid" + id, phoneid);
		}

		/// <summary>
		/// Omits id, powerupsCollected and longestComboTime.
		/// </summary>
		public override string ToString ()
		{
				return "ScoreEntry.ToString() :: name[" + name + "]" +
						":: score[" + score + "]" +
						" :: pickupsCollected[" + pickupsCollected + "]" +
						" :: enemies[" + enemies + "]" +
						" :: distanceTravelled[" + distanceTravelled + "]" +
						" :: longestCombo[" + longestCombo + "]" +
						" :: character[" + character +
						"] :: phoneID[" + phoneid + "]";
		}
}
