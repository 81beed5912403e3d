/*
 * Sets the particle start colour from a given colour, with saturation cut to 90% and hue nudged by
 * 0.01 to 0.05 in a random direction. Emit only sets the colour.
 */
using UnityEngine;

public class ScoreFx : MonoBehaviour 
{

    public ParticleSystem particleSystem;

	void Start()
	{
		this.transform.localScale = Vector3.one;
	}

    public void Emit(Color _color)
    {
        HSBColor _hsbColor = HSBColor.FromColor(_color);
        _hsbColor.s = _hsbColor.s * 0.9f;

        // Integer Range excludes the max, so this is 0 or 1.
        int hueDirection = UnityEngine.Random.Range(0, 2);
        float _hueVariation = 0.0f;

        if (hueDirection == 0)
        {
            _hueVariation = UnityEngine.Random.Range(-0.01f, -0.05f);
        }
        else
        {
            _hueVariation = UnityEngine.Random.Range(0.01f, 0.05f);
        }

        _hsbColor.h = _hsbColor.h + _hueVariation;
        particleSystem.startColor = HSBColor.ToColor(_hsbColor);
	}
}
