/*
 * Casts a 0.5-unit forward ray from every transform under RaysSpot each frame and keeps a timer
 * per ray of continuous hit time. When a timer passes 5 seconds, the sibling Restart component
 * resets the object, unless the hit collider belongs to a BotsLevelNormal. The timer is then
 * cleared either way.
 */
using UnityEngine;

public class RestartOnCollisions : MonoBehaviour {
    private Restart RestScript;
    public GameObject RaysSpot;
    private Transform[] allRays;
    private float[] collTimer;
    RaycastHit[] hits;

    // Use this for initialization
    void Start () {
        RestScript = GetComponent<Restart>();
        // GetComponentsInChildren includes RaysSpot's own transform, and every per-ray array is
        // sized from this result.
        allRays = RaysSpot.GetComponentsInChildren<Transform>();
        collTimer = new float[allRays.Length];
        hits = new RaycastHit[allRays.Length];
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < allRays.Length; i++)
        {
            Debug.DrawLine(allRays[i].position, allRays[i].position + 0.5f * allRays[i].forward);
            if (Physics.Raycast(new Ray(allRays[i].position, allRays[i].forward), out hits[i], 0.5f))
            {
                collTimer[i] += Time.deltaTime;
            }
            else
            {
                collTimer[i] = 0;
            }
        }


        // A timer can exceed 5 only if its ray hit this frame, so hits[i] holds the current
        // contact.
        for (int i = 0; i < collTimer.Length; i++)
        {
            if (collTimer[i] > 5)
            {

              
                // Contact with a BotsLevelNormal opponent does not reset.
                if (hits[i].collider == null || hits[i].collider.GetComponentInParent<BotsLevelNormal>() == null)
                    RestScript.SetRestart();

                // Clearing the timer means another full 5 seconds of contact is needed before the
                // next reset.
                collTimer[i] = 0;
                   
            }
        }


    }

   
   
}
