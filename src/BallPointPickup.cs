/*
 * Reports a pickup to ballPoint when a Player-tagged object enters this trigger.
 */
using UnityEngine;

public class BallPointPickup : MonoBehaviour {

	public BallPoint ballPoint;

	void OnTriggerEnter2D( Collider2D other )
	{

		if ( other.gameObject.tag == "Player")
		{
			ballPoint.PickedUp(true, true, true, true);
		}
	}
}
