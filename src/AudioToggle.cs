/*
 * Turns all audio off or on by setting the global listener volume to zero or one.
 */
using UnityEngine;

public class AudioToggle : MonoBehaviour {
	
	AudioListener mListener;
	
	void Start () {
		this.mListener = this.GetComponent<AudioListener>();
	}

	void AudioOn() {
		AudioListener.volume = 1.0f;
	}

	void AudioOff() {
		AudioListener.volume = 0.0f;
	}
}
