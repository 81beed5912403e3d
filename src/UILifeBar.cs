/*
 * Draws the player's lives as a row of hearts and spawns a floating effect over the heart that was
 * just lost. Start lays out the row once, and UpdateLifeBar is called with the current count
 * whenever lives change.
 */
using UnityEngine;

public class UILifeBar : MonoBehaviour {

    public UISprite[] lifeSpriteList;
    private int maxLife = 5;

	// Use this for initialization
	private void Start () {
        float heartSpace = 70;

        Vector3 gridLocatorPosition = GameObject.Find("BuffBaseGridLocator").transform.localPosition;
        // Centers the row: with 5 slots 70 apart the bar starts at -140, so the hearts land at
        // -140, -70, 0, 70 and 140. The height follows the BuffBaseGridLocator object.
        transform.localPosition = new Vector3(-(heartSpace * (maxLife - 1) / 2), gridLocatorPosition.y, 0);
		for(int i = 0;i < lifeSpriteList.Length;i++)
        {
            lifeSpriteList[i].transform.localPosition = new Vector3(i * heartSpace, 0, 0);
        }
	}

    public void UpdateLifeBar(int _lives, bool _lostLife)
    {
        // Walks all five slots, filling the first _lives and marking the rest lost.
        for (int i = 0; i < maxLife; i++)
        {
            if (i < _lives)
            {
                DisplayHeart(i, true);
            }
            else
            {
                DisplayHeart(i, false);
            }
        }

        if (_lostLife)
        {
			GameObject o = (GameObject)Instantiate(Resources.Load("Effects/FloatingLifePanel"), Vector3.zero, Quaternion.identity);
            o.transform.parent = GameObject.Find("Panel").transform;
            o.transform.localScale = Vector3.one;
            // The lost heart is at index _lives. Dropping to 3 lives puts the effect over the
            // fourth heart, at x -140 + 210 = 70.
            o.transform.localPosition = new Vector3(transform.localPosition.x + lifeSpriteList[_lives].transform.localPosition.x, transform.localPosition.y, 0);
            o.GetComponent<FloatingLife>().Initialize();
        }
    }

    private void DisplayHeart(int _index, bool _show)
    {
        if (_show)
        {
            lifeSpriteList[_index].spriteName = "gHeartFull";
        }
        else
        {
            lifeSpriteList[_index].spriteName = "gHeartLost";
        }
    }

    
}
