using UnityEngine;

/// <summary>
/// Small colour and vector helpers shared by the game's scripts.
/// </summary>
public static class TFTools {

	/// <summary>
	/// A colour from 0-255 channel values.
	/// </summary>
	public static Color ConvertToColor(float _r, float _g, float _b, float _a = 255f) {
		return new Color(ConvertFrom255(_r), ConvertFrom255(_g), ConvertFrom255(_b), ConvertFrom255(_a));
	}

	/// <summary>
	/// A 0-255 value on the 0-1 scale.
	/// </summary>
	public static float ConvertFrom255(float _value) {
		return _value / 255f;
	}

	/// <summary>
	/// Adds _step to _value and wraps the result into _min.._max, so 0.95 shifted by 0.1 in 0..1 is 0.05.
	/// </summary>
	public static float WrapValue(float _value, float _step, float _min, float _max) {
		float range = _max - _min;
		if (range <= 0f) {
			return _min;
		}
		float wrapped = (_value + _step - _min) % range;
		if (wrapped < 0f) {
			wrapped += range;
		}
		return _min + wrapped;
	}

	/// <summary>
	/// A random point around _center, up to _rangeX away on x and _rangeY on y; z is kept.
	/// </summary>
	public static Vector3 RandomVector(Vector3 _center, float _rangeX, float _rangeY) {
		return new Vector3(_center.x + Random.Range(-_rangeX, _rangeX), _center.y + Random.Range(-_rangeY, _rangeY), _center.z);
	}

	public static Color SetAlpha(float _alpha, Color _color) {
		return new Color(_color.r, _color.g, _color.b, _alpha);
	}

	/// <summary>
	/// A colour from "RRGGBB", fully opaque.
	/// </summary>
	public static Color HexToColor(string _hex) {
		int r = System.Convert.ToInt32(_hex.Substring(0, 2), 16);
		int g = System.Convert.ToInt32(_hex.Substring(2, 2), 16);
		int b = System.Convert.ToInt32(_hex.Substring(4, 2), 16);
		return ConvertToColor(r, g, b);
	}

	public static Vector3 NewVector3(float _x, float _y, float _z) {
		return new Vector3(_x, _y, _z);
	}

	public static Vector3 Vector3SetZ(Vector3 _vector, float _z) {
		return new Vector3(_vector.x, _vector.y, _z);
	}
}
