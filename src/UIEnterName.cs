/*
 * Runs the name-entry popup that follows a new high score. Awake attaches it under "Panel" during
 * Instantiate. The creating UIGameOver then calls Initialize to choose the panel, colors and
 * sound. Start adds a fading backdrop, loads the last used name and plays the sound unless muted.
 * A valid submit stores the name, reports back to UIGameOver, fades the backdrop and destroys the
 * popup.
 */
using UnityEngine;

public class UIEnterName : MonoBehaviour {
	private WebLogic webLogic;

	public UILabel labelName;
	public UIInput uiInput;
	public UISprite inputBG;
	public AudioSource audioSource;

	public GameObject rcDuo;
	public UILabel label_RC_Duo_Own_Rank;
	public UILabel label_RC_Duo_Online_Rank;
	public UILabel label_RC_Duo_Online_Text;

	public GameObject rcSingle;
	public UILabel label_RC_Single_Rank;
	public UILabel label_RC_Single_Text;


	private ScoreEntry scoreEntry;
	private UIGameOver uiGameOver;
	private GameObject bgFade;
	private int ownRank = 0;

	/// <summary>
	/// _ownRank above zero means the score entered the local list, and _returnCode 1 or 2 means a
	/// daily or all-time global ranking. These choose between the two-rank panel (rcDuo) and the
	/// one-rank panel (rcSingle). For example, own rank 3 with code 2 shows "#3" beside the
	/// all-time global rank.
	/// </summary>
	public void Initialize(int _returnCode, int _ownRank, int _globalRank, ScoreEntry _scoreEntry, UIGameOver _uiGameOver){
		ownRank = _ownRank;
		scoreEntry = _scoreEntry;
		uiGameOver = _uiGameOver;


		if (_ownRank > 0) {
			if (_returnCode == 1){
				audioSource.clip = GameObject.Find ("SoundManager").GetComponent<SoundManager>().highScore2;
				label_RC_Duo_Own_Rank.text = "[00FFB4]#" + _ownRank;
				label_RC_Duo_Online_Rank.text = "[00D0FF]#" + _globalRank;
				label_RC_Duo_Online_Text.text = "[00D0FF]GLOBAL DAILY HIGHSCORE";
				SetInputColor(TFTools.HexToColor("00D0FF"));
				rcDuo.SetActive(true);
			} else if (_returnCode == 2) {
				audioSource.clip = GameObject.Find ("SoundManager").GetComponent<SoundManager>().highScore3;
				label_RC_Duo_Own_Rank.text = "[00FFB4]#" + _ownRank;
				label_RC_Duo_Online_Rank.text = "[C07DFF]#" + _globalRank;
				label_RC_Duo_Online_Text.text = "[C07DFF]GLOBAL ALL-TIME HIGHSCORE";
				SetInputColor (TFTools.HexToColor("C07DFF"));
				rcDuo.SetActive(true);
			} else {
				// Local rank with any other return code shows only the own rank and assigns no
				// clip, so Start plays whatever clip the audio source already holds.
				label_RC_Single_Rank.text = "[00FFB4]#" + _ownRank;
				SetInputColor(TFTools.HexToColor("00FFB4"));
				rcSingle.SetActive(true);
			}
		} else {
			// Without a local rank only the global rank is shown; if the return code is neither 1
			// nor 2, neither panel is activated.
			if (_returnCode == 1){
				audioSource.clip = GameObject.Find ("SoundManager").GetComponent<SoundManager>().highScore2;
				label_RC_Single_Rank.text = "[00D0FF]#" + _globalRank;
				label_RC_Single_Text.text = "[00D0FF]GLOBAL DAILY HIGHSCORE";
				SetInputColor(TFTools.HexToColor("00D0FF"));
				rcSingle.SetActive(true);
			} else if (_returnCode == 2) {
				audioSource.clip = GameObject.Find ("SoundManager").GetComponent<SoundManager>().highScore3;
				label_RC_Single_Rank.text = "[C07DFF]#" + _globalRank;
				label_RC_Single_Text.text = "[C07DFF]GLOBAL ALL-TIME HIGHSCORE";
				SetInputColor (TFTools.HexToColor("C07DFF"));
				rcSingle.SetActive(true);
			}
		}
	}

	private void SetInputColor(Color _color){
		uiInput.activeTextColor = _color;
		labelName.color = _color;
	}

	// Use this for initialization
	void Start () {
		// GameOver_Button_Submit finds the popup by this name in order to destroy it.
		name = "HighscoreEnterName";
		webLogic = GameObject.Find ("GlobalScripts").GetComponent<WebLogic>();
		// The backdrop is parented to "Panel", not to the popup, so bgFade is kept to fade it out
		// on submit.
		GameObject bg = (GameObject)Instantiate(Resources.Load("PopUp Background Fade"), Vector3.zero, Quaternion.identity);
		bg.name = "UIEnterNameFade";
		bg.transform.parent = GameObject.Find("Panel").transform;
		bg.transform.localScale = Vector3.one;
		bg.transform.localPosition = Vector3.zero;
		bg.GetComponent<PopupBackgroundFade>().FadeIn(0.45f);
		bgFade = bg;

		labelName.text = PlayerPrefs.GetString ("defaultName", "AAA");
		labelName.ForceCaps = true;
		if(GameObject.Find("GameScripts").GetComponent<GameLogic>().GetIsMuted() == false)
			audioSource.Play ();
	}

	public void GameOver_Button_Submit(){
		// The text passes if it contains three word characters in a row anywhere, so "AB" and "A
		// B" fail while "ABCD" passes. On failure nothing happens and the popup stays open.
		System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"\w\w\w", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
		System.Text.RegularExpressions.Match match = regex.Match(labelName.text);
		if(match.Success){
			PlayerPrefs.SetString("defaultName", labelName.text);
			uiGameOver.SetHighscoreName(labelName.text);
			// Only a score with a local rank is saved to the local score list.
			if(ownRank > 0){
				GameObject.Find ("GlobalScripts").GetComponent<GlobalScripts>().scoreEntries.SaveEntry(scoreEntry);
			}
			// SetHighscoreName runs first because FinishedHighscoreName posts UIGameOver's entry,
			// which needs the name.
			uiGameOver.FinishedHighscoreName();
			bgFade.GetComponent<PopupBackgroundFade>().FadeOut(0.45f);
			Destroy(GameObject.Find("HighscoreEnterName"));
		}
	}

	void Awake () {
		// This runs inside Instantiate, before Initialize: the popup is parented to "Panel",
		// centered and given zero scale.
		this.transform.parent = GameObject.Find("Panel").transform;
		this.transform.localPosition = new Vector3(0, 0, 0);
		this.transform.localScale = new Vector3(0, 0, 0);	
	}
}
