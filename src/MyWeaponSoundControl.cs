/*
 * Once a second, sets the attached AudioSource's volume to the user sound volume times Volume, or
 * to 0. The scene name, checked once at Start, decides whether NMenu or NGameMenu state is
 * consulted; only the Normal state keeps sound on.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MyWeaponSoundControl : MonoBehaviour {
    AudioSource thisAS;
    public float Volume;
    bool menu = false;
	// Use this for initialization
	void Start () {
        // Invoked calls don't run during Start itself, so thisAS is assigned before the first
        // CheckSoundVolume.
        InvokeRepeating("CheckSoundVolume", 0, 1);
        thisAS = GetComponent<AudioSource>();
        if (SceneManager.GetActiveScene().name == "menu")
        {
            menu = true;
        }
        else
        {
            menu = false;
        }
    }

    void CheckSoundVolume()
    {
        if (menu)
        {
            if (NMenu.Instance.State == NMenu.NMenuState.Normal)
            {
                thisAS.volume = UserSettings.SoundVolume * Volume;
            }
            else
            {
                thisAS.volume = 0;
            }
        }
        else
        {
            if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
            {

                thisAS.volume = UserSettings.SoundVolume * Volume;
            }
            else
            {

                thisAS.volume = 0;
            }

        }


    }

    // Update is called once per frame
    void Update () {
	
	}
}
