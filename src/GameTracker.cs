/*
 * Accumulates per-run statistics and, at game end, turns them into a ScoreEntry and applies
 * character unlocks. Counters come in pairs: the current count moves up and down through the
 * TrackerAdd methods, while each negative add also raises a lifetime total that the score entry
 * and the unlock thresholds read. GameLogic is looked up in Start, so CreateScoreEntry needs Start
 * to have run first.
 */
using UnityEngine;

public class GameTracker : MonoBehaviour {

	GameLogic gameLogic;

	float trackDistanceTravelled;
	float trackLongestComboTime;
	int trackLongestCombo;

	int trackCurrentPickups;
	int trackCurrentEnemies;
	int trackCurrentPowerUps;

	int trackTotalPickedPickups;
	int trackTotalPickedPowerUps;
	int trackEnemies;

	public ScoreEntry CreateScoreEntry()
	{
		// Distance and combo time are cut to two decimals before they go into the entry; the
		// character comes from the current player.
		ScoreEntry scoreEntry = new ScoreEntry("AAA", gameLogic.GetScore(), trackTotalPickedPickups, trackTotalPickedPowerUps, trackEnemies, RoundFloatValue( trackDistanceTravelled, 2), trackLongestCombo, RoundFloatValue(GetLongestComboTimeAux(), 2), gameLogic.GetPlayer().GetCharacterID(), string.Empty);

		//one time unlockables for global and daily high scores
		foreach (int characterID in gameLogic.GetUnlockedCharacterList())
		{
			// PLAYER4 is removed from the unlocked list again when this run picked fewer than 10
			// pickups; break leaves the loop right after the Remove, so the list is not enumerated
			// after it changes.
			if(characterID == (int)PLAYERID.PLAYER4 && trackTotalPickedPickups < 10)
			{
				gameLogic.GetUnlockedCharacterList().Remove((int)PLAYERID.PLAYER4);
				break;
			}
		}
		
		// Thresholds: 5 power-ups unlock PLAYER2, a combo of 15 unlocks PLAYER3, 25 enemies unlock
		// PLAYER5 and 5 pickups unlock PLAYER6, each checked on its own, so one run can unlock
		// several.
		if(trackTotalPickedPowerUps >= 5)
		{
			gameLogic.UnlockCharacter((int)PLAYERID.PLAYER2);
		}
		if(trackLongestCombo >= 15) 
		{
			gameLogic.UnlockCharacter((int)PLAYERID.PLAYER3);
		}
		if (trackEnemies >= 25) 
		{
			gameLogic.UnlockCharacter((int)PLAYERID.PLAYER5);
		}
		if (trackTotalPickedPickups >= 5) 
		{
			gameLogic.UnlockCharacter((int)PLAYERID.PLAYER6);
		}

		//one time unlockable for phone id
		if(gameLogic.GetP8UnlockChecker().CheckPlayer8Unlocked())
		{
			gameLogic.UnlockCharacter((int)PLAYERID.PLAYER9);
		}

		return scoreEntry;
	}

	/// <summary>
	/// The stored time runs on to the expiry after the last pickup (Combo.Reset adds the combo's
	/// true duration, also with no recorded combo), so that duration is taken off.
	/// </summary>
	float GetLongestComboTimeAux()
	{
		return trackLongestComboTime - gameLogic.GetCombo().GetTrueDuration();
	}

	float RoundFloatValue(float _value, int _digits)
	{
		// Truncates toward zero rather than rounding: 3.14159 with 2 digits gives 314.159, cut to
		// 314, then 3.14; 2.679 gives 2.67.
		double pow = System.Math.Pow (10, _digits);
		double fixedAmount = System.Math.Truncate(pow*_value)/pow;
		return (float)fixedAmount;
	}

	// Use this for initialization
	void Start () {
		gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void TrackerAddDistanceTravelled( float _value )
	{
		trackDistanceTravelled += _value;
	}
	public float TrackerGetDistanceTravelled()
	{
		return trackDistanceTravelled;
	}
	public void TrackerResetDistanceTravelled()
	{
		trackDistanceTravelled = 0.0f;
	}

	public int TrackerGetCurrentTotal()
	{
		return trackCurrentPickups + trackCurrentEnemies + trackCurrentPowerUps;
	}

	public void TrackerAddCurrentPickups( int _value )
	{
		trackCurrentPickups += _value;

		// A negative add counts as one picked item whatever its size, so calls with -1 and -3 each
		// raise the lifetime total by one.
		if(_value < 0)
		{
			trackTotalPickedPickups++;
		}
	}
	public int TrackerGetCurrentPickups()
	{
		return trackCurrentPickups;
	}

	public void TrackerAddPowerUps( int _value )
	{
		trackCurrentPowerUps += _value;

		if (_value < 0) 
		{
			trackTotalPickedPowerUps++;		
		}
	}
	public int TrackerGetCurrentPowerUps()
	{
		return trackCurrentPowerUps;
	}

	public void TrackerAddEnemies( int _value )
	{
		trackCurrentEnemies += _value;

		if (_value < 0) 
		{
			trackEnemies++;		
		}
	}

	/// <summary>
	/// Overwrites the stored value with no comparison against the previous one.
	/// </summary>
	public void TrackerSetLongestComboTime( float _comboDuration)
	{
		trackLongestComboTime = _comboDuration;
	}
	public float TrackerGetLongestComboTime()
	{
		return trackLongestComboTime;
	}

	public void TrackerSetLongestCombo( int _combo)
	{
		trackLongestCombo = _combo;
	}
	public int TrackerGetLongestCombo()
	{
		return trackLongestCombo;
	}

	public int TrackerGetCurrentEnemies()
	{
		return trackCurrentEnemies;
	}
	public int TrackerGetEnemiesDestroyed()
	{
		return trackEnemies;
	}

	public int TrackerGetTotalPickedPickups()
	{
		return trackTotalPickedPickups;
	}
	public int TrackerGetTotalPickedPowerUps()
	{
		return trackTotalPickedPowerUps;
	}
}
