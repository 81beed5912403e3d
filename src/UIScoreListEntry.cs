/*
 * Holds one score row's sprite and labels, which UIScoreListTable fills in. Once the row's
 * UIPlayTween finishes, it finds the object named ScoreListTable and calls its
 * Button_ClickedHighscore.
 */
using UnityEngine;

public class UIScoreListEntry : MonoBehaviour {

	public UISprite spriteCharacter;
	public UILabel labelName;
	public UILabel labelScore;
	public UILabel labelRank;

	public UILabel labelPickups;
	public UILabel labelEnemies;
	public UILabel labelCombo;
	public UILabel labelPowerups;
	public UILabel labelDistance;
	public UILabel labelComboTime;

	public UILabel labelRankText;

	public GameObject OwnRankObject; //"Your score" - Mark

	public UIPlayTween uiPlayTween;

	// Use this for initialization
	void Start () {

		EventDelegate.Add (uiPlayTween.onFinished, TweenClick);
	}

	public void TweenClick()
	{
		// Looked up by name on each call, so an object with this exact name must exist.
		UIScoreListTable _scoreTable = GameObject.Find("ScoreListTable").GetComponent<UIScoreListTable>();
		_scoreTable.Button_ClickedHighscore();
	}
}
