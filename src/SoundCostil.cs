/*
 * Once a second, sets the attached AudioSource volume to the user volume, or 0 when sound is off
 * or time is stopped. Update mutes it every frame while timeScale is below 1. At timeScale 0.5,
 * for example, ChangeSound restores the volume and the next Update mutes it again.
 */
using UnityEngine;

public class SoundCostil : MonoBehaviour {

	
	AudioSource ASource;
	// Use this for initialization
	void Start () {
        ASource = GetComponent<AudioSource>();
        InvokeRepeating("ChangeSound",0f,1f);
    }

    void Update()
    {
        if(Time.timeScale < 1)
        {
            ASource.volume = 0;
        }
    }

    void ChangeSound()
    {
            if (UserSettings.SoundEnabled)
            {
                if (Time.timeScale > 0)
                {
                    ASource.volume = UserSettings.SoundVolume;
                }
                else
                {
                    ASource.volume = 0;
                }
            }
            else
            {
                ASource.volume = 0;
            }
    }
}
