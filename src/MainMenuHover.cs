/*
 * Floats a menu sprite around a fixed point, moving x and y each frame by sine waves whose phases
 * advance at separate rates. Start detaches the sprite's anchors and defers capturing the base
 * position to LateStart. Update does nothing until LateStart has run.
 */
using UnityEngine;

public class MainMenuHover : MonoBehaviour {

	public GlobalScripts globalScripts;

	private Vector3 basePosition;
	private float hoverX;
	private float hoverY;

	public float hoverSpeedX;
	public float hoverSpeedY;
	public float hoverLimitX;
	public float hoverLimitY;

	private bool initialized = false;
	private float speedMod = 1;

	void Start () {
		// The tiny delay runs LateStart after Start has finished, so basePosition is read only
		// after the anchors below have been cleared.
		Invoke("LateStart", 0.0001f);
		hoverX = Random.Range(0.0f, Mathf.PI);
		hoverY = Random.Range(0.0f, Mathf.PI);

		globalScripts.GenerateRandomSeed();

		UISprite ui = gameObject.GetComponent<UISprite>();
		ui.topAnchor.target = null;
		ui.bottomAnchor.target = null;
		ui.leftAnchor.target = null;
		ui.rightAnchor.target = null;
		ui.ResetAnchors();
	}

	void Update () {
		if (!initialized) {
			return;
		}

		// The phase gains 0.2 rad/s on x and 0.5 rad/s on y, scaled by speedMod, plus the
		// inspector speeds. For example, speedMod 2 with hoverSpeedX 0 advances x by 0.4 rad/s.
		// Each offset stays within plus or minus its hover limit.
		hoverX += 0.2f * (Time.deltaTime * speedMod);
		hoverY += 0.5f * (Time.deltaTime * speedMod);

		hoverX += hoverSpeedX * Time.deltaTime;
		hoverY += hoverSpeedY * Time.deltaTime;

		float finalHoverX = Mathf.Sin(hoverX) * hoverLimitX;
		float finalHoverY = Mathf.Sin(hoverY) * hoverLimitY;

		gameObject.transform.position = new Vector3(basePosition.x + finalHoverX, basePosition.y + finalHoverY, gameObject.transform.position.z);
	}

	public void SetSpeedMod(float _speedMod) {
		speedMod = _speedMod;
	}

	private void LateStart() {
		basePosition = transform.position;
		initialized = true;
	}
}
