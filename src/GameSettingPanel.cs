/*
 * Binds the music and sound sliders to UserSettings and keeps the enabled and disabled icons in
 * step with whether each volume is above zero. The slider handlers store both volume and enabled
 * flag. The toggle buttons mute by saving the current value in prevValue and setting zero, and
 * unmute by restoring it. The direction of a toggle is read from the enabled icon's activeSelf, so
 * those icons hold the on/off state.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameSettingPanel : MonoBehaviour {
	public GameObject SoundEnable;
	public GameObject SoundDisable;
	public GameObject MusicEnable;
	public GameObject MusicDisable;

	public Slider Music;
	public Slider Sound;


	float prevValueMus;
	float prevValueSound;

	// Use this for initialization
	void Start () {
		Music.value = UserSettings.MusicVolume;
		Sound.value = UserSettings.SoundVolume;

		// Seeds the restore values, so a toggle from a stored volume of 0 restores 0.
		prevValueMus = Music.value;
		prevValueSound = Sound.value;

		if(Music.value > 0){
			MusicEnable.SetActive (true);
			MusicDisable.SetActive (false);
		}else {
			MusicEnable.SetActive (false);
			MusicDisable.SetActive (true);
		}

		if(Sound.value > 0){
			SoundEnable.SetActive (true);
			SoundDisable.SetActive (false);
		}else {
			SoundEnable.SetActive (false);
			SoundDisable.SetActive (true);
		}
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetSoundVolume(){
		UserSettings.SetSoundVolume (Sound.value);

		// Any value above zero counts as enabled, e.g. 0.01 shows the enabled icon.
		if(Sound.value > 0){
			UserSettings.SetSoundEnabled (true);
			SoundEnable.SetActive (true);
			SoundDisable.SetActive (false);
		}else {
			UserSettings.SetSoundEnabled (false);
			SoundEnable.SetActive (false);
			SoundDisable.SetActive (true);
		}	
	}
	public void SetMusicVolume(){
		UserSettings.SetMusicVolume (Music.value);
		if(Music.value > 0){
			UserSettings.SetMusicEnabled (true);
			MusicEnable.SetActive (true);
			MusicDisable.SetActive (false);
		}else {
			UserSettings.SetMusicEnabled (false);
			MusicEnable.SetActive (false);
			MusicDisable.SetActive (true);
		}
		
	}

	public void SoundButtonClick(){
		SoundPlayer.Instance.Play ("click",1);
		if (SoundEnable.activeSelf) {
			prevValueSound = Sound.value;
			// Muting through the button changes only the volume; SetSoundEnabled is called only
			// from the slider handler.
			UserSettings.SetSoundVolume (0);
			SoundEnable.SetActive (false);
			SoundDisable.SetActive (true);
			Sound.value = 0;
		} else {
			UserSettings.SetSoundVolume (prevValueSound);
			SoundEnable.SetActive (true);
			SoundDisable.SetActive (false);
			Sound.value = prevValueSound;
		}
	}

	public void MusicButtonClick(){
		SoundPlayer.Instance.Play ("click",1);
		if (MusicEnable.activeSelf) {
			prevValueMus = Music.value;
			UserSettings.SetMusicVolume (0);
			MusicEnable.SetActive (false);
			MusicDisable.SetActive (true);
			Music.value = 0;
		} else {
			UserSettings.SetMusicVolume (prevValueMus);
			MusicEnable.SetActive (true);
			MusicDisable.SetActive (false);
			Music.value = prevValueMus;
		}
	}


}
