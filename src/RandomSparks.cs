using UnityEngine;

public class RandomSparks : MonoBehaviour {

    public float PlayTime;

	// Use this for initialization
	void Start () {
        // Plays one of spark1 to spark3 every PlayTime seconds; Random.Range with ints excludes
        // the upper bound 4.
        InvokeRepeating("PlaySound",PlayTime, PlayTime);
	}
    void PlaySound()
    {
        SoundPlayer.Instance.Play("spark" + Random.Range(1, 4), 1);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
