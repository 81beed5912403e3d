/*
 * Runs the game-over screen. After a one-second delay it counts each statistic label up from a
 * fresh ScoreEntry toward the finished run's values, one step per FixedUpdate, with a tick sound
 * whose pitch rises with progress. Fields go in fieldID order 0 to 6 (pickups, powerups, longest
 * combo, combo time, enemies, distance, score), and the skip button jumps the current one to its
 * final value. After the score, FinishedCountingScore shows rank ribbons and opens the name popup
 * or goes to character unlocks. UIEnterName and the unlock popup call back into public methods
 * here, and the buttons are enabled only at the end of that chain.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGameOver : MonoBehaviour {
	private WebLogic webLogic;
	private GameLogic gameLogic;
	private UIScreenManager screenManager;

	public UIButton[] buttonList;
	public GameObject soundGroup;
	private AudioSource audioSource;

	// Box: Score
	public UILabel labelScore;

	// Box: Items
	public UILabel labelPickups;
	public UILabel labelPowerups;

	// Box: Misc
	public UILabel labelEnemies;
	public UILabel labelDistanceTravelled;
	public UILabel labelLongestCombo;
	public UILabel labelLongestComboTime;

	// Highscore ribbons
	public UIButton buttonFastTick;
	public GameObject ribbonOwnHighscore;
	public GameObject ribbonOnlineHighscore;
	public UILabel labelRibbonOnlineHighscore;
	public UILabel labelRibbonOwnRank;
	public UILabel labelRibbonOnlineRank;

	/// <summary>
	/// While a field counts, pitch is basePitch plus a value rising from 0.5 to maxAddedPitch with
	/// progress, so 2.5 to 3 for the first six fields; StartTickingNextField raises both values for
	/// the score.
	/// </summary>
	private float baseVolume = 0.35f;
	private float basePitch = 2f;
	private float pitch = 0f;
	private float maxAddedPitch = 1f;
	private float t = 0;

	private List<int> unlockedCharacterList;
	private int listIndex = 0;

	/// <summary>
	/// Stays -1 until InitializeGameOverWindow sets it; any value above zero earns the local
	/// ribbon.
	/// </summary>
	private int ownHighscoreRank = -1;
	private ScoreEntry scoreEntry;
	/// <summary>
	/// scoreEntry holds the final values, and currentScoreEntry holds what the labels show, stepped
	/// toward scoreEntry one field at a time.
	/// </summary>
	private ScoreEntry currentScoreEntry;
	private int fieldID = 0;

	private float waitTimeBetweenFields = 0.2f;

	/// <summary>
	/// fieldDone is set when a field reaches its target and cleared when the next starts, so the
	/// pause is scheduled only once and skipping is ignored during it. tickingUpFields gates all
	/// counting.
	/// </summary>
	private bool fieldDone = false;
	private bool tickingUpFields = false;

	/// <summary>
	/// The labels first show currentScoreEntry's starting values; counting begins only when
	/// BeginTickingFields runs.
	/// </summary>
	public void InitializeGameOverWindow(int _ownHighscoreRank, ScoreEntry _scoreEntry){
		// Put scores into boxes
		ownHighscoreRank = _ownHighscoreRank;
		scoreEntry = _scoreEntry;
		currentScoreEntry = new ScoreEntry();
		
		labelScore.text = "[FFD9A5]" + currentScoreEntry.score + "[-]";
		labelPickups.text = "[FFD9A5]" + currentScoreEntry.pickupsCollected;
		labelPowerups.text = "[FFD9A5]" + currentScoreEntry.powerupsCollected;
		labelEnemies.text = "[FFD9A5]" + currentScoreEntry.enemies;
		labelDistanceTravelled.text = "[FFD9A5]" + currentScoreEntry.distanceTravelled + "px";
		labelLongestCombo.text = "[FFD9A5]" + currentScoreEntry.longestCombo;
		labelLongestComboTime.text = "[FFD9A5]" + currentScoreEntry.longestComboTime + "s";

		// Animations start automatically after scene load transition,
		// wait until animations are played before doing the fields ticking upwards
		Invoke("BeginTickingFields", 1f);
	}

	/// <summary>
	/// Makes the tick sound from Awake audible and enables the skip button; audioSource is null if
	/// Awake found the game muted.
	/// </summary>
	private void BeginTickingFields(){
		tickingUpFields = true;
		buttonFastTick.isEnabled = true;
		if(audioSource != null){
			audioSource.volume = baseVolume;
			audioSource.Play();
		}
	}

	/// <summary>
	/// The tick sound is created silent here; between fields its volume drops to zero instead of
	/// the source being stopped.
	/// </summary>
	void Awake(){
		gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();
		screenManager = GameObject.Find("GlobalScripts").GetComponent<UIScreenManager>();
		soundGroup = GameObject.Find("Group_Sound");
		webLogic = GameObject.Find ("GlobalScripts").GetComponent<WebLogic>();
		buttonFastTick = GameObject.Find("FastClickButton").GetComponent<UIButton>();

		if(!gameLogic.GetIsMuted()){
			GameObject snd = (GameObject)Instantiate(Resources.Load("SoundFx/SoundFx_FieldTick"), transform.position, Quaternion.identity);
			snd.transform.parent = soundGroup.transform;
			audioSource = snd.GetComponent<AudioSource>();
			audioSource.volume = 0;
		}
	}

	void Start(){
		// All buttons stay disabled until UnlockButtons runs at the end of the unlock chain.
		foreach(UIButton b in buttonList){b.isEnabled = false;}
		buttonFastTick.isEnabled = false;
	}

	/// <summary>
	/// Reached through Invoke after a field's pause, or directly from a zero-valued field or a
	/// skip.
	/// </summary>
	private void StartTickingNextField(){
		fieldID += 1;
		fieldDone = false;

		// Entering the score field swaps in the score tick sound and a higher pitch range, so
		// pitch then runs from 3.0 to 6.0.
		if(fieldID == 6 && !gameLogic.GetIsMuted()){
			Destroy(audioSource.gameObject);
			GameObject snd = (GameObject)Instantiate(Resources.Load("SoundFx/SoundFx_ScoreTick"), transform.position, Quaternion.identity);
			snd.transform.parent = soundGroup.transform;
			audioSource = snd.GetComponent<AudioSource>();
			basePitch = 2.5f;
			maxAddedPitch = 3.5f;
			audioSource.volume = 0;
			audioSource.Play();
		}

		ResetPitch();
		SetPlayTickingSound(true);
	}

	/// <summary>
	/// For fields 0 to 5 it copies the final value, sets the label to full red and moves straight
	/// to the next field. The score returns early instead, so the next TickUpFields step finds
	/// nothing left and runs the normal finishing branch.
	/// </summary>
	public void Button_SkipField(){
		if(fieldDone == true) return;

		// Skip the field that is currently being ticked
		if(tickingUpFields){
			switch(fieldID){
				case 0:currentScoreEntry.pickupsCollected = scoreEntry.pickupsCollected;
				labelPickups.text = "[FFD9A5]" + scoreEntry.pickupsCollected;
				labelPickups.color = new Color(1f, 0f, 0f, 1f);
				break;
				case 1:currentScoreEntry.powerupsCollected = scoreEntry.powerupsCollected;
				labelPowerups.text = "[FFD9A5]" + scoreEntry.powerupsCollected;
				labelPowerups.color = new Color(1f, 0f, 0f, 1f);
				break;
				case 2:currentScoreEntry.longestCombo = scoreEntry.longestCombo;
				labelLongestCombo.text = "[FFD9A5]" + scoreEntry.longestCombo;
				labelLongestCombo.color = new Color(1f, 0f, 0f, 1f);
				break;
				case 3:currentScoreEntry.longestComboTime = scoreEntry.longestComboTime;
				labelLongestComboTime.text = "[FFD9A5]" + scoreEntry.longestComboTime + "s";
				labelLongestComboTime.color = new Color(1f, 0f, 0f, 1f);
				break;
				case 4:currentScoreEntry.enemies = scoreEntry.enemies;
				labelEnemies.text = "[FFD9A5]" + scoreEntry.enemies;
				labelEnemies.color = new Color(1f, 0f, 0f, 1f);
				break;
				case 5:currentScoreEntry.distanceTravelled = scoreEntry.distanceTravelled;
				labelDistanceTravelled.text = "[FFD9A5]" + scoreEntry.distanceTravelled + "px";
				labelDistanceTravelled.color = new Color(1f, 0f, 0f, 1f);
				break;
				case 6:currentScoreEntry.score = scoreEntry.score;
				labelScore.text = "[FFD9A5]" + scoreEntry.score;
				labelScore.color = new Color(1f, 0f, 0f, 1f);
				return;
				default:break;
			}
			PlayFinishedFieldSFX();
			StartTickingNextField();
		}
	}



	private void PlayFinishedFieldSFX(){
		if(!gameLogic.GetIsMuted()){
			GameObject tick = (GameObject)Instantiate(Resources.Load("SoundFx/SoundFx_TickFinished"), transform.position, Quaternion.identity);
			tick.transform.parent = soundGroup.transform;
			tick.GetComponent<AudioSource>().volume = 0.35f;
		}
	}

	void FixedUpdate () {
		TickUpFields();
	}

	/// <summary>
	/// After a step, _current plus _toAdd is the field's target, so t is the fraction done. For
	/// example, 30 of 100 pickups gives t 0.3, pitch Lerp(0.5, 1, 0.3) = 0.65 and audio pitch 2.65.
	/// </summary>
	private void UpdatePitch(float _current, float _toAdd){
		t =  _current / (_toAdd + _current);
		pitch = Mathf.Lerp(0.5f, maxAddedPitch, t);
		if(audioSource != null)
			audioSource.pitch = basePitch + pitch;
	}

	/// <summary>
	/// A null source, as when muted, is ignored.
	/// </summary>
	private void SetPlayTickingSound(bool _doTickSound){
		if(_doTickSound){
			if(audioSource != null)
				audioSource.volume = baseVolume;
		}else{
			if(audioSource != null)
				audioSource.volume = 0;
		}
	}

	private void ResetPitch(){
		t = 0;
		pitch = 0;
		if(audioSource != null)
			audioSource.pitch = basePitch;
	}

	/// <summary>
	/// Advances the current field by one step per fixed update. Each step adds 1 plus a fraction of
	/// what remains, so large values move fast and slow to 1 per step near the end. Once nothing
	/// remains, the field plays its finish sound and schedules the next field after
	/// waitTimeBetweenFields.
	/// </summary>
	private void TickUpFields(){
		if(!tickingUpFields) return;


		switch(fieldID){
			// currentScoreEntry.pickupsCollected
			case 0:
				// A zero target finishes at once with no pause, and the next fixed update already
				// works on the next field.
				if(scoreEntry.pickupsCollected == 0){
					labelPickups.color = new Color(1f, 0f, 0f, 1f);
					PlayFinishedFieldSFX();
					StartTickingNextField();
				}else{
					// Example with 100 pickups: i 100 gives r 6 (shown 6), then i 94 gives r 5
					// (shown 11), and from i 19 down r is 1. For whole numbers r never exceeds i,
					// so the i - r < 0 branch matters only in the float fields.
					int i = scoreEntry.pickupsCollected - currentScoreEntry.pickupsCollected;
					if(i > 0){
						int r = 1 + i/20;
						if(i - r < 0){
							currentScoreEntry.pickupsCollected += i;
							i = 0;
						}else{
							i -= r;
							currentScoreEntry.pickupsCollected += r;
						}
						UpdatePitch(currentScoreEntry.pickupsCollected, i);

						labelPickups.text = "[FFD9A5]" + currentScoreEntry.pickupsCollected;
						float color = (float)currentScoreEntry.pickupsCollected/(float)scoreEntry.pickupsCollected;
						labelPickups.color = Color.Lerp(new Color(0.7f,0,0,0.4f), new Color(1, 0, 0, 1), color);
					}else{
						// Because of fieldDone, this runs once per field; later updates during the
						// pause fall through without effect.
						if(!fieldDone){
							fieldDone = true;
							SetPlayTickingSound(false);
							PlayFinishedFieldSFX();
							Invoke("StartTickingNextField", waitTimeBetweenFields);
						}
					}
				}
			break;
			// currentScoreEntry.powerupsCollected
			case 1:
				if(scoreEntry.powerupsCollected == 0){
					labelPowerups.color = new Color(1f, 0f, 0f, 1f);
					PlayFinishedFieldSFX();
					StartTickingNextField();
				}else{
					int i = scoreEntry.powerupsCollected - currentScoreEntry.powerupsCollected;
					if(i > 0){
						int r = 1 + i/20;
						if(i - r < 0){
							currentScoreEntry.powerupsCollected += i;
							i = 0;
						}else{
							i -= r;
							currentScoreEntry.powerupsCollected += r;
						}
						UpdatePitch(currentScoreEntry.powerupsCollected, i);
						
						labelPowerups.text = "[FFD9A5]" + currentScoreEntry.powerupsCollected;
						float color = (float)currentScoreEntry.powerupsCollected/(float)scoreEntry.powerupsCollected;
						labelPowerups.color = Color.Lerp(new Color(0.7f,0,0,0.4f), new Color(1, 0, 0, 1), color);
					}else{
						if(!fieldDone){
							fieldDone = true;
							SetPlayTickingSound(false);
							PlayFinishedFieldSFX();
							Invoke("StartTickingNextField", waitTimeBetweenFields);
						}
					}
				}
			break;
			// currentScoreEntry.longestCombo
			case 2:
				if(scoreEntry.longestCombo == 0){
					labelLongestCombo.color = new Color(1f, 0f, 0f, 1f);
					PlayFinishedFieldSFX();
					StartTickingNextField();
				}else{
					int i = scoreEntry.longestCombo - currentScoreEntry.longestCombo;
					if(i > 0){
						int r = 1 + i/20;
						if(i - r < 0){
							currentScoreEntry.longestCombo += i;
							i = 0;
						}else{
							i -= r;
							currentScoreEntry.longestCombo += r;
						}
						UpdatePitch(currentScoreEntry.longestCombo, i);
						
						labelLongestCombo.text = "[FFD9A5]" + currentScoreEntry.longestCombo;
						float color = (float)currentScoreEntry.longestCombo/(float)scoreEntry.longestCombo;
						labelLongestCombo.color = Color.Lerp(new Color(0.7f,0,0,0.4f), new Color(1, 0, 0, 1), color);
					}else{
						if(!fieldDone){
							fieldDone = true;
							SetPlayTickingSound(false);
							PlayFinishedFieldSFX();
							Invoke("StartTickingNextField", waitTimeBetweenFields);
						}
					}
				}
			break;
			// currentScoreEntry.longestComboTime
			case 3:
				if(scoreEntry.longestComboTime == 0){
					labelLongestComboTime.color = new Color(1f, 0f, 0f, 1f);
					PlayFinishedFieldSFX();
					StartTickingNextField();
				}else{
					// In this float field the step is 1 plus 1/25 of the remainder, and a
					// remainder smaller than the step is added whole. For example, 0.4 s left
					// gives r 1.016, so the value lands exactly on the target. The label shows it
					// truncated to two decimals.
					float i = scoreEntry.longestComboTime - currentScoreEntry.longestComboTime;
					if(i > 0){
						float r = 1f + i/25f;
						if(i - r < 0){
							currentScoreEntry.longestComboTime += i;
							i = 0;
						}else{
							i -= r;
							currentScoreEntry.longestComboTime += r;
						}
						UpdatePitch(currentScoreEntry.longestComboTime, i);
						
						labelLongestComboTime.text = "[FFD9A5]" + RoundFloatValue(currentScoreEntry.longestComboTime, 2) + "s";
						float color = currentScoreEntry.longestComboTime/scoreEntry.longestComboTime;
						labelLongestComboTime.color = Color.Lerp(new Color(0.7f,0,0,0.4f), new Color(1, 0, 0, 1), color);
					}else{
						if(!fieldDone){
							fieldDone = true;
							SetPlayTickingSound(false);
							PlayFinishedFieldSFX();
							Invoke("StartTickingNextField", waitTimeBetweenFields);
						}
					}
				}
			break;
			// currentScoreEntry.enemies
			case 4:
				if(scoreEntry.enemies == 0){
					labelEnemies.color = new Color(1f, 0f, 0f, 1f);
					PlayFinishedFieldSFX();
					StartTickingNextField();
				}else{
					int i = scoreEntry.enemies - currentScoreEntry.enemies;
					if(i > 0){
						int r = 1 + i/20;
						if(i - r < 0){
							currentScoreEntry.enemies += i;
							i = 0;
						}else{
							i -= r;
							currentScoreEntry.enemies += r;
						}
						UpdatePitch(currentScoreEntry.enemies, i);
						
						labelEnemies.text = "[FFD9A5]" + currentScoreEntry.enemies;
						float color = (float)currentScoreEntry.enemies/(float)scoreEntry.enemies;						labelEnemies.color = Color.Lerp(new Color(0.7f,0,0,0.4f), new Color(1, 0, 0, 1), color);
					}else{
						if(!fieldDone){
							fieldDone = true;
							SetPlayTickingSound(false);
							PlayFinishedFieldSFX();
							Invoke("StartTickingNextField", waitTimeBetweenFields);
						}
					}
				}
			break;
			// currentScoreEntry.distanceTravelled
			case 5:
				if(scoreEntry.distanceTravelled == 0){
					labelDistanceTravelled.color = new Color(1f, 0f, 0f, 1f);
					PlayFinishedFieldSFX();
					StartTickingNextField();
				}else{
					float i = scoreEntry.distanceTravelled - currentScoreEntry.distanceTravelled;
					if(i > 0){
						float r = 1f + i/20f;
						if(i - r < 0){
							currentScoreEntry.distanceTravelled += i;
							i = 0;
						}else{
							i -= r;
							currentScoreEntry.distanceTravelled += r;
						}
						UpdatePitch(currentScoreEntry.distanceTravelled, i);
						
						labelDistanceTravelled.text = "[FFD9A5]" + RoundFloatValue(currentScoreEntry.distanceTravelled, 2) + "px";
						float color = currentScoreEntry.distanceTravelled/scoreEntry.distanceTravelled;
						labelDistanceTravelled.color = Color.Lerp(new Color(0.7f,0,0,0.4f), new Color(1, 0, 0, 1), color);
					}else{
						if(!fieldDone){
							fieldDone = true;
							SetPlayTickingSound(false);
							PlayFinishedFieldSFX();
							Invoke("StartTickingNextField", waitTimeBetweenFields);
						}
					}
				}
			break;
			// currentScoreEntry.score
			case 6:
				// The score has no zero shortcut, so a zero score goes straight to the finishing
				// branch. Each step is 1 plus 1/15 of the remainder.
				int it = scoreEntry.score - currentScoreEntry.score;
				if(it > 0){
					int rt = 1 + it/15;
					if(it - rt < 0){
						currentScoreEntry.score += it;
						it = 0;
					}else{
						it -= rt;
						currentScoreEntry.score += rt;
					}
					UpdatePitch(currentScoreEntry.score, it);
					
					labelScore.text = "[FFD9A5]" + currentScoreEntry.score + "[-]";
					float color = (float)currentScoreEntry.score/(float)scoreEntry.score;
					labelScore.color = Color.Lerp(new Color(0.7f,0,0,0.4f), new Color(1, 0, 0, 1), color);
				}else{
					// Counting ends for good here: the tick sound object and skip button are
					// destroyed, and FinishedCountingScore runs 0.1 s later.
					if(!fieldDone){

						fieldDone = true;
						tickingUpFields = false;
						SetPlayTickingSound(false);

						if(audioSource != null) audioSource.Stop();
						
						labelScore.color = new Color(1f, 0f, 0f, 1f);
						PlayFinishedFieldSFX();
						if(audioSource != null) Destroy(audioSource.gameObject);

						Destroy(buttonFastTick.gameObject);
						Invoke("FinishedCountingScore", 0.1f);
					}
				}
			break;
			default:
			break;
		}
	}

	/// <summary>
	/// Truncates toward zero rather than rounding: 3.456 with two digits gives 345.6, cut to 345,
	/// then 3.45.
	/// </summary>
	private float RoundFloatValue(float _value, int _digits){
		decimal mult = (decimal)System.Math.Pow(10.0, _digits);
		decimal result = System.Math.Truncate( mult * (decimal)_value ) / mult;
		return (float)result;
	}

	/// <summary>
	/// A webLogic return code of 1 or 2 shows the online ribbon as daily or all-time with its
	/// global rank. A positive ownHighscoreRank also shows the local ribbon, so both can appear.
	/// </summary>
	private void FinishedCountingScore(){
		bool ribbonShown = false;

		switch(webLogic.GetReturnCode()){
			case 1:
				//Activate "Highscore Today" ribbon
				ribbonOnlineHighscore.SetActive(true);
				labelRibbonOnlineRank.text = "[00D0FF]#" + webLogic.GetReturnCodeRank();
				labelRibbonOnlineHighscore.text = "[00D0FF]GLOBAL DAILY HIGHSCORE[-]";
				ribbonShown = true;
				break;
			case 2:
				//Activate "Global Highscore" ribbon
				ribbonOnlineHighscore.SetActive(true);
				labelRibbonOnlineRank.text = "[C07DFF]#" + webLogic.GetReturnCodeRank();
				labelRibbonOnlineHighscore.text = "[C07DFF]GLOBAL ALL-TIME HIGHSCORE[-]";
				ribbonShown = true;
				break;
		}
		
		if(ownHighscoreRank > 0){
			//Activate "Highscore" ribbon
			ribbonOwnHighscore.SetActive(true);
			labelRibbonOwnRank.text = "[00FFB4]#" + ownHighscoreRank;
			ribbonShown = true;
		}

		// The entry is passed to webLogic here, before any name has been entered.
		webLogic.PostKongregate(scoreEntry);

		// Any ribbon means the name popup comes next, and its submit continues through
		// FinishedHighscoreName; otherwise unlocks are checked directly.
		if(ribbonShown){
			Invoke("HighscoreEnterName", 1.4f);
		}else{
			Invoke("CheckCharacterUnlocks", 1.4f);
		}
	}

	/// <summary>
	/// UIEnterName calls this after setting the name. Adding id 6 may duplicate an entry, which
	/// UnlockCharacter then skips as already unlocked. Posting runs as a coroutine while the unlock
	/// check starts 0.4 s later.
	/// </summary>
	public void FinishedHighscoreName(){
		// Can unlock Alien_Blue if new online highscore possible
		if(webLogic.GetReturnCode() == 1 || webLogic.GetReturnCode() == 2){
			gameLogic.GetUnlockedCharacterList().Add(6);
		}

		StartCoroutine(webLogic.PostScores(scoreEntry));
		Invoke("CheckCharacterUnlocks", 0.4f);
	}

	/// <summary>
	/// Passes the return code and global rank used for the ribbons, plus this screen, so the popup
	/// can call back.
	/// </summary>
	private void HighscoreEnterName(){
		GameObject enterName = (GameObject)Instantiate(Resources.Load("HighscoreEnterName"), transform.position, Quaternion.identity);
		enterName.GetComponent<UIEnterName>().Initialize(webLogic.GetReturnCode(), ownHighscoreRank, webLogic.GetReturnCodeRank(), scoreEntry, this);
	}

	/// <summary>
	/// An empty list ends the screen at once.
	/// </summary>
	private void CheckCharacterUnlocks(){
		unlockedCharacterList = gameLogic.GetUnlockedCharacterList();
		if(unlockedCharacterList.Count > 0){
			listIndex = 0;
			GetNextUnlockedCharacter(listIndex);
		}else{
			GameOverScreenFinished();
		}
	}

	/// <summary>
	/// Walks the list from _listIndex, recursing past ids already unlocked. With [3, 6] and 3
	/// already unlocked, index 0 fails and index 1 unlocks 6, whose popup opens 0.5 s later. After
	/// a successful unlock nothing here advances; the chain continues only when this method is
	/// called again with a later index.
	/// </summary>
	public void GetNextUnlockedCharacter(int _listIndex){
		listIndex = _listIndex;
		if(unlockedCharacterList.Count - 1 >= _listIndex){
			//Unlock character
			if(UnlockCharacter(unlockedCharacterList[_listIndex])){ // SUCCESS, show Unlock first, usually
				Invoke("PopupUnlock", 0.5f);
			}else{ // Repeat the same function, iterate once (FAIL), VERY IMPORTANT
				GetNextUnlockedCharacter(listIndex+1);
			}
		}else{
			GameOverScreenFinished();
		}
	}

	public void SetHighscoreName(string _name){
		scoreEntry.name = _name;
	}

	private void GameOverScreenFinished(){
		UnlockButtons();
	}

	private void UnlockButtons(){
		foreach(UIButton b in buttonList){b.isEnabled = true;}
	}

	/// <summary>
	/// Reads listIndex, which GetNextUnlockedCharacter set before scheduling this.
	/// </summary>
	private void PopupUnlock(){
		GameObject g = (GameObject)Instantiate(Resources.Load("CharacterUnlocked"), transform.position, Quaternion.identity);

		g.GetComponent<UINewPlayerUnlock>().InitializeNewPlayerUnlock(unlockedCharacterList[listIndex], listIndex, this);
	}

	/// <summary>
	/// Only a stored 1 counts as unlocked. A missing key (-1) or any other value is overwritten
	/// with 1 and reported as new, so the call both checks and persists.
	/// </summary>
	public bool UnlockCharacter(int _characterID){
		int unlockedState = PlayerPrefs.GetInt("unlockedcharacter"+_characterID, -1);
		if(unlockedState == 1) // ALREADY UNLOCKED
			return false;
		PlayerPrefs.SetInt("unlockedcharacter"+_characterID, 1);
		return true; // SUCCESS
	}

	/// <summary>
	/// Buttons are disabled first so no second press lands while the scene transition runs.
	/// </summary>
	public void GameOver_Button_PlayAgain(){
		foreach(UIButton b in buttonList){b.isEnabled = false;}
		screenManager.SetScreenState(UIScreenManager.UIScreenEnum.GAMEMENU, false, false);

		GlobalScripts g = GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>();
		g.SceneTransition(GlobalScripts.TransitionTarget.NEWGAME);
	}

	public void GameOver_Button_MainMenu(){
		foreach(UIButton b in buttonList){b.isEnabled = false;}
		screenManager.SetScreenState(UIScreenManager.UIScreenEnum.GAMEMENU, false, false);

		GlobalScripts g = GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>();
		g.SceneTransition(GlobalScripts.TransitionTarget.MAINMENU);
	}

	/// <summary>
	/// The message carries the final score and is URL-escaped, then opened through a javascript:
	/// URL passed to Application.OpenURL.
	/// </summary>
	public void GameOver_Button_Tweet(){
		string msg = "I just scored "+scoreEntry.score+" in Tiny Fruit! Can you beat me? Get it for Android on Google Play!";
		string url = "http://twitter.com/intent/tweet?text="+WWW.EscapeURL(msg);
		Application.OpenURL("javascript:void(window.open('"+url+"'))");
	}
}
