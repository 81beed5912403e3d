/*
 * Builds the scrolling character-select list from a list of character IDs and unlock flags.
 * CreateEntries loads one prefab per character and works out a rank for each entry: unlocked, next
 * challenge, always shown, locked or hidden. It writes that rank into each object's name and fills
 * locked entries with challenge or hidden text. It also records the next character to unlock in
 * GlobalScripts and removes unlocked progression characters from its progression list. The table
 * is repositioned shortly after creation, and again if any entry ends up out of place.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Pair of character ID and unlock flag passed into CreateEntries.
/// </summary>
public class UIPlayerCharInfo {
    public int id;
    public bool unlocked;

    public UIPlayerCharInfo(int _id, bool _unlocked)
    {
        id = _id;
        unlocked = _unlocked;
    }
}

public class UIPlayerEntries : MonoBehaviour {

    private class DisplayInfo{
        public int sortingID;
        public bool isNextInProgression;
    }

    public UITable uiTable;
    public UIScrollBar uiScrollBar;
    public UIAnchor uiAnchor;

    /// <summary>
    /// Every instantiated entry object, kept for parenting and for the transform check.
    /// </summary>
    List<GameObject> entryList = new List<GameObject>();

    public void CreateEntries(List<UIPlayerCharInfo> _characterList, GlobalScripts _globalScripts)
    {      
        int nextProgress = -1;


        // Loading of the player entry prefabs and storing them in a tmp list afterwards
        List<UIPlayerEntry> entrySortList = new List<UIPlayerEntry>();
        // Unlocked characters come first, as SortList orders them.
        foreach (UIPlayerCharInfo charInfo in SortList(_characterList))
        {
            GameObject go = null;
			go = (GameObject)Instantiate(Resources.Load("CharacterEntries/player" + charInfo.id + ""), Vector3.zero, Quaternion.identity);
            
            if(go != null)
            {
                UIPlayerEntry pe = go.GetComponent<UIPlayerEntry>();
                pe.id = charInfo.id;
                pe.Initialize(charInfo.unlocked);
                entrySortList.Add(pe);
                entryList.Add(go);
            }
        }


        // Get progress index (0 or higher = next if locked character with progression)
        int progressionIndex = GetProgressionIndex(entrySortList, _globalScripts);

        // Iterate all entries, set the appropiate values depending on their unlocked state, progressive state or if the id is equal to the current progressionIndex
        int index = 0;
        // GetProgressionIndex has just read the prefab sortingID values. Each entry's sortingID is
        // replaced by its computed rank only at the end of this loop, so that order must hold.
        foreach (UIPlayerEntry peTmp in entrySortList)
        {
            int sortingID = GetSortingID(peTmp, progressionIndex);

            // Pads to three digits so names compare as text in rank order: 7 becomes 007, 42
            // becomes 042 and 104 stays 104. Ranks above 1000 belong to hidden entries, which are
            // deactivated below.
            string newName = string.Empty;
            if (sortingID < 10)
            {
                newName = "00" + sortingID;
            }
            else if (sortingID > 9 && sortingID < 100)
            {
                newName = "0" + sortingID;
            }
            else
            {
                newName = "" + sortingID;
            }

            // The loop index follows the rank, so entries with equal ranks still get distinct
            // names.
            peTmp.gameObject.name = newName + "PlayerCharacter" + index;

            // 101 to 299 covers the next progression character (+100) and locked always-show
            // entries (+200); both show their challenge.
            if (sortingID > 100 && sortingID < 300)
            {
                SetLockedDescription(peTmp);
            }

            // Only the next progression character lands in 101 to 199, and its ID becomes
            // nextProgress.
            if(sortingID > 100 && sortingID < 200)
            {
                nextProgress = peTmp.id;
            }

            // Other locked progression characters (+300) only say that more characters must be
            // unlocked.
            if (sortingID > 300 && sortingID < 1000)
            {
                SetHiddenDescription(peTmp);
            }
            // Hidden locked characters (+1001) are not shown at all.
            if (sortingID > 1000)
            {
                peTmp.gameObject.SetActive(false);
            }
            peTmp.sortingID = sortingID;
            index++;
        }

        // Add all UIPlayerEntry entries to the uiTable and pos/scale them
        foreach (GameObject entryObject in entryList)
        {
            // Each entry is put at the table's origin with unit scale; the table places it when it
            // repositions.
            entryObject.transform.parent = gameObject.transform;
            entryObject.transform.localPosition = Vector3.zero;
            entryObject.transform.localScale = new Vector3(1, 1, 1);
        }

        DelayedAnchor();
        // After 0.1 s the table is repositioned again, and CheckTransforms runs at the same time
        // to catch misplaced entries.
        Invoke("DelayedReset", 0.1f);
        Invoke("CheckTransforms", 0.1f);

        _globalScripts.nextProgressionCharacter = nextProgress;
    }





    private void DelayedAnchor()
    {
        uiAnchor.enabled = true;
    }


    /// <summary>
    /// Public hook that re-lays out the table after 0.01 s.
    /// </summary>
    public void ResetTable()
    {
        Invoke("DelayedReset", 0.01f);
    }

    /// <summary>
    /// Repositions, scrolls to the top with a full-size bar, then repositions again once the scroll
    /// bar has updated.
    /// </summary>
    private void DelayedReset()
    {
        uiTable.Reposition();
        uiScrollBar.value = 0f;
        uiScrollBar.barSize = 1f;
        uiScrollBar.ForceUpdate();
        uiTable.Reposition();

        uiAnchor.enabled = true;
    }

    /// <summary>
    /// Treats an entry as misplaced if its y is above 10000 or its x lies outside 310 to 330, and
    /// resets the table once if any entry is.
    /// </summary>
    private void CheckTransforms()
    {
        bool needsReset = false;
        foreach (GameObject go in entryList)
        {
            if (go.transform.localPosition.y > 10000)
            {
                needsReset = true;
                break;
            }

            if (go.transform.localPosition.x < 310 || go.transform.localPosition.x > 330)
            {
                needsReset = true;
                break;
            }
        }

        if (needsReset)
        {
            DelayedReset();
        }
    }


    /// <summary>
    /// Shows a locked character's unlock challenge: purple title, black avatar silhouette, yellow
    /// text per ID (empty for unknown IDs) and a grey window.
    /// </summary>
    private void SetLockedDescription(UIPlayerEntry _playerEntry)
    {
        _playerEntry.labelName.text = "[941C94]CHALLENGE[-]";

        _playerEntry.spriteAvatar.color = Color.black;

        switch (_playerEntry.id)
        {
            default:
                _playerEntry.labelDescription.text = string.Empty;
                break;
            case 1:
                _playerEntry.labelDescription.text = "[FFFF00]In a single game, collect 5 Power Ups.[-]";
                break;
            case 2:
				_playerEntry.labelDescription.text = "[FFFF00]In a single game, get a Combo of 15.[-]";
                break;
            case 3:
                _playerEntry.labelDescription.text = "[FFFF00]What could it be?[-]";
                break;
            case 4:
                _playerEntry.labelDescription.text = "[FFFF00]In a single game, pop 25 Grumpies.[-]";
                break;
            case 5:
                _playerEntry.labelDescription.text = "[FFFF00]In a single game, collect 5 Melons.[-]";
                break;
            case 6:
                _playerEntry.labelDescription.text = "[FFFF00]Get a daily Highscore.[-]";
                break;
            case 7:
                _playerEntry.labelDescription.text = "[FFFF00]In a single game, collect a Grape.[-]";
                break;
            case 8:
                _playerEntry.labelDescription.text = "[FFFF00]In a single game, collect one of each Power Up.[-]";
                break;
        }

        _playerEntry.windowBG.color = TFTools.ConvertToColor(135, 130, 125);
    }

    /// <summary>
    /// Like SetLockedDescription, but hides the challenge behind a red notice.
    /// </summary>
    private void SetHiddenDescription(UIPlayerEntry _playerEntry)
    {
        _playerEntry.labelName.text = "[941C58]LOCKED[-]";

        _playerEntry.spriteAvatar.color = Color.black;

        _playerEntry.labelDescription.text = "[FF3333]Unlock more characters to view challenge.[-]";

        _playerEntry.windowBG.color = TFTools.ConvertToColor(135, 130, 125);
    }






    // Linq Funcs
    private List<UIPlayerCharInfo> SortList(List<UIPlayerCharInfo> _list)
    {
        // OrderByDescending on a bool puts true before false. The sort is stable, so unlocked
        // characters lead and each group keeps its input order.
        return _list.OrderByDescending(x => x.unlocked).ToList();
    }

    /// <summary>
    /// Returns the lowest prefab sortingID among locked progression characters, or 9999 if there
    /// are none. As a side effect, it removes unlocked progression characters from the
    /// GlobalScripts progression list.
    /// </summary>
    private int GetProgressionIndex(List<UIPlayerEntry> entrySortList, GlobalScripts _globalScripts)
    {
        int prog = 9999;
        foreach (UIPlayerEntry tmp in entrySortList)
        {
            if (tmp.listSortType == UIPlayerEntry.ListSortType.PROGRESSION)
            {
                if (!tmp.unlocked)
                {
                    if (tmp.sortingID < prog)
                    {
                        prog = tmp.sortingID;
                    }
                }
                else
                {
                    _globalScripts.GetProgressionList().Remove(tmp.id);
                }
            }
        }

        return prog;
    }

    /// <summary>
    /// Maps an entry to its rank. Unlocked entries keep their sortingID. Locked progression entries
    /// get +100 if next in line, else +300. Locked always-show entries get +200 and locked hidden
    /// entries +1001. Example: a locked progression entry with sortingID 4 that is the lowest such
    /// entry gets 104.
    /// </summary>
    private int GetSortingID(UIPlayerEntry _entry, int _progressionIndex)
    {
        if(!_entry.unlocked)
        {
            if(_entry.listSortType == UIPlayerEntry.ListSortType.PROGRESSION)
            {
                if (_entry.sortingID == _progressionIndex)
                {
                    return _entry.sortingID + 100;
                }
                else
                {
                    return _entry.sortingID + 300;
                }
            }
            else if(_entry.listSortType == UIPlayerEntry.ListSortType.ALWAYSSHOW)
            {
                return _entry.sortingID + 200;
            }
            else if (_entry.listSortType == UIPlayerEntry.ListSortType.HIDDEN)
            {
                return _entry.sortingID + 1001;
            }
        }
        else
        {
            return _entry.sortingID;
        }

        // Reached only for a locked entry whose sort type is none of the three listed.
        return 0;
    }

}
