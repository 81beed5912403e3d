/*
 * Character-selection popup: Awake finds the global scripts and screen manager,
 * InitializePlayerSelect attaches it to the Panel, builds entries from saved unlock flags and
 * scales it in, DisableCharacterButtons fades it out and locks input, and the close button
 * destroys it and reenables the main menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISelectPlayer : MonoBehaviour
{
	public UISprite baseAnchor;
	private UIScreenManager screenManager;
	private UIPlayerEntries playerEntries;
	private GlobalScripts globalScripts;	
	private TweenScale ts;

	/// <summary>
	/// Includes the always-available character 0, so unlock flags are read for indices 1 to 8.
	/// </summary>
	private int numberOfCharacters = 9;

	public List<UIButton> buttonList = new List<UIButton>();

	public void InitializePlayerSelect()
	{
		transform.parent = GameObject.Find("Panel").transform;
		transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		gameObject.name = "PlayerSelect";	

		EventDelegate.Add(GameObject.Find("TiledSprite (Background+PSButton)").GetComponent<UIButton>().onClick, PlayerSelect_Button_Close);		
		playerEntries = GameObject.Find("BallListTable").GetComponent<UIPlayerEntries>();
		List<UIPlayerCharInfo> availableCharacters = LoadAvailableCharacters();
		// globalScripts must already be set by Awake, which Unity runs when an active object is
		// instantiated.
		playerEntries.CreateEntries(availableCharacters, globalScripts);

		// Pops the window in from zero to full scale over 0.15 seconds, ignoring time scale so it
		// animates even while the game is paused; RemoveTween deletes the component afterwards.
		ts = gameObject.AddComponent<TweenScale>();
		ts.duration = 0.15f;
		ts.ignoreTimeScale = true;
		ts.style = UITweener.Style.Once;
		ts.method = UITweener.Method.EaseInOut;
		ts.from = new Vector3(0.0f, 0.0f, 0.0f);
		ts.to = new Vector3(1.0f, 1.0f, 1.0f);	
		EventDelegate.Add(ts.onFinished, RemoveTween);
	}

	private List<UIPlayerCharInfo> LoadAvailableCharacters()
	{
		List<UIPlayerCharInfo> infoList = new List<UIPlayerCharInfo>();
		infoList.Add(new UIPlayerCharInfo(0, true));

		// Unlockables
		for(int i = 1; i < numberOfCharacters; i++)
		{
			// A missing key yields -1 and any value other than 1 counts as locked, e.g. a stored 0
			// or an absent key both give a locked entry.
			int unlocked = PlayerPrefs.GetInt("unlockedcharacter" + i, -1);  

			if(unlocked == 1)
			{
				infoList.Add(new UIPlayerCharInfo(i, true));
			}
			else
			{
				infoList.Add(new UIPlayerCharInfo(i, false));		
			}
		}
		
		return infoList;
	}

	private void RemoveTween()
	{
		Destroy(ts);
	}

	public void DisableCharacterButtons()
	{		
		globalScripts.TriggerFadeOutIntroMusic();
	
		screenManager.SetEnabledMainMenuIconButtons(false);	

		foreach(UIButton button in buttonList)
		{
			button.enabled = false;
		}

		UISprite[] sprites = gameObject.GetComponentsInChildren<UISprite>();

		// Each child sprite and label fades from its current alpha to 0 over half a second.
		for(int i = 0; i < sprites.Length; i++)
		{
			TweenAlpha tweenAlpha = sprites[i].gameObject.AddComponent<TweenAlpha>();
			tweenAlpha.duration = 0.5f;
			tweenAlpha.ignoreTimeScale = true;
			tweenAlpha.style = UITweener.Style.Once;
			tweenAlpha.method = UITweener.Method.EaseInOut;
			tweenAlpha.from = sprites[i].color.a;
			tweenAlpha.to = 0.0f;	
		}

		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>();

		for(int i = 0; i < labels.Length; i++)
		{
			TweenAlpha tweenAlpha = labels[i].gameObject.AddComponent<TweenAlpha>();
			tweenAlpha.duration = 0.5f;
			tweenAlpha.ignoreTimeScale = true;
			tweenAlpha.style = UITweener.Style.Once;
			tweenAlpha.method = UITweener.Method.EaseInOut;
			tweenAlpha.from = labels[i].color.a;
			tweenAlpha.to = 0.0f;
		}

		// Removing the scroll bar and the drag collider stops the list from being scrolled during
		// the fade.
		Destroy(GameObject.Find("Scroll Bar"));
		Destroy(GameObject.Find("SlicedSprite (Glow - Inner) + UIDrag").GetComponent<BoxCollider>());
	}

	public void PlayerSelect_Button_Close()
	{
		screenManager.EnableButtons(UIScreenManager.UIScreenEnum.MAINMENU, true);
		Destroy(gameObject);
		// This still runs because Destroy only removes the object at the end of the frame.
		screenManager.SetEnabledMainMenuIconButtons(true);
	}

	private void Awake()
	{	
		globalScripts = GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>();
		screenManager = globalScripts.gameObject.GetComponent<UIScreenManager>();
	}	
}
