/*
 * Places comboAmount effects in a ring around this object and spins them. Each AddCombo respaces
 * the existing effects evenly and puts the new one in the gap at the first step angle. FixedUpdate
 * orbits them around the centre and resets their rotation to identity.
 */
using UnityEngine;
using System.Collections.Generic;

public class htpPlayerCombo : MonoBehaviour
{
		public float rotationSpeed; // The speed at which the fx emitters are moving around the player
		public float distance;
		public float scale;
		public int comboAmount;

		private List<ComboObject> comboList = new List<ComboObject> ();

		private class ComboObject
		{
				public GameObject comboObject;
		}

		private void Start ()
		{
				for (int i = 0; i < comboAmount; i++) {
						AddCombo ();
				}
		}

		public void AddCombo ()
		{
				GameObject comboObject = (GameObject)Instantiate (Resources.Load ("Effects/htpComboPointFx"), Vector3.zero, Quaternion.identity);
				comboObject.transform.parent = transform;
				comboObject.transform.localScale = new Vector3 (scale, scale, 1.0f);

				// Position before rotation
				float angle = UpdateRotations ();
				// With no earlier effects the angle is 0, so the first sits straight above the
				// centre at the given distance.
				comboObject.transform.localPosition = new Vector3 (Mathf.Sin (Mathf.Deg2Rad * angle) * distance, Mathf.Cos (Mathf.Deg2Rad * angle) * distance, -0.089f);

				ComboObject obj = new ComboObject ();
				obj.comboObject = comboObject;
				comboList.Add (obj);
		}

		private void FixedUpdate ()
		{
				foreach (ComboObject obj in comboList) {
						obj.comboObject.transform.RotateAround (transform.position, Vector3.forward, rotationSpeed * Time.deltaTime);
						obj.comboObject.transform.rotation = Quaternion.Euler (new Vector3 (0.0f, 0.0f, 0.0f));
				}
		}

		private float UpdateRotations ()
		{
				float deg = 0;

				if (comboList.Count > 0) {
						int slotCount = comboList.Count + 1;
						// With 3 existing effects the step is 360 / 4 = 90.
						deg = 360f / slotCount;
						int i = 1;

						foreach (ComboObject obj in comboList) {
								i++;
								// Starting i at 2 leaves the first step for the new effect: two
								// existing effects move to 240 and 360 degrees and the new one
								// takes 120. These fixed angles discard the orbit FixedUpdate had
								// applied.
								obj.comboObject.transform.localPosition = new Vector3 (Mathf.Sin (Mathf.Deg2Rad * (deg * i)) * distance, Mathf.Cos (Mathf.Deg2Rad * (deg * i)) * distance, obj.comboObject.transform.localPosition.z);
						}
				}

				return deg;
		}
}
