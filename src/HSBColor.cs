/*
 * Converts colours between Unity's RGB `Color` and hue, saturation and brightness. `FromColor`
 * takes a colour apart, and `ToColor` rebuilds it after the caller has changed the fields.
 */
using UnityEngine;

/// <summary>
/// A colour as hue, saturation and brightness (all 0 to 1) plus alpha, for shifting hues and
/// fading saturation. ToColor wraps the hue and clamps saturation and brightness into 0 to 1.
/// </summary>
public struct HSBColor {
	public float h;
	public float s;
	public float b;
	public float a;

	public static HSBColor FromColor(Color _color) {
		HSBColor hsb = new HSBColor();
		float max = Mathf.Max(_color.r, Mathf.Max(_color.g, _color.b));
		float min = System.Math.Min(_color.r, System.Math.Min(_color.g, _color.b));
		float delta = max - min;
		hsb.b = max;
		hsb.s = max > 0f ? delta / max : 0f;
		hsb.a = _color.a;
		// A grey colour (delta 0) keeps hue 0.
		if (delta > 0f) {
			float sector;
			if (max == _color.r) {
				sector = (_color.g - _color.b) / delta;
			} else if (max == _color.g) {
				sector = 2f + (_color.b - _color.r) / delta;
			} else {
				sector = 4f + (_color.r - _color.g) / delta;
			}
			hsb.h = sector / 6f;
			// The sector is negative when red is largest and blue exceeds green: for example, (1,
			// 0, 0.5) gives -0.5, so h is about -0.083 and becomes 0.917.
			if (hsb.h < 0f) {
				hsb.h += 1f;
			}
		}
		return hsb;
	}

	public static Color ToColor(HSBColor _hsb) {
		// Keeps only the fractional part of the hue, so 1.25 becomes 0.25 and -0.25 becomes 0.75.
		float hue = _hsb.h - (float)System.Math.Floor(_hsb.h);
		float sat = Mathf.Clamp01(_hsb.s);
		float bri = Mathf.Clamp01(_hsb.b);
		float sector = hue * 6f;
		// The `% 6` turns a sector that rounds up to 6 back into sector 0, which is red.
		int i = (int)sector % 6;
		float f = sector - (int)sector;
		float p = bri * (1f - sat);
		float q = bri * (1f - sat * f);
		float t = bri * (1f - sat * (1f - f));
		switch (i) {
			case 0: return new Color(bri, t, p, _hsb.a);
			case 1: return new Color(q, bri, p, _hsb.a);
			case 2: return new Color(p, bri, t, _hsb.a);
			case 3: return new Color(p, q, bri, _hsb.a);
			case 4: return new Color(t, p, bri, _hsb.a);
			default: return new Color(bri, p, q, _hsb.a);
		}
	}

	public Color ToColor() {
		return ToColor(this);
	}
}
