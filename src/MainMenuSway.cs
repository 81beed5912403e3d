/*
 * Rocks the object about its z axis. The angle, in degrees, follows a sine of a phase that starts
 * at a random point in [0, π).
 */
using UnityEngine;

public class MainMenuSway : MonoBehaviour {

	private float swayValue;

	public float swaySpeed;
	public float swayLimit;

	void Start () {
		swayValue = Random.Range(0.0f, Mathf.PI);
	}

	void Update () {
		swayValue += swaySpeed * Time.deltaTime;

		float finalSway = Mathf.Sin(swayValue) * swayLimit;

		gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, finalSway));
	}
}
