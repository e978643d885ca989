using UnityEngine;

public class StepSound : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// Plays "robot_step" through SoundPlayer with 1.2 as the second argument.
    /// </summary>
    public void PLaySoundStep()
    {
       SoundPlayer.Instance.Play("robot_step", 1.2f);


    }
}
