/*
 * Fades an audio source linearly from its volume at the Fade call to silence over a duration, then
 * pins it at zero.
 */
using UnityEngine;

public class SoundVolumeFade : MonoBehaviour 
{

	public AudioSource audioSource;

	private bool fade = false;
	private float baseVolume;
	private float timer;
	private float duration;

	public void Fade(float _duration)
	{
		baseVolume = audioSource.volume;
		duration = _duration;
		timer = 0.0f;

		fade = true;
	}

	void Update()
	{
		if(!fade)
		{
			return;
		}

		timer += Time.deltaTime;
		// For example, base 0.8, duration 2 and timer 0.5 give 0.8 × 0.75 = 0.6.
		float t = 1.0f - (timer / duration);
		audioSource.volume = baseVolume * t;

		if ( timer >= duration )
		{
			fade = false;
			audioSource.volume = 0.0f;
		}
	}

}
