/*
 * Keeps a single persistent object only in macOS players, destroying it on other platforms and
 * destroying any duplicate. Each OnGUI pass it draws a fixed label in a 100 by 100 box at the
 * top-left corner.
 */
using UnityEngine;

public class OSXHandler : MonoBehaviour 
{
    public static OSXHandler Instance;

    private GUIStyle style;

    private string text = "OS X Build";
    private Rect rect = new Rect(0f,0f,100f,100f);
    /// <summary>
    /// An alpha of zero makes the label text invisible.
    /// </summary>
    private Color color = new Color(0f,0f,0f,0f);

    private void Awake()
    {
        if (Application.platform != RuntimePlatform.OSXPlayer)
        {
            Destroy(this.gameObject);
        }
        else
        {
            // The first instance claims Instance and survives scene loads, so later copies are
            // destroyed.
            if (Instance == null)
            {
                Instance = this;
                DontDestroyOnLoad(this.gameObject);
                transform.parent = null;

                style = new GUIStyle();
                style.normal.textColor = color;
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

    private void OnGUI()
    {
        GUI.Label(rect, text, style);
    }
}
