using UnityEngine;

public class AutoDestruct : MonoBehaviour {

	public float destructDelay ;

	// Use this for initialization
	void Start () {
		// Destroys this object destructDelay seconds after Start runs.
		Destroy(gameObject, destructDelay);
	}
}
