/*
 * Builds the visible score rows from lists held by UIScoreEntries, which is found on the
 * GlobalScripts object in Awake. LoadLocalEntries and LoadHttpEntries each destroy the rows built
 * last time. They then instantiate a ScoreListEntry prefab from Resources per entry, or one
 * placeholder prefab when the list is empty, fill the labels with NGUI color-tagged text, and fade
 * every sprite and label in from zero alpha. Both enable the anchor and schedule a table
 * reposition. The local path also schedules a check that repositions again when rows sit at
 * unexpected positions.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIScoreListTable : MonoBehaviour {

	private UIScoreEntries scoreEntries;
	/// <summary>
	/// Every instantiated row or placeholder, in creation order. Only ClearEntries empties it.
	/// </summary>
	private List<GameObject> listedObjects = new List<GameObject>();

	public UITable uiTable;
	public UIScrollBar uiScrollBar;
	public UIAnchor uiAnchor;

	// Use this for initialization
	void Start () {

		// Fixed starting position and unit scale, then lays out whatever children exist.
		gameObject.transform.localPosition = new Vector3(-200f, 141f, 1f);
		gameObject.transform.localScale = new Vector3(1f, 1f, 1f);
		uiTable.Reposition();
	}

	void Awake()
	{
		// Throws if no object named GlobalScripts with a UIScoreEntries exists when this object
		// wakes.
		scoreEntries = GameObject.Find ("GlobalScripts").GetComponent<UIScoreEntries> ();
	}
	
	public void LoadLocalEntries()
	{		
		ClearEntries (); 
		
		// The live local list, already sorted by UIScoreEntries, with each id equal to its rank
		// index.
		List<ScoreEntry> _scoreEntryList = scoreEntries.GetScoreEntryList ();

		if (_scoreEntryList.Count > 0)
		{
			int i = 0;
			foreach (ScoreEntry scoreEntry in _scoreEntryList)
			{
				// Resources.Load returns an Object, so the Instantiate result is cast. The prefab
				// must sit in a Resources folder under this exact name.
				GameObject _scoreEntryObject = (GameObject)Instantiate (Resources.Load ("ScoreListEntry"), Vector3.zero, Quaternion.identity);
				_scoreEntryObject.name = "ScoreEntry" + i;
				listedObjects.Add (_scoreEntryObject);
				// Parenting first makes the following local position and scale relative to this
				// table, so every row starts at its origin until the table repositions it.
				_scoreEntryObject.transform.parent = gameObject.transform;
				_scoreEntryObject.transform.localPosition = Vector3.zero;
				_scoreEntryObject.transform.localScale = Vector3.one;
				
				UIScoreListEntry tempScoreEntry = _scoreEntryObject.GetComponent<UIScoreListEntry> ();
				tempScoreEntry.spriteCharacter.spriteName = GetSpriteNameFromID(scoreEntry.character);
				// In NGUI, [RRGGBB] sets a label color and [-] ends it.
				tempScoreEntry.labelName.text = "[D445D4]" + scoreEntry.name;
				tempScoreEntry.labelScore.text = "[33FF33]SCORE:[-] [FF3333]" + scoreEntry.score + "[-]";
				// Ids are 0-based rank indexes, so id 0 shows as #1.
				tempScoreEntry.labelRank.text = "[00FFB4]#" + (scoreEntry.id + 1);
				tempScoreEntry.labelRankText.text = "[00FFB4]Rank";

				tempScoreEntry.labelPickups.text = "[FF3333]" + scoreEntry.pickupsCollected + "[-]";
				tempScoreEntry.labelEnemies.text = "[FF3333]" + scoreEntry.enemies + "[-]";
				tempScoreEntry.labelCombo.text = "[FF3333]" + scoreEntry.longestCombo + "[-]";
				tempScoreEntry.labelPowerups.text = "[FF3333]" + scoreEntry.powerupsCollected + "[-]";
				tempScoreEntry.labelDistance.text = "[FF3333]" + scoreEntry.distanceTravelled + "px[-]";
				tempScoreEntry.labelComboTime.text = "[FF3333]" + scoreEntry.longestComboTime + "s[-]";


				i++;
				
				UISprite[] _uiSprites = _scoreEntryObject.GetComponentsInChildren<UISprite> ();

				for(int j = 0; j < _uiSprites.Length; j++)
				{
					// The prefab's own alpha is the fade target, so partly transparent parts keep
					// their look after the 0.5s fade.
					float _baseAlpha = _uiSprites[j].color.a;

					TweenAlpha _ta = _uiSprites[j].gameObject.AddComponent<TweenAlpha>();
					_ta.duration = 0.5f;
					_ta.ignoreTimeScale = true;
					_ta.style = UITweener.Style.Once;
					_ta.method = UITweener.Method.EaseInOut;
					_ta.from = 0f;
					_ta.to = _baseAlpha;
				}

				UILabel[] _uiLabels = _scoreEntryObject.GetComponentsInChildren<UILabel> ();

				for(int k = 0; k < _uiLabels.Length; k++)
				{
					float _baseAlpha = _uiLabels[k].color.a;
					
					TweenAlpha _ta = _uiLabels[k].gameObject.AddComponent<TweenAlpha>();
					_ta.duration = 0.5f;
					_ta.ignoreTimeScale = true;
					_ta.style = UITweener.Style.Once;
					_ta.method = UITweener.Method.EaseInOut;
					_ta.from = 0f;
					_ta.to = _baseAlpha;
				}
			}
		}
		else
		{
			// With an empty local table, one placeholder row is shown instead.
			GameObject _noScoreEntryObject = (GameObject)Instantiate (Resources.Load ("ScoreListEntryNoHighscore"), Vector3.zero, Quaternion.identity);
			listedObjects.Add (_noScoreEntryObject);
			_noScoreEntryObject.transform.parent = gameObject.transform;
			_noScoreEntryObject.transform.localPosition = Vector3.zero;
			_noScoreEntryObject.transform.localScale = Vector3.one;

			UISprite[] _uiSprites = _noScoreEntryObject.GetComponentsInChildren<UISprite> ();
			
			for(int j = 0; j < _uiSprites.Length; j++)
			{
				float _baseAlpha = _uiSprites[j].color.a;
				
				TweenAlpha _ta = _uiSprites[j].gameObject.AddComponent<TweenAlpha>();
				_ta.duration = 0.5f;
				_ta.ignoreTimeScale = true;
				_ta.style = UITweener.Style.Once;
				_ta.method = UITweener.Method.EaseInOut;
				_ta.from = 0f;
				_ta.to = _baseAlpha;
			}
			
			UILabel[] _uiLabels = _noScoreEntryObject.GetComponentsInChildren<UILabel> ();
			
			for(int k = 0; k < _uiLabels.Length; k++)
			{
				float _baseAlpha = _uiLabels[k].color.a;
				
				TweenAlpha _ta = _uiLabels[k].gameObject.AddComponent<TweenAlpha>();
				_ta.duration = 0.5f;
				_ta.ignoreTimeScale = true;
				_ta.style = UITweener.Style.Once;
				_ta.method = UITweener.Method.EaseInOut;
				_ta.from = 0f;
				_ta.to = _baseAlpha;
			}
		}

		DelayedAnchor ();

		ResetTable (); //Set to default position

		// Runs 0.1s later, after the 0.01s reposition. Only the local path schedules this check.
		Invoke ("CheckTransforms", 0.1f); //Check, if transforms are in range
	}

	private void DelayedAnchor()
	{
		uiAnchor.enabled = true;
	}
	
	public void ResetTable()
	{
		// The 0.01s delay means the reposition runs after the rows destroyed in ClearEntries are
		// gone, since Destroy takes effect only after the current update. Each call schedules its
		// own reset.
		Invoke ("DelayedReset", 0.01f);
	}

	public void DelayedReset()
	{
		uiTable.Reposition ();
		// Needs an object named "SubPanel (HS)" with a UIScrollView, whose scroll position goes
		// back to its start.
		GameObject.Find ("SubPanel (HS)").GetComponent<UIScrollView> ().ResetPosition ();
		uiAnchor.enabled = true;
	}
	
	private void CheckTransforms()
	{
		bool _resetTable = false;
		
		foreach (GameObject listedObject in listedObjects)
		{
			// A row is out of range when its local y exceeds 10000 or its local x falls outside
			// 390..400. One such row is enough to trigger the reset.
			if(listedObject.transform.localPosition.y > 10000f ||
			   (listedObject.transform.localPosition.x < 390f || listedObject.transform.localPosition.x > 400f))
			{
				_resetTable = true; //Faulty transform location values
			}
		}
		
		if(_resetTable == true)
		{
			DelayedReset(); //Just to make sure
		}
	}

	/// <summary>
	/// Server ranks come from list order (i + 1), not from the parsed rank field. Daily and global
	/// lists use different rank colors.
	/// </summary>
	public void LoadHttpEntries(bool _loadDaily)
	{
		ClearEntries();
		
		List<ScoreEntry> _scoreEntryList;

		if(_loadDaily == true)
		{
			_scoreEntryList = scoreEntries.GetDailyScoreEntryList();
		}
		else
		{
			_scoreEntryList = scoreEntries.GetGlobalScoreEntryList();
		}

		if(_scoreEntryList.Count > 0)
		{
			int i = 0;
			foreach (ScoreEntry scoreEntry in _scoreEntryList)
			{
				GameObject _scoreEntryObject = (GameObject)Instantiate(Resources.Load("ScoreListEntry"), Vector3.zero, Quaternion.identity);
				_scoreEntryObject.name = i + "HttpScoreEntry(" + scoreEntry.name+")";
				listedObjects.Add(_scoreEntryObject);
				_scoreEntryObject.transform.parent = gameObject.transform;
				_scoreEntryObject.transform.localPosition = Vector3.zero;
				_scoreEntryObject.transform.localScale = Vector3.one;

				UIScoreListEntry tempScoreEntry = _scoreEntryObject.GetComponent<UIScoreListEntry>();
				tempScoreEntry.spriteCharacter.spriteName = GetSpriteNameFromID(scoreEntry.character);
				tempScoreEntry.labelName.text = "[D445D4]" + scoreEntry.name;
				tempScoreEntry.labelScore.text = "[33FF33]SCORE:[-] [FF3333]" + scoreEntry.score + "[-]";

				if(_loadDaily == true)
				{
					tempScoreEntry.labelRank.text = "[00D0FF]#" + (i + 1);
					tempScoreEntry.labelRankText.text = "[00D0FF]Rank";
				}
				else
				{
					tempScoreEntry.labelRank.text = "[C07DFF]#" + (i + 1);
					tempScoreEntry.labelRankText.text = "[C07DFF]Rank";
				}

				tempScoreEntry.labelPickups.text = "[FF3333]" + scoreEntry.pickupsCollected + "[-]";
				tempScoreEntry.labelEnemies.text = "[FF3333]" + scoreEntry.enemies + "[-]";
				tempScoreEntry.labelCombo.text = "[FF3333]" + scoreEntry.longestCombo + "[-]";
				tempScoreEntry.labelPowerups.text = "[FF3333]" + scoreEntry.powerupsCollected + "[-]";
				tempScoreEntry.labelDistance.text = "[FF3333]" + scoreEntry.distanceTravelled + "px[-]";
				tempScoreEntry.labelComboTime.text = "[FF3333]" + scoreEntry.longestComboTime + "s[-]";

				i++;

				// Marks rows whose phone id matches this device's identifier, so the player's own
				// entries stand out.
				if(scoreEntry.phoneid == SystemInfo.deviceUniqueIdentifier)
				{
					tempScoreEntry.OwnRankObject.SetActive(true);
				}

				UISprite[] _uiSprites = _scoreEntryObject.GetComponentsInChildren<UISprite>();

				for(int j = 0; j < _uiSprites.Length; j++)
				{
					float _baseAlpha = _uiSprites[j].color.a;
					
					TweenAlpha _ta = _uiSprites[j].gameObject.AddComponent<TweenAlpha>();
					_ta.duration = 0.5f;
					_ta.ignoreTimeScale = true;
					_ta.style = UITweener.Style.Once;
					_ta.method = UITweener.Method.EaseInOut;
					_ta.from = 0f;
					_ta.to = _baseAlpha;
				}
				
				UILabel[] _uiLabels = _scoreEntryObject.GetComponentsInChildren<UILabel>();
				
				for(int k = 0; k < _uiLabels.Length; k++)
				{
					float _baseAlpha = _uiLabels[k].color.a;
					
					TweenAlpha _ta = _uiLabels[k].gameObject.AddComponent<TweenAlpha>();
					_ta.duration = 0.5f;
					_ta.ignoreTimeScale = true;
					_ta.style = UITweener.Style.Once;
					_ta.method = UITweener.Method.EaseInOut;
					_ta.from = 0f;
					_ta.to = _baseAlpha;
				}
			}
		}
		else //No entries or no internet
		{
			// The no-internet placeholder appears only when GetHasInternetConnection is false.
			// That flag comes from the last daily load, so it also decides the global list's
			// placeholder.
			GameObject _noScoreEntryObject;

			if(scoreEntries.GetHasInternetConnection() == true)
			{
				_noScoreEntryObject = (GameObject)Instantiate(Resources.Load("ScoreListEntryNoHighscore"), Vector3.zero, Quaternion.identity);
			}
			else
			{
				_noScoreEntryObject = (GameObject)Instantiate(Resources.Load("ScoreListEntryNoInternet"), Vector3.zero, Quaternion.identity);
			}

			listedObjects.Add(_noScoreEntryObject);
			_noScoreEntryObject.transform.parent = gameObject.transform;
			_noScoreEntryObject.transform.localPosition = Vector3.zero;
			_noScoreEntryObject.transform.localScale = Vector3.one;
			
			UISprite[] _uiSprites = _noScoreEntryObject.GetComponentsInChildren<UISprite>();
			
			for(int j = 0; j < _uiSprites.Length; j++)
			{
				float _baseAlpha = _uiSprites[j].color.a;
				
				TweenAlpha _ta = _uiSprites[j].gameObject.AddComponent<TweenAlpha>();
				_ta.duration = 0.5f;
				_ta.ignoreTimeScale = true;
				_ta.style = UITweener.Style.Once;
				_ta.method = UITweener.Method.EaseInOut;
				_ta.from = 0f;
				_ta.to = _baseAlpha;
			}
			
			UILabel[] _uiLabels = _noScoreEntryObject.GetComponentsInChildren<UILabel>();
			
			for(int k = 0; k < _uiLabels.Length; k++)
			{
				float _baseAlpha = _uiLabels[k].color.a;
				
				TweenAlpha _ta = _uiLabels[k].gameObject.AddComponent<TweenAlpha>();
				_ta.duration = 0.5f;
				_ta.ignoreTimeScale = true;
				_ta.style = UITweener.Style.Once;
				_ta.method = UITweener.Method.EaseInOut;
				_ta.from = 0f;
				_ta.to = _baseAlpha;
			}
		}

		DelayedAnchor ();

		ResetTable(); //Set to default position
	}

	/// <summary>
	/// Destroy is deferred, so old rows stay in the hierarchy until the current update ends, while
	/// the list is emptied at once.
	/// </summary>
	private void ClearEntries()
	{
		foreach (GameObject obj in listedObjects)
		{
			Destroy(obj);
		}
		listedObjects.Clear();
	}

	private string GetSpriteNameFromID(int _characterID)
	{
		// Example: character 3 gives the sprite name "player3".
		return "player" + _characterID + "";
	}

	public void Button_ClickedHighscore()
	{
	}
}
