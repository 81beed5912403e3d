/*
 * Any 2D trigger entry picks up the linked ball point, with all four flags set to true.
 */
using UnityEngine;

public class P3_BallCollision : MonoBehaviour 
{

	public BallPoint ballPoint;

	void OnTriggerEnter2D(Collider2D other) 
	{
		ballPoint.PickedUp(true, true, true, true);
	}

}
