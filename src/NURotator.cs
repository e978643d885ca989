/*
 * Rotates a RectTransform each frame by SpeedVector, in degrees per second, around its own axes.
 */
using UnityEngine;

public class NURotator : MonoBehaviour
{
    public Vector3 SpeedVector;

    private RectTransform rt;

    void Start()
    {
        rt = GetComponent<RectTransform>();
    }

    void Update()
    {
        rt.Rotate(SpeedVector * Time.deltaTime);
    }
}
