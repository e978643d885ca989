using UnityEngine;

public class RandomTrack : MonoBehaviour {

    public AudioClip[] AllClips;
    AudioSource AuidosS;

	// Use this for initialization
	void Start () {
        AuidosS = GetComponent<AudioSource>();


        // Picks one clip at random; AllClips must not be empty.
        AuidosS.clip = AllClips[Random.Range(0, AllClips.Length)];
        AuidosS.Play();
    }

    void Update()
    {
        // Resumes playing when the game menu returns to normal and pauses otherwise; the same clip
        // repeats.
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            if (!AuidosS.isPlaying)
                AuidosS.Play();
        }
        else
        {
            AuidosS.Pause();
        }
    }
}
