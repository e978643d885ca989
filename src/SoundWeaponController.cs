/*
 * Switches the attached AudioSource between the Idle and Hight clips based on the sibling
 * WeaponsDamage's attack flag. Hight keeps playing for 1 second after an attack ends. Volume is
 * recomputed from user settings every frame and muted while timeScale is below 1 or sound is off.
 */
using UnityEngine;

public class SoundWeaponController : MonoBehaviour {

    AudioSource ASource;

    public AudioClip Idle, Hight;

    float timer;

    WeaponsDamage WD;
    Sverlo sverlo;
	// Use this for initialization
	void Start () {
        WD = GetComponent<WeaponsDamage>();
       
        ASource = GetComponent<AudioSource>();
        if(UserSettings.SoundEnabled)
        {
            ASource.volume = UserSettings.SoundVolume;
        }
        else
        {
            ASource.volume = 0;
        }

        // The clip is assigned but not played here.
        ASource.clip = Idle;
    }


  

    void Update()
    {

        if (Time.timeScale < 1 || !UserSettings.SoundEnabled)
        {
            ASource.volume = 0;
        }
        else
        {
            ASource.volume = UserSettings.SoundVolume * 0.8f;
        }

        // WD is null when no WeaponsDamage sits on this object, so the clip never switches to
        // Hight.
        if (WD != null && WD.attack)
        {
          
            if (ASource.clip != Hight)
            {
                ASource.clip = Hight;
                ASource.Play();
                // The 1-second hold starts at the switch and counts down only on frames without an
                // attack.
                timer = 1;
            }
            
        }
        else if(timer > 0)
        {
            timer -= Time.deltaTime;
        }
        else
        {
            if (ASource.clip != Idle)
            {
                ASource.clip = Idle;
                ASource.Play();

                ASource.volume = UserSettings.SoundVolume * 0.5f;
            }
            
        }
    }

   
}
