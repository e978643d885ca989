using UnityEngine;

public class VideoPauceController : MonoBehaviour {

    public GameObject PauceCont;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        // Any pause or slowed time scale is undone at once, so this scene always plays at normal
        // speed.
        if(NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause || Time.timeScale < 1)
        {
            NGameMenu.Instance.OnPlayBackButton_Click();
            Time.timeScale = 1;
        }

	}
}
