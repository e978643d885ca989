using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Serialization;

public abstract class PivotBasedCameraRig : AbstractTargetFollower
{
    protected Transform m_Cam; //  the transform of the camera
    protected Transform m_Pivot; // the point at which the camera pivots around
    protected Vector3 m_LastTargetPosition;


    protected PivotBasedCameraRig()
    {
    }

    // Use this for initialization
    protected virtual void Awake()
    {
        // A Camera is expected on a child, and that camera's parent transform is used as the
        // pivot.
        m_Cam = GetComponentInChildren<Camera>().transform;
        m_Pivot = m_Cam.parent;
    }
}
