/*
 * Orbits this transform around target. Touch drag on the first finger changes yaw and pitch, pitch
 * is clamped, and the mouse scroll wheel zooms within distanceMin to distanceMax. A linecast from
 * the target pulls the camera in when something lies between them.
 */
using UnityEngine;

[AddComponentMenu("Camera-Control/Mouse Orbit with zoom")]
public class MouseOrbitImproved : MonoBehaviour {

    public Transform target;
    public float distance = 5.0f;
    public float xSpeed = 120.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    public float distanceMin = .5f;
    public float distanceMax = 15f;

    private Rigidbody rigidbody;

    /// <summary>
    /// Yaw and pitch in degrees, seeded from the current rotation so the first frame doesn't jump.
    /// </summary>
    float x = 0.0f;
    float y = 0.0f;

    // Use this for initialization
    void Start()
    {
       
        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        rigidbody = GetComponent<Rigidbody>();

        // Make the rigid body not change rotation
        if (rigidbody != null)
        {
            rigidbody.freezeRotation = true;
        }
    }

    void LateUpdate()
    {
        if (target)
        {

            if (Input.touchCount > 0)
            {
                // Yaw speed is multiplied by distance, so the same drag turns faster when zoomed
                // out.
                x += Input.GetTouch(0).deltaPosition.x * xSpeed * distance * 0.02f;
                y -= Input.GetTouch(0).deltaPosition.y * ySpeed * 0.02f;
            }


            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);

            // Scroll input is scaled by 5; for example, a scroll of 0.1 brings the camera 0.5
            // closer before clamping.
            distance = Mathf.Clamp(distance - Input.GetAxis("Mouse ScrollWheel") * 5, distanceMin, distanceMax);

            RaycastHit hit;
            if (Physics.Linecast(target.position, transform.position, out hit))
            {
                // Subtracts the hit's distance from the target. For example, distance 5 with an
                // obstacle 2 from the target gives 3. The reduced value persists into the next
                // frame's clamp.
                distance -= hit.distance;
            }
            Vector3 negDistance = new Vector3(0.0f, 0.0f, -distance);
            Vector3 position = rotation * negDistance + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }
    }

    /// <summary>
    /// Wraps by 360 once, then clamps. For example, -380 becomes -20, which is then clamped to the
    /// given range.
    /// </summary>
    public static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }
}
