/*
 * Launcher that works on a two-second cooldown. In each physics step after the cooldown it casts a
 * short ray forward from every transform under MainCheck. On the first ArmorCollider hit, it
 * throws that body sideways and up and restarts the cooldown. A tenth of a second later it fires
 * the "shoot" animation.
 */
using UnityEngine;
using System.Collections;

public class Podkidivalka : MonoBehaviour {
    public Animator Anim;
    public GameObject MainCheck;
    public float RayCastLenght=0.8f;
    Transform[] allCheck;
    float timer, maxTime=2;
    // Use this for initialization
    void Start()
    {
        // GetComponentsInChildren also returns MainCheck's own transform, so MainCheck casts a ray
        // too.
        allCheck = MainCheck.GetComponentsInChildren<Transform>();
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        if (timer> 0) { timer -= Time.deltaTime; }
        else
        {
            for (int i = 0; i < allCheck.Length; i++)
            {
                Debug.DrawLine(allCheck[i].position, allCheck[i].position + allCheck[i].forward * RayCastLenght);
                RaycastHit hit;
                if (Physics.Raycast(new Ray(allCheck[i].position, allCheck[i].forward), out hit, RayCastLenght))
                {
                    if (hit.collider.tag == "ArmorCollider")
                    {                      
                        StartCoroutine(AddForceToObj(hit.collider));
                        SoundPlayer.Instance.Play("15jumper", 2);
                        // The break stops at the first hit, so one step launches at most one
                        // object.
                        break;
                    }
                }
            }
        }
	}
    IEnumerator AddForceToObj(Collider target)
    {
        Rigidbody thisObjRB = target.GetComponentInParent<Rigidbody>();
        if (thisObjRB != null)
        {
            thisObjRB.AddForce(transform.right * -4000000);
            thisObjRB.AddForce(Vector3.up * 4000000);
            // The coroutine runs up to its first yield at once, so the timer is set in the same
            // step. The timer is set only when a Rigidbody was found.
            timer = maxTime;
            if(AchivEvents.Instance.complateAchiv[16] == false && target.GetComponentInParent<CarUserControl>().enabled)
                {
                AchivEvents.Instance.EnableAchivEvent(16, 1);
            }
        }
        yield return new WaitForSeconds(0.1f);
        Anim.SetTrigger("shoot");
    }
}
