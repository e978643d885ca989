/*
 * Moves an object linearly from From to To in local, world or anchored space, chosen by
 * RePosition. Effect divides the elapsed time by Duration.
 */
using UnityEngine;

public class UTweenPosition : UTween
{
    public enum PositionStyle
    {
        local,
        world,
        anchor
    }

    public Vector3 From;
    public Vector3 To;
    public PositionStyle RePosition;

    private RectTransform myRectTransform;

    #region Unity

    private void Awake()
    {
        // The RectTransform is only used by the anchor style and is null on a plain Transform.
        myRectTransform = GetComponent<RectTransform>();
    }

    #endregion

    #region UTween

    protected override void Effect(float time)
    {
        switch (RePosition)
        {
            case PositionStyle.local:
                transform.localPosition = From + (To - From) * time / Duration;
                break;
            case PositionStyle.world:
                transform.position = From + (To - From) * time / Duration;
                break;
            case PositionStyle.anchor:
                // anchoredPosition is a Vector2, so the z of the blended Vector3 is dropped.
                myRectTransform.anchoredPosition = From + (To - From) * time / Duration;
                break;
        }
    }

    #endregion
}
