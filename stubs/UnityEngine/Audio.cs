// Stand-in for the engine's sound: AudioSource and AudioClip keep what the scripts set; no sound is made.
namespace UnityEngine {
	public class AudioSource : Behaviour {
		// A placeholder clip plays for this long unless it loops.
		const float ClipLength = 1f;

		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool playOnAwake = true;
		float startTime = -1f;
		bool playing;

		public float time {
			get { return playing ? Time.time - startTime : 0f; }
			set { startTime = Time.time - value; }
		}

		public bool isPlaying {
			get { return playing && (loop || Time.time - startTime < ClipLength); }
		}

		void Awake() {
			if (playOnAwake && clip != null) {
				Play();
			}
		}

		public void Play() {
			playing = true;
			startTime = Time.time;
		}

		public void Stop() {
			playing = false;
		}
	}

	// A placeholder sound; only its name is known.
	public class AudioClip : Object {
	}
}
