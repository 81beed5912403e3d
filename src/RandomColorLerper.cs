/*
 * Cycles a sprite through random colors. It idles for a random time, then blends from its current
 * color to a new random one over a random duration, and repeats. Update switches between these two
 * phases using one timer that is reset at each switch.
 */
using UnityEngine;

public class RandomColorLerper : MonoBehaviour {

	private GlobalScripts gs;

	public UISprite targetSprite;

	public float lerpMin;
	public float lerpMax;
	public float idleMin;
	public float idleMax;

	public float redMin;
	public float redMax;
	public float greenMin;
	public float greenMax;
	public float blueMin;
	public float blueMax;

	private float lerpDuration;
	private float idleDuration;
	private float timer;
	private bool isLerping = false;
	private Color targetColor;
	private Color baseColor;

	void Update () {
		timer += Time.deltaTime;

		if (isLerping) {
			// Color.Lerp clamps time to 1, so a frame that overshoots lands exactly on targetColor
			// before the phase ends.
			float time = timer/lerpDuration;
			targetSprite.color = Color.Lerp(baseColor, targetColor, time);

			if (time >= 1.0f) {
				isLerping = false;
				timer = 0.0f;
				gs.GenerateRandomSeed();
				idleDuration = Random.Range(idleMin, idleMax);
			}
		}
		else if (timer >= idleDuration) {
			// idleDuration starts at 0, so the very first Update already begins a blend.
			isLerping = true;
			timer = 0.0f;
			gs.GenerateRandomSeed();
			lerpDuration = Random.Range(lerpMin, lerpMax);
			baseColor = targetSprite.color;
			targetColor = GetRandomColor();
		}
	}

	void Start () {
		gs = GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>();
		gs.GenerateRandomSeed();
		targetSprite.color = GetRandomColor();
	}

	private Color GetRandomColor() {
		gs.GenerateRandomSeed();
		float red = Random.Range(redMin, redMax);
		gs.GenerateRandomSeed();
		float green = Random.Range(greenMin, greenMax);
		gs.GenerateRandomSeed();
		float blue = Random.Range(blueMin, blueMax);
		gs.GenerateRandomSeed();
		return new Color(red, green, blue);
	}
}
