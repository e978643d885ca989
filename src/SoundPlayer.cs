/*
 * Plays a named clip once through its AudioSource, scaled by the saved sound volume, unless sound
 * is off; an unknown name plays nothing.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundPlayer : MonoBehaviour {

	public static SoundPlayer Instance;
	public AudioClip[] Clips;

	void Awake () {
		Instance = this;
	}

	public void Play (string name, float volume) {
		if (!UserSettings.SoundEnabled)
			return;
		foreach (AudioClip clip in Clips) {
			if (clip.name == name) {
				GetComponent<AudioSource> ().PlayOneShot (clip, volume * UserSettings.SoundVolume);
				return;
			}
		}
	}
}
