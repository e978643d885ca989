/*
 * Keeps sound and music switches and volumes in PlayerPrefs and reads them fresh on each access;
 * switches are on and volumes are 1 when nothing is saved.
 */
using System;
using UnityEngine;

public static class UserSettings
{
	/// <summary>
	/// Both events start with an empty handler, so raising them needs no null check.
	/// </summary>
	public static event Action SoundVolumeChanged = delegate { };
	public static event Action SoundChanged = delegate { };

	/// <summary>
	/// Any saved value other than 1 reads as off.
	/// </summary>
	public static bool SoundEnabled { get { return PlayerPrefs.GetInt("SoundEnabled", 1) == 1; } }
	public static float SoundVolume { get { return PlayerPrefs.GetFloat("SoundVolume", 1f); } }
	public static bool MusicEnabled { get { return PlayerPrefs.GetInt("MusicEnabled", 1) == 1; } }
	public static float MusicVolume { get { return PlayerPrefs.GetFloat("MusicVolume", 1f); } }

	public static void SetSoundVolume(float volume)
	{
		PlayerPrefs.SetFloat("SoundVolume", volume);
		SoundVolumeChanged();
	}

	public static void SetSoundEnabled(bool enabled)
	{
		PlayerPrefs.SetInt("SoundEnabled", enabled ? 1 : 0);
		SoundChanged();
	}

	/// <summary>
	/// Unlike the sound setters, these raise no event.
	/// </summary>
	public static void SetMusicVolume(float volume) { PlayerPrefs.SetFloat("MusicVolume", volume); }
	public static void SetMusicEnabled(bool enabled) { PlayerPrefs.SetInt("MusicEnabled", enabled ? 1 : 0); }
}
