/*
 * Disables this object's Slider while its renderer is seen by no camera, and enables it again once
 * visible.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchOffHpBars : MonoBehaviour
{
    Slider thisSlider;

	void Start ()
    {
        thisSlider = GetComponent<Slider>();
    }
	
		
	void Update ()
    {
		
	}

    void OnBecameInvisible()
    {
        thisSlider.enabled = false;
    }

    void OnBecameVisible()
    {
        thisSlider.enabled = true;
    }
}
