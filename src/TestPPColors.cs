/*
 * On Start, derives a dimmer, less saturated, partly transparent start color for the assigned
 * particle system from its current one.
 */
using UnityEngine;

public class TestPPColors : MonoBehaviour {

	public ParticleSystem ps;

	// Use this for initialization
	void Start ()
	{
		HSBColor hsbCol = HSBColor.FromColor(ps.startColor);

		hsbCol.h = TFTools.WrapValue(hsbCol.h, 0.1f, 0.0f, 1.0f);
		hsbCol.s *= 0.8f;
		hsbCol.b *= 0.6f;

		Color newcol = HSBColor.ToColor(hsbCol);
		newcol.a = 0.7f;

		ps.startColor = newcol;
	}
}
