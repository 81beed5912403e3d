/*
 * Swings the object's z rotation between −rotationAmount and +rotationAmount degrees while keeping
 * x and y; for example, a speed of π gives one swing cycle every 2 s.
 */
using UnityEngine;

public class SinRotation : MonoBehaviour 
{

	public float rotationSpeed;
	public float rotationAmount;

    public bool enabled = true;

	private float rotation = 0.0f;

	void Update()
	{
		if ( enabled )
		{
			rotation += rotationSpeed * Time.deltaTime;

			this.gameObject.transform.rotation = Quaternion.Euler(
				this.gameObject.transform.eulerAngles.x,
				this.gameObject.transform.eulerAngles.y,
				Mathf.Sin(rotation) * rotationAmount);
		}
	}

}
