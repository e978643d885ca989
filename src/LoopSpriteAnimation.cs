/*
 * Cycles an Image through Frames on a repeating timer, starting after DelayRate and stepping every
 * FrameRate seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoopSpriteAnimation : MonoBehaviour {

	public Image MainImage;
	public Sprite[] Frames;
	public bool Loop;
	public bool NeedDelay;
	public float DelayRate;
	int frame;
	public float FrameRate;

	// Use this for initialization
	void Start () {
		MainImage.sprite = Frames[frame];

		InvokeRepeating ("NextFrame", DelayRate, FrameRate);

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void NextFrame(){

		// On the last frame it wraps to 0 when looping, restarting the timer so DelayRate pauses
		// again if NeedDelay, or stops and keeps the last frame.
		if (frame >= Frames.Length - 1){
			if (Loop == true) {
				frame = 0;
				if (NeedDelay) {
					CancelInvoke ("NextFrame");
					InvokeRepeating ("NextFrame", DelayRate, FrameRate);
				}
			} else {
				CancelInvoke ("NextFrame");
			}
		} else {
			frame++;
		}

		MainImage.sprite = Frames [frame];
	}
}
