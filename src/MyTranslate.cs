/*
 * Fills the attached Text with the Localizator string for StringName at Start and again every
 * frame, so language changes show at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class MyTranslate : MonoBehaviour {

    public string StringName;


    Text text;
    public bool needupdateHuyaching;
	// Use this for initialization
	void Start () {
        text = GetComponent<Text>();
        text.text = Localizator.GetString(StringName);
	}

    void Update()
    {

        text.text = Localizator.GetString(StringName);
    }

}
