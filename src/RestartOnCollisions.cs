using UnityEngine;

/// <summary>
/// Resets the robot when any probe ray stays blocked for over 5 seconds.
/// </summary>
public class RestartOnCollisions : MonoBehaviour {
    private Restart RestScript;
    public GameObject RaysSpot;
    private Transform[] allRays;
    private float[] collTimer;
    RaycastHit hit;

    // Use this for initialization
    void Start () {
        RestScript = GetComponent<Restart>();
        // Includes the RaysSpot transform itself, which also casts a ray.
        allRays = RaysSpot.GetComponentsInChildren<Transform>();
        collTimer = new float[allRays.Length];
	}
	
	// Update is called once per frame
	void Update () {
        for (int i = 0; i < allRays.Length; i++)
        {
            Debug.DrawLine(allRays[i].position, allRays[i].position + 0.5f * allRays[i].forward);
            // The 0.5 length must match the DrawLine above to show the probe correctly.
            if (Physics.Raycast(new Ray(allRays[i].position, allRays[i].forward), out hit, 0.5f))
            {
                collTimer[i] += Time.deltaTime;
            }
            else
            {
                collTimer[i] = 0;
            }
        }


        for (int i = 0; i < collTimer.Length; i++)
        {
            if (collTimer[i] > 5)
            {

              
                // hit holds the last ray cast this frame, not necessarily ray i; contact with a
                // BotsLevelNormal opponent does not reset.
                if (hit.collider == null || hit.collider.GetComponentInParent<BotsLevelNormal>() == null)
                    RestScript.SetRestart();

                collTimer[i] = 0;
                   
            }
        }


    }

   
   
}
