/*
 * Keeps a sibling AspectRatioFitter's ratio equal to the Image sprite's width over height, setting
 * it on Awake and again every frame in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode()]
public class AspectRatioHelper : MonoBehaviour
{
    private AspectRatioFitter fitter;
    private Image img;

    // Use this for initialization
    void Awake()
    {
        Do();
    }

    private void Do()
    {
        fitter = GetComponent<AspectRatioFitter>();
        img = GetComponent<Image>();

        if (img.sprite != null)
        {
            // A 200 by 100 sprite gives a ratio of 2.
            float ratio = img.sprite.rect.width / img.sprite.rect.height;
            fitter.aspectRatio = ratio;
        }
    }

    void Update()
    {
        if (Application.isEditor)
        {
            Do();
        }
    }
}
