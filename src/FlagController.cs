/*
 * Counts down a 360 s match and once, at zero, ends it by comparing the two flag scores. A lower
 * red Score than green loses; a tie or higher wins. The remaining time is shown as mm:ss.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlagController : MonoBehaviour
{
	public Text TimerLabel;
	public FlagBeh RedFc;
	public FlagBeh GreenFc;

	bool finished;
    public float Timer = 360f;

	void Start ()
    {
		
	}

	void FixedUpdate ()
    {
        if (Timer > 0)
            Timer -= Time.deltaTime;
        else
        {
            if (!finished)
            {
                if (RedFc.Score < GreenFc.Score)
                {
                    WinLost.Instance.OnLose();
                }
                else
                {
                    WinLost.Instance.OnWin();
                }
                finished = true;
            }
            
        }

        // Zero-pads the seconds and minutes. For example, 125.7 s gives 125.7 % 60 = 5.7 and 125.7
        // / 60 = 2.09, so the label reads "02:05".
        if (Timer % 60f < 10)
        {
            if (Timer / 60f < 10)
            {
                TimerLabel.text = "0" + (int)(Timer / 60f) + ":0" + (int)(Timer % 60f);
            }
            else
            {
                TimerLabel.text = "" + (int)(Timer / 60f) + ":0" + (int)(Timer % 60f);
            }
        }
        else
        {
            if (Timer / 60f < 10)
            {
                TimerLabel.text = "0" + (int)(Timer / 60f) + ":" + (int)(Timer % 60f);
            }
            else
            {
                TimerLabel.text = "" + (int)(Timer / 60f) + ":" + (int)(Timer % 60f);
            }
        }       
	}

	void Update ()
    {
		
	}
}
