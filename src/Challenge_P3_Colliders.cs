using UnityEngine;

public class Challenge_P3_Colliders : MonoBehaviour {

	public Challenge_P3_Main mainScript;
	public int cornerID;

	//top left 0
	//top right 1
	//bottom left 2
	//bottom right 3
	
	void OnTriggerEnter2D( Collider2D other )
	{
		
		// Compares against the exact player object, so other colliders never count as touching a
		// corner.
		if ( other.gameObject == mainScript.GetGameLogic().GetPlayerObject())
		{
			mainScript.TouchedCorner(cornerID);
		}
	}

}
