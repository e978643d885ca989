/*
 * Plays a timed intro. After 6.5 s it stops and disables the menu camera viewer and clears the
 * black screen. After another 13.5 s it fades the screen to black at one alpha unit per second,
 * then loads "game2".
 */
using UnityEngine;
using System.Collections;

public class VideoFirstStart : MonoBehaviour {
    public MenuViewerCameras MVC;
    public UITexture BlackScreen;
    bool Black;


    void Start()
    {
        StartCoroutine(VideoSwitcher());
    }

    void FixedUpdate()
    {
        if (Black)
        {
            if (BlackScreen.alpha<1)
            {
                BlackScreen.alpha += Time.deltaTime;
            }
            else
            {
                // This load is called on every physics step for as long as alpha stays at 1.
                CustomLevelLoader.LoadLevel("game2");
            }
        }
    }

    void LoadMainLevel()
    {
        
    }

    IEnumerator VideoSwitcher()
    {
        yield return new WaitForSeconds(6.5f);
        MVC.stop = true;
        MVC.enabled = false;
        BlackScreen.alpha = 0;
        yield return new WaitForSeconds(13.5f);
        Black = true;

    }
}
