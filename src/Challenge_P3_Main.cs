/*
 * Tracks which of four corner triggers the player has reached and unlocks PLAYER4 once all four
 * are touched, in any order. Challenge_P3_Colliders reports corners by cornerID and reaches
 * GameLogic through GetGameLogic, which returns null until Start has run.
 */
using UnityEngine;

public class Challenge_P3_Main : MonoBehaviour {

	GameLogic gameLogic;

	public BoxCollider2D topLeft;
	public BoxCollider2D topRight;
	public BoxCollider2D bottomLeft;
	public BoxCollider2D bottomRight;

	bool touchedTL = false;
	bool touchedTR = false;
	bool touchedBL = false;
	bool touchedBR = false;

	// Use this for initialization
	void Start () {
		gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();
	}

	public void TouchedCorner(int _cornerID)
	{
		switch(_cornerID)
		{
		case 0: //top left
		{
			touchedTL = true;
			// Destroying the corner's object stops that corner from reporting again.
			Destroy(topLeft.gameObject);
		}
			break;
		case 1: //top right
		{
			touchedTR = true;
			Destroy(topRight.gameObject);
		}
			break;
		case 2: //bottom left
		{
			touchedBL = true;
			Destroy(bottomLeft.gameObject);
		}
			break;
		case 3: //bottom right
		{
			touchedBR = true;
			Destroy(bottomRight.gameObject);
		}
			break;
		default:
			{
			}
			break;

		}

		if(touchedTL && touchedTR && touchedBL && touchedBR)
		{
			// The challenge removes itself after unlocking, so the unlock is granted once per
			// instance.
			gameLogic.UnlockCharacter((int)PLAYERID.PLAYER4);
			Destroy(this.gameObject);
		}
	}

	public GameLogic GetGameLogic()
	{
		return gameLogic;
	}
}
