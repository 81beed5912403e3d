/*
 * Plays three looping music layers on one object and mixes them by volume. Start creates the
 * sources and loads their clips stopped, and TriggerStartMusic starts them together from time zero
 * so they stay in step. Volume changes go through at most one FadeEffect per layer, which Update
 * advances each frame and drops when done. Muting clears every fade and zeroes every layer;
 * unmuting during play restores levels from the combo and power-up state.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicManager : MonoBehaviour 
{
	public enum MusicLayer
	{
		mainMusic,
		combo,
		powerUp
	}

	private GlobalScripts globalScripts;

	private AudioSource asMainMusic;
	private AudioSource asCombo;
	private AudioSource asPowerUp;

	private FadeEffect asMainFE = null;
	private FadeEffect asComboFE = null;
	private FadeEffect asPowerUpFE = null;

	/// <summary>
	/// Holds all three sources so that pitch, mute and start apply to each layer alike.
	/// </summary>
	private List<AudioSource> asList = new List<AudioSource>();

	void Start()
	{
		globalScripts = GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>();

		asMainMusic = this.gameObject.AddComponent<AudioSource>();
		asMainMusic.clip = Resources.Load("Music/BGM_MAINMUSIC") as AudioClip;
		asList.Add(asMainMusic);

		asCombo = this.gameObject.AddComponent<AudioSource>();
		asCombo.clip = Resources.Load("Music/BGM_MAXCOMBO") as AudioClip;
		asList.Add(asCombo);

		asPowerUp = this.gameObject.AddComponent<AudioSource>();
		asPowerUp.clip = Resources.Load("Music/BGM_POWERUP") as AudioClip;
		asList.Add(asPowerUp);

		foreach( AudioSource audioSource in asList )
		{
			audioSource.loop = true;
			audioSource.Stop();
		}
	}

	public void TriggerStartMusic()
	{
		asMainMusic.volume = 0.5f;
		asCombo.volume = 0.0f;
		asPowerUp.volume = 0.15f;

		foreach( AudioSource audioSource in asList )
		{
			// Every layer restarts silent at pitch 0.99, and later fades or unmuting raise the
			// volumes.
			audioSource.volume = 0.0f;
			audioSource.pitch = 0.99f;
			audioSource.time = 0.0f;
			audioSource.Play();
		}		
	}

	public void SetMusicPitch(float _pitch)
	{
		foreach( AudioSource audioSource in asList )
		{
			audioSource.pitch = _pitch;
		}
	}

	public void SetMusicMuted(bool _muted)
	{
		if ( _muted )
		{
			asMainFE = null;
			asComboFE = null;
			asPowerUpFE = null;

			foreach( AudioSource audioSource in asList )
			{
				audioSource.volume = 0.0f;
			}
		}
		else
		{
			if ( globalScripts.GetGameState() == GlobalScripts.GameState.INGAME )
			{
				asMainMusic.volume = 0.5f;

				GameLogic gameLogic = GameObject.Find("GameScripts").GetComponent<GameLogic>();
				int _combo = gameLogic.GetCombo().GetCombo();
				int _maxCombo = gameLogic.GetCombo().GetMaxCombo();

				// The combo layer scales with combo progress up to 0.4; for example, combo 5 of
				// max 10 gives 0.5 × 0.4 = 0.2.
				asCombo.volume = ((float)_combo / (float)_maxCombo) * 0.4f;

				if ( gameLogic.GetPowerUpLogic().GetIsPowerUpEnabled() )
				{
					asPowerUp.volume = 0.5f;
				}
				else
				{
					asPowerUp.volume = 0.15f;
				}
			}
		}
	}

	public void CreateFadeEffect(MusicLayer _musicLayer, float _targetVolume, float _duration)
	{
		// Fades are refused while muted, so they cannot raise a silenced layer.
		if ( globalScripts.soundManager.GetIsMusicMuted() )
		{
			return;
		}

		switch( _musicLayer )
		{
			// A new fade replaces any running one on the same layer and starts from that layer's
			// current volume.
			case MusicLayer.mainMusic: 		asMainFE = new FadeEffect(asMainMusic, _targetVolume, _duration);		break;
			case MusicLayer.combo: 			asComboFE = new FadeEffect(asCombo, _targetVolume, _duration);			break;
			case MusicLayer.powerUp: 		asPowerUpFE = new FadeEffect(asPowerUp, _targetVolume, _duration); 		break;
		}
	}

	void Update()
	{
		UpdateFadeEffects();
	}

	void UpdateFadeEffects()
	{
		if ( asMainFE != null )
		{
			if ( asMainFE.GetIsDone() )
			{
				asMainFE = null;
			}
			else
			{
				asMainFE.Update();
			}
		}

		if ( asComboFE != null )
		{
			if ( asComboFE.GetIsDone() )
			{
				asComboFE = null;
			}
			else
			{
				asComboFE.Update();
			}
		}

		if ( asPowerUpFE != null )
		{
			if ( asPowerUpFE.GetIsDone() )
			{
				asPowerUpFE = null;
			}
			else
			{
				asPowerUpFE.Update();
			}
		}
	}

	/// <summary>
	/// Linear volume ramp in scaled time, from the volume at creation to a target over a duration.
	/// </summary>
	private class FadeEffect
	{
		private bool isDone;
		private float timer;
		private float duration;
		private float targetVolume;
		private float sourceVolume;
		AudioSource audioSource;

		public FadeEffect(AudioSource _audioSource, float _targetVolume, float _duration)
		{
			audioSource = _audioSource;
			targetVolume = _targetVolume;
			duration = _duration;

			sourceVolume = audioSource.volume;
		}

		public void Update()
		{
			if ( isDone )
				return;

			timer += Time.deltaTime;

			float _percentage = timer / duration;

			// Mathf.Lerp clamps its factor, so the last step lands exactly on the target even when
			// the timer overshoots.
			audioSource.volume = Mathf.Lerp(sourceVolume, targetVolume, _percentage);

			if ( _percentage >= 1.0f )
			{
				isDone = true;
			}
		}

		public bool GetIsDone()
		{
			return isDone;
		}
	}
}
