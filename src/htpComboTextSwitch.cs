/*
 * Alternates a label between two lines of text. After duration seconds a switch starts: the label
 * fades to transparent, its text swaps, then it fades back in. The timer resumes only once the
 * fade-in ends.
 */
using UnityEngine;

public class htpComboTextSwitch : MonoBehaviour
{
		public UILabel label;
		private float timer;
		public float duration;
		private bool isSwitching;
		private float colorTimer;
		public float colorDuration;

		private string textA = "[FFFF44]Extra Score[-]!";
		private string textB = "[AA7766]More Control[-]!";
		private bool showTextA = true;
		private bool fadeOut = true;

		// Update is called once per frame
		private void Update ()
		{
				// We're not switching so update the timer!
				if (!isSwitching) {
						timer += Time.deltaTime;
				}

				if (timer > duration && !isSwitching) {
						timer = 0.0f;
						isSwitching = true;

						// The flag flips now, but the text itself changes only when the fade-out
						// completes.
						if (showTextA == true) {
								showTextA = false;
						} else {
								showTextA = true;
						}
				}

				if (isSwitching) {
						if (fadeOut) {
								FadeOut ();
						} else {
								FadeIn ();
						}
				}
		}

		private void FadeOut ()
		{
				colorTimer += Time.deltaTime;
				// Doubling makes each fade finish in half of colorDuration, e.g. 1 s gives 0.5 s
				// out and 0.5 s in; Lerp starts from the current colour each frame, so alpha eases
				// rather than moving linearly.
				float lerp = (colorTimer * 2) / colorDuration;

				label.color = Color.Lerp (label.color, new Color (label.color.r, label.color.g, label.color.b, 0.0f), lerp);

				if (lerp >= 1.0f) {
						colorTimer = 0.0f;
						fadeOut = false;

						if (showTextA) {
								label.text = textA;
						} else {
								label.text = textB;
						}
				}
		}

		private void FadeIn ()
		{
				colorTimer += Time.deltaTime;
				float lerp = (colorTimer * 2) / colorDuration;
		
				label.color = Color.Lerp (label.color, new Color (label.color.r, label.color.g, label.color.b, 1.0f), lerp);

				if (lerp >= 1.0f) {
						isSwitching = false;
						colorTimer = 0.0f;
						fadeOut = true;
				}
		}
}
