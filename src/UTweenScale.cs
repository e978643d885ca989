/*
 * Tweens a RectTransform between two 2D values. Absolute changes sizeDelta and Relative changes
 * localScale.
 */
using UnityEngine;

public class UTweenScale : UTween
{
    public enum SystemCoord
    {
        Relative,
        Absolute
    }

    public Vector2 From;
    public Vector2 To;
    public SystemCoord CoordScale;

    private RectTransform myRectTransform;

    #region Unity

    private void Awake()
    {
        myRectTransform = GetComponent<RectTransform>();
    }

    #endregion

    #region UTween

    protected override void Effect(float time)
    {
        if (CoordScale == SystemCoord.Absolute)
        {
            myRectTransform.sizeDelta = From + (To - From) * time / Duration;
        }
        else
        {
            // Converting a Vector2 to Vector3 sets z to 0, so the z scale becomes 0.
            myRectTransform.localScale = From + (To - From) * time / Duration;
        }
    }

    #endregion
}
