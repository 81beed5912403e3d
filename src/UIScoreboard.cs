/*
 * Runs the scoreboard popup. Awake moves it under the object named Panel at the origin, and Start
 * finds the Local, Daily and All-Time buttons and highlights Local. InitializeScoreboard must run
 * before any tab handler, since it assigns scoreListTable. It requests server scores, hooks the
 * close button, fills the local rows and scales the board in over 0.15s. Each tab handler dims all
 * three buttons, highlights one and reloads the table.
 */
using UnityEngine;


public class UIScoreboard : MonoBehaviour {

	private UIScreenManager screenManager;

	private UIScoreListTable scoreListTable;

	private TweenScale ts;

	private UIButton localHSButton;
	private UIButton dailyHSButton;
	private UIButton globalHSButton;

	void Awake()
	{
		screenManager = GameObject.Find ("GlobalScripts").GetComponent<UIScreenManager> ();

		gameObject.transform.parent = GameObject.Find ("Panel").transform;

		gameObject.transform.localPosition = new Vector3 (0f, 0f, 0f);
		gameObject.transform.localScale = new Vector3 (1f, 1f, 1f);
	}

	void Start()
	{
		localHSButton = GameObject.Find ("Button (Local)").GetComponent<UIButton> ();
		dailyHSButton = GameObject.Find ("Button (Daily)").GetComponent<UIButton> ();
		globalHSButton = GameObject.Find ("Button (All-Time)").GetComponent<UIButton> ();

		ResetButtonHighlight ();
		localHSButton.defaultColor = new Color(0f, 0f, 0f, 0.9f);
		localHSButton.UpdateColor(true, true);
	}

	public void InitializeScoreboard()
	{
		GlobalScripts _gs = GameObject.Find ("GlobalScripts").GetComponent<GlobalScripts> ();

		// Asks the server only if more than 10s passed since the last request, or if the stored
		// time is under 1s. Example: last request at 5s and now 12s means 7s passed and 5 is not
		// under 1, so nothing is sent. At 16s a request goes out.
		if(Time.time - _gs.GetLastScoreRequestTime() > 10f		||		_gs.GetLastScoreRequestTime() < 1f)
		{
			_gs.GetWebLogic().GetDailyScores(); //Getting Scoreboard entries
			_gs.GetWebLogic().GetGlobalScores();
			_gs.SetLastScoreRequestTime(Time.time);
		}

		EventDelegate.Add (GameObject.Find("TiledSprite (Background+SBButton)").GetComponent<UIButton>().onClick, Scoreboard_Button_Close);

		scoreListTable = GameObject.Find ("ScoreListTable").GetComponent<UIScoreListTable>();

		scoreListTable.LoadLocalEntries(); //Refills the gameObjects with fresh info
		
		ts = gameObject.AddComponent<TweenScale>();
		ts.duration = 0.15f;
		ts.ignoreTimeScale = true;
		ts.style = UITweener.Style.Once;
		ts.method = UITweener.Method.EaseInOut;
		ts.from = new Vector3 (0f, 0f, 0f);
		ts.to = new Vector3 (1f, 1f, 1f);
		
		//Connect event
		EventDelegate.Add(ts.onFinished, RemoveTween);
	}

	void RemoveTween()
	{
		Destroy(ts);
	}

	public void Scoreboard_Button_LocalHighscore()
	{
		ResetButtonHighlight ();
		localHSButton.defaultColor = new Color(0f, 0f, 0f, 0.9f);
		localHSButton.UpdateColor(true, true);

		scoreListTable.LoadLocalEntries(); //Refills the gameObjects with fresh info
		scoreListTable.ResetTable();
	}

	public void Scoreboard_Button_DailyHighscore()
	{
		ResetButtonHighlight ();
		dailyHSButton.defaultColor = new Color(0f, 0f, 0f, 0.9f);
		dailyHSButton.UpdateColor(true, true);

		// LoadHttpEntries already schedules a reset, so this queues a second one.
		scoreListTable.LoadHttpEntries (true);
		scoreListTable.ResetTable();
	}

	public void Scoreboard_Button_GlobalHighscore()
	{
		ResetButtonHighlight ();
		globalHSButton.defaultColor = new Color(0f, 0f, 0f, 0.9f);
		globalHSButton.UpdateColor(true, true);

		scoreListTable.LoadHttpEntries (false);
		scoreListTable.ResetTable();
	}

	/// <summary>
	/// Alpha 0.5 marks an unselected tab and 0.9 the selected one.
	/// </summary>
	private void ResetButtonHighlight()
	{
		localHSButton.defaultColor = new Color(0f, 0f, 0f, 0.5f);
		dailyHSButton.defaultColor = new Color(0f, 0f, 0f, 0.5f);
		globalHSButton.defaultColor = new Color(0f, 0f, 0f, 0.5f);

		localHSButton.UpdateColor(true, true);
		dailyHSButton.UpdateColor(true, true);
		globalHSButton.UpdateColor(true, true);
	}

	public void Scoreboard_Button_Close()
	{
		screenManager.EnableButtons (UIScreenManager.UIScreenEnum.MAINMENU, true); //Reenabling main menu buttons

		Destroy (this.gameObject);
	}

	void Update () {
	
	}
}
