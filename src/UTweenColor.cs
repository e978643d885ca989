/*
 * Tweens the colour of every UI Image on this object and all its descendants. Start collects them
 * once by a recursive walk, and Effect gives each Image the same linear blend of From and To.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UTweenColor : UTween
{
    public Color From;
    public Color To;
    public bool childEffect;


    private List<Image> Images;
    private Image tempImage;

    private void Awake()
    {
        Images = new List<Image>();
    }

    private void Start()
    {
        FindImageInChildren(transform);
    }

    private void FindImageInChildren(Transform trans)
    {
        // tempImage is one field reused through the recursion and holds only the current node's
        // Image.
        tempImage = trans.GetComponent<Image>();
        if (tempImage != null)
        {
            Images.Add(tempImage);
        }

        for (int i = 0; i < trans.childCount; i++)
        {
            FindImageInChildren(trans.GetChild(i));
        }
    }

    protected override void Effect(float time)
    {
        for (int i = 0; i < Images.Count; i++)
        {
            // Colours blend per channel including alpha, so black to white at half of Duration
            // gives 0.5 grey.
            Images[i].color = From + (To - From) * time / Duration;
        }
    }
}
