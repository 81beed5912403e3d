/*
 * One character card in the select list; clicking an unlocked card starts a new game with that
 * character. Start registers the card's button with UISelectPlayer so all cards can be disabled
 * together, and Initialize sets whether the card can be clicked. Button_Click animates a copy of
 * the card, counts the play in PlayerPrefs and starts the scene transition.
 */
using UnityEngine;

public class UIPlayerEntry : MonoBehaviour {

    private UISelectPlayer selectPlayer;

    public UILabel labelName;
    public UILabel labelDescription;
    public UISprite spriteAvatar;
    public UISprite windowBG;
    public UIButton button;
    public BoxCollider boxCollider;

    public int id;
    public bool unlocked;
    /// <summary>
    /// Rank used by UIPlayerEntries: set on the prefab, then replaced by the computed rank.
    /// </summary>
    public int sortingID;

    public enum ListSortType
    {
        PROGRESSION,
		ALWAYSSHOW,
        HIDDEN
    }
    public ListSortType listSortType;

    public void Initialize(bool _unlocked)
    {
        unlocked = _unlocked;
		
		if (_unlocked)
		{
			button.enabled = true;
		}
		else 
		{
            button.enabled = false;
            // Locked cards also lose their collider, so they receive no clicks.
            boxCollider.enabled = false;
        } 

		EventDelegate.Add(button.onClick, Button_Click);
	}

    private GameObject selectionClone;

    public void Button_Click()
    {
        // A copy of the card flies to the left while the original is hidden. The copy's button is
        // disabled so it cannot be clicked again.
        GameObject go = (GameObject)Instantiate(gameObject);
        go.GetComponent<UIPlayerEntry>().button.isEnabled = false;
        go.transform.parent = GameObject.Find("Panel").transform;
        go.transform.localScale = Vector3.one;
        go.transform.position = transform.position;

        selectPlayer.DisableCharacterButtons();
        gameObject.SetActive(false);
       
        TweenPosition tp = go.AddComponent<TweenPosition>();
        tp.duration = 1.2f;
        tp.ignoreTimeScale = true;
        tp.style = UITweener.Style.Once;
        tp.method = UITweener.Method.EaseInOut;

        float grid = 980;
        tp.from = go.transform.localPosition;
        // The target x is a quarter of a 980-wide grid to the left, -245. The copy moves there
        // over 1.2 s while growing to 1.4 scale.
        tp.to = new Vector3(-(grid / 4), 0, 0);

        TweenScale ts = go.AddComponent<TweenScale>();
        ts.duration = 1.2f;
        ts.ignoreTimeScale = true;
        ts.style = UITweener.Style.Once;
        ts.method = UITweener.Method.EaseInOut;
        ts.from = new Vector3(1, 1, 1);
        ts.to = new Vector3(1.4f, 1.4f, 1.4f);

        GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>().destroyOnSceneSwitch.Add(go);

        // Counts how many times this character has been chosen, stored per ID.
        int tmpCount = PlayerPrefs.GetInt("charplayed" + id, 0);
        PlayerPrefs.SetInt("charplayed" + id, tmpCount + 1); 

        GlobalScripts gs = GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>();
        gs.characterID = id;
        gs.SceneTransition(GlobalScripts.TransitionTarget.NEWGAME);
    }

    private void Start()
    {
        // Must run before any click, since Button_Click uses selectPlayer.
        selectPlayer = GameObject.Find("PlayerSelect").GetComponent<UISelectPlayer>();
        selectPlayer.buttonList.Add(button);
    }

}
