/*
 * Maps sound-effect identifiers to inspector-assigned clips and playback hints, and holds the
 * session's mute state. The mute mode cycles through all sound, music off, and everything off.
 * Button_MuteSound advances the mode, updates the matching on-screen button's sprite and shows a
 * short text label. SetMuteButtonSprite only redraws a given sprite for the current mode.
 * Button_MuteSound reads the game state through the GlobalScripts reference looked up in Start, so
 * Start must have run first.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
public enum SoundEffect { pMellon, ppAggressive, ppBlue, ppCherry, ppDrill, ppFlare, ppPimple, ppPurple,
	ppSquidward, ppStrawberry, ppTentacle, ppNipple,
	countDown, highScore, lostLife, pointSpawn, gameOverStatPling, characterUnlocked, squishSound }

	/// <summary>
	/// When set, GetAudioClip returns null for every effect.
	/// </summary>
	private bool muted = false;
	/// <summary>
	/// Only stored and exposed here; nothing in this class acts on it.
	/// </summary>
	private bool musicMuted = false;
	/// <summary>
	/// Mute mode: 0 is all sound, 1 is music off, 2 is everything off. Only Button_MuteSound
	/// updates muted and musicMuted along with it; SetMuted and SetMusicMuted change the flags
	/// without touching this value.
	/// </summary>
	private int muteModeToggle = 0;
	private GlobalScripts globalScripts;

	public AudioClip pMellon;
	public AudioClip ppAggressive;
	public AudioClip ppBlue;
	public AudioClip ppCherry;
	public AudioClip ppDrill;
	public AudioClip ppFlare;
	public AudioClip ppPimple;
	public AudioClip ppPurple;
	public AudioClip ppSquidward;
	public AudioClip ppStrawberry;
	public AudioClip ppTentacle;
	public AudioClip ppNipple;
	public AudioClip highScore1;
	public AudioClip highScore2;
	public AudioClip highScore3;
	public AudioClip countDown;
	public AudioClip lostLife;
	public AudioClip pointSpawn;
	public AudioClip gameOverStatPling;
	public AudioClip squishSound;

	public AudioSource audioSource;

	private MusicManager musicManager;

	/// <summary>
	/// Result of GetAudioClip: the clip plus two hints the caller reads, whether to also play the
	/// squish sound and how much random pitch variation to use.
	/// </summary>
	public class AudioEffect {
		public AudioClip audioClip;
		public bool playSquish = false;
		public float randomPitchDifference = 0;
	}

	void Start () {
		globalScripts = GameObject.Find("GlobalScripts").GetComponent<GlobalScripts>();
		// Looks for a MusicManager on the same GameObject; GetMusicManager returns whatever was
		// found here, or null if there is none.
		musicManager = GetComponent<MusicManager>();
	}

	public MusicManager GetMusicManager() {
		return musicManager;
	}

	/// <summary>
	/// Callers must handle the null returned while muted. Enum values with no case, such as
	/// highScore and characterUnlocked, yield an AudioEffect with a null clip and default hints.
	/// </summary>
	public AudioEffect GetAudioClip(SoundEffect _soundEffect) {

		if (muted) {
			return null; // muted this game session
		}

		AudioEffect audioEffect = new AudioEffect();

		// Every pp effect gets the squish hint with 0.2 pitch variation, while pMellon gets the
		// squish hint with no variation.
		switch(_soundEffect) {
		case SoundEffect.pMellon:
			audioEffect.audioClip = pMellon;
			audioEffect.playSquish = true;
			break;
		case SoundEffect.ppAggressive:
			audioEffect.audioClip = ppAggressive;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppBlue:
			audioEffect.audioClip = ppBlue;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppCherry:
			audioEffect.audioClip = ppCherry;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppDrill:
			audioEffect.audioClip = ppDrill;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppFlare:
			audioEffect.audioClip = ppFlare;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppPimple:
			audioEffect.audioClip = ppPimple;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppPurple:
			audioEffect.audioClip = ppPurple;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppSquidward:
			audioEffect.audioClip = ppSquidward;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppStrawberry:
			audioEffect.audioClip = ppStrawberry;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppTentacle:
			audioEffect.audioClip = ppTentacle;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.ppNipple:
			audioEffect.audioClip = ppNipple;
			audioEffect.playSquish = true;
			audioEffect.randomPitchDifference = 0.2f;
			break;
		case SoundEffect.countDown:
			audioEffect.audioClip = countDown;
			break;
		case SoundEffect.lostLife:
			audioEffect.audioClip = lostLife;
			audioEffect.randomPitchDifference = 0.1f;
			break;
		case SoundEffect.pointSpawn:
			audioEffect.audioClip = pointSpawn;
			audioEffect.randomPitchDifference = 0.15f;
			break;
		case SoundEffect.gameOverStatPling:
			audioEffect.audioClip = gameOverStatPling;
			break;
		case SoundEffect.squishSound:
			audioEffect.audioClip = squishSound;
			audioEffect.randomPitchDifference = 0.2f;
			break;			
		}

		return audioEffect;
	}

	public bool GetIsMuted() {
		return muted;
	}

	public void SetMuted(bool _muted) {
		muted = _muted;
	}

	public bool GetIsMusicMuted() {
		return musicMuted;
	}

	public void SetMusicMuted(bool _musicMuted) {
		musicMuted = _musicMuted;
	}

	/// <summary>
	/// Only reads the mode and draws the given sprite to match it; no state changes.
	/// </summary>
	public void SetMuteButtonSprite(UISprite _sprite) {
		if (muteModeToggle == 0) {
			_sprite.spriteName = "m1ButtonSoundOn";
		}
		else if (muteModeToggle == 1) {
			_sprite.spriteName = "m1ButtonMusicOff";
		}
		else {
			_sprite.spriteName = "m1ButtonSoundOff";
		}
	}

	public void Button_MuteSound() {

		// Advances the mode with wraparound: 0 to 1, 1 to 2, and 2 back to 0.
		muteModeToggle++;

		if (muteModeToggle > 2) {
			muteModeToggle = 0;
		}

		string messageText = string.Empty;
		GameObject muteObj = null;
		// The in-game HUD and the menus use differently named buttons, so the one for the current
		// state is looked up. GameObject.Find returns null if the button is absent or inactive,
		// and the sprite updates below would then throw.
		if (globalScripts.GetGameState() == GlobalScripts.GameState.INGAME) {
			muteObj = GameObject.Find("Button_IGSound");
		}
		else {
			muteObj = GameObject.Find("Button_Sound");
		}


		if (muteModeToggle == 0) { // Enable all sound effects and music
			muteObj.GetComponent<UISprite>().spriteName = "m1ButtonSoundOn";
			muted = false;
			musicMuted = false;
			messageText = "All Sound";
		}
		else if (muteModeToggle == 1) { // Music off but sound effects on
			muteObj.GetComponent<UISprite>().spriteName = "m1ButtonMusicOff";
			muted = false;
			musicMuted = true;
			messageText = "No Music";
		}
		else { // Mute all sound effects and music
			muteObj.GetComponent<UISprite>().spriteName = "m1ButtonSoundOff";
			muted = true;
			musicMuted = true;
			messageText = "No Sound";
		}

		// Both branches spawn the same label at the button's local position and differ only in
		// offsets: negative y in game, positive y elsewhere.
		if (globalScripts.GetGameState() == GlobalScripts.GameState.INGAME) {
			GameObject fadeObj = (GameObject)Instantiate(Resources.Load("UIFadeText"), Vector3.zero, Quaternion.identity);
			fadeObj.GetComponent<UIFadeText>().Initialize(muteObj.transform.localPosition, new Vector3(-10, -70, 0), new Vector3(0, -50, 0), messageText);
		}
		else {
			GameObject fadeObj = (GameObject)Instantiate(Resources.Load("UIFadeText"), Vector3.zero, Quaternion.identity);
			fadeObj.GetComponent<UIFadeText>().Initialize(muteObj.transform.localPosition, new Vector3(-10, 110, 0), new Vector3(0, 50, 0), messageText);
		}

	}
}
