/*
 * Plays a randomly chosen clip from the start, resuming it while NGameMenu is in the Normal state
 * and pausing it otherwise.
 */
using UnityEngine;

public class RandomTrack : MonoBehaviour {

    public AudioClip[] AllClips;
    AudioSource ASource;

	// Use this for initialization
	void Start () {
        ASource = GetComponent<AudioSource>();


        // Random.Range with ints excludes the maximum, so any index from 0 to Length-1 can be
        // chosen; AllClips needs at least one clip.
        ASource.clip = AllClips[Random.Range(0, AllClips.Length)];
        ASource.Play();
    }

    void Update()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Normal)
        {
            if (!ASource.isPlaying)
                ASource.Play();
        }
        else
        {
            ASource.Pause();
        }
    }
}
