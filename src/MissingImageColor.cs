/*
 * Sets a sibling Image's color on Awake when the Image has no sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissingImageColor : MonoBehaviour
{
    public Color color = Color.black;

    private void Awake()
    {
        var img = GetComponent<Image>();
        if (img && !img.sprite)
        {
            img.color = color;
        }
    }
}
