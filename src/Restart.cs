/*
 * Records the starting pose, then watches each frame for three things. It resets when the object
 * drops below y -6, which also triggers achievement 3 if it isn't complete. It resets after more
 * than 3 seconds of a ray from RaySpot along transform.up hitting something within 2.6. It plays
 * the Amazing sound once when the object first rises above y 5.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Restart : MonoBehaviour {
    Vector3 pos;
    Quaternion rot;
    float timer = 0;
   
    public Transform RaySpot;
    bool stopper = false;
    bool raceLevel = false;

    float y;
  




    // Use this for initialization
    void Start () {
        pos = this.transform.position;
        rot = this.transform.rotation;
        y = this.transform.position.y;

    }
	
	// Update is called once per frame
	void Update () {
        // SetRestart is called every frame the object is below -6; the achievement call is guarded
        // by its completion flag.
        if (transform.position.y < -6)
        {
            SetRestart();
            if (!AchivEvents.Instance.complateAchiv[3])
                AchivEvents.Instance.EnableAchivEvent(3, 10);

        }


        if(RaySpot != null)
        {
            RaycastHit hit;
            if (Physics.Raycast(new Ray(RaySpot.transform.position, transform.up), out hit, 2.6f))
            {
                
                // The timer grows only while the ray keeps hitting on consecutive frames; a single
                // miss resets it to 0.
                timer += Time.deltaTime;
                if (timer > 3f)
                {
                    SetRestart();
                    timer = 0;
                }
            }
            else
            {
                timer = 0;
            }


            
        }
        if (transform.position.y > 5 && !stopper)
        {
            if ((SceneManager.GetActiveScene().name != "VideoScene")
                && (SceneManager.GetActiveScene().name != "rampa"))
            {
                SoundPlayer.Instance.Play("Amazing", 2);
            }
            // stopper is never cleared here, so the sound plays at most once per component
            // lifetime.
            stopper = true;
        }
    }

    public void SetRestart()
    {

        // In race scenes the current x and z are kept and only the start height and rotation are
        // restored.
        if(SceneManager.GetActiveScene().name == "race" || SceneManager.GetActiveScene().name == "race2")
        {
            transform.position = new Vector3(transform.position.x, y, transform.position.z);
            transform.rotation = rot;
        }
        else
        {
            transform.position = pos;
            transform.rotation = rot;
        }
    }

}
