/*
 * Adds trailing dots to a sibling UI Text, one every Interval seconds while the Text is enabled,
 * up to MaxDots, then starts again.
 */
using UnityEngine;
using UnityEngine.UI;

public class NULoadingLabel : MonoBehaviour {
    
    public float MaxDots = 3;
    public float Interval = 0.33f;

    private Text text;
    private int dots = 0;
    private string original_value;
    private float timer = 0;

    void Start()
    {
        text = GetComponent<Text>();
        timer = Interval;
    }

    void Update()
    {
        if (text.enabled)
        {
			if (timer > Interval)
            {
                timer = 0;
                if (dots == 0)
                {
                    // The text is captured only when no dots are shown, so changes made between
                    // cycles become the new base.
                    original_value = text.text;
                }
                if (dots == MaxDots)
                {
                    dots = 0;
                    text.text = original_value;
                }
                else
                {
                    dots++;
                }
                // With MaxDots 3 the text cycles through one, two and three dots, then none.
                text.text = original_value;
                for (int i = 0; i < dots; i++)
                    text.text += ".";
            }
            else
            {
				timer += Time.deltaTime;
            }
        }
    }
}
