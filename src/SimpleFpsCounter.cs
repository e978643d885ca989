/*
 * Shows a frames-per-second label with the lowest and highest readings seen. A coroutine Start
 * takes the readings and OnGUI draws the label at a fixed GUI depth. The on-screen rectangle is
 * given as fractions of the smaller screen side and is converted to pixels once, on Awake.
 */
using System;
using System.Collections;
using UnityEngine;


public class SimpleFpsCounter : MonoBehaviour
{
    public Rect InfoRect = new Rect(0.01f, 0.01f, 0.25f, 0.1f);
    public int Depth = -100;
    public float RefreshRate = 0.1f;
    public float FontSize = 32;
    public Color FontColor = Color.red;
        
    private Rect infoRect;
    private string label = String.Empty;
    private int count;
    int min = Int32.MaxValue;
    int max = Int32.MinValue;

    private GUIStyle style = new GUIStyle();

    private void Awake()
    {
        infoRect = ConvertRect(InfoRect);
        style.fontSize = (int)FontSize;
        style.normal.textColor = FontColor;
        style.fontStyle = FontStyle.Bold;
    }

    private Rect ConvertRect(Rect relativeRect)
    {
        return new Rect(
            Convert(relativeRect.x),
            Convert(relativeRect.y),
            Convert(relativeRect.width),
            Convert(relativeRect.height)
        );
    }

    private float Convert(float relative)
    {
        // On a 1920 by 1080 screen the default width of 0.25 becomes 270 pixels.
        return relative * Mathf.Min(Screen.width, Screen.height);
    }

    private IEnumerator Start()
    {       
        while (true)
        {
            // Any time scale other than exactly 1, slow motion included, shows Pause.
            if (Time.timeScale == 1.0f)
            {                
                yield return new WaitForSeconds(RefreshRate);
                // A reading comes from one frame's deltaTime, so 0.02 seconds shows 50.
                count = Mathf.RoundToInt(1f / Time.deltaTime);
                min = Mathf.Min(count, min);
                max = Mathf.Max(count, max);
                label = "FPS: " + count + " (" + min + "-" + max + ")";
            }
            else
            {
                label = "Pause";   
            }           
            // At normal time scale each reading comes after two RefreshRate waits; while paused
            // the label refreshes after one.
            yield return new WaitForSeconds(RefreshRate);
        }
    }

    private void OnGUI()
    {		
        GUI.depth = Depth;
        GUI.Label(infoRect, label, style);
    }
}
