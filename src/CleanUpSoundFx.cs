/*
 * Destroys its object once more than three seconds have passed and its AudioSource has stopped
 * playing, so a source that keeps playing keeps the object alive.
 */
using UnityEngine;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class CleanUpSoundFx : MonoBehaviour {
    private AudioSource audioSource;
    private float timer;
    private float duration = 3;

    void Start() {
        audioSource = GetComponent<AudioSource>();
    }

    void Update() {
        timer += Time.deltaTime;
        if(timer > duration) {
            if(!audioSource.isPlaying) {
                Destroy(gameObject);
            }
        }
    }
}
