/*
 * Damages whatever it touches and captures any armor part whose CurHp has dropped to 10 or below.
 * To capture, it reparents the part under this weapon, untags it, disables its BoxCollider and
 * stores it in allElements at the slot given by captured. The stopper flag limits the achievement
 * check to the first capture.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class Magnit : MonoBehaviour
{
    public float Damage;
    public Rigidbody rb;
    int captured;
    bool stopper;
    public int BotName = 10;
    GameObject[] allElements = new GameObject[40];

    void Start()
    {

    }

    void Update()
    {

    }

    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        ABScript.TakeDamage(Damage, hitPoint);
        if (BotName != 10) { DPSmeter.Instance.BotsDps[BotName] += Damage; }
        // Capture repeats on every hit at or below 10 HP; only the achievement block is limited by
        // stopper.
        if (ABScript.CurHp <= 10)
        {
            if (stopper == false)
            {
                // Achievement 18 counts only when the captured part's car has its CarUserControl
                // disabled.
                if (AchivEvents.Instance.complateAchiv[18] == false && target.GetComponentInParent<CarUserControl>().enabled == false)
                {
                    AchivEvents.Instance.EnableAchivEvent(18, 1);
                }
                stopper = true;
            }
            target.transform.parent = transform;
            target.tag = "Untagged";
            rb.centerOfMass = new Vector3(0, 0,0 );
            // captured counts the captured parts and indexes allElements.
            allElements[captured] = target;
            target.GetComponent<BoxCollider>().enabled = false;
            captured += 1;
        }

    }

    public void AttackObstacle(Vector3 hitPoint)
    {

    }

    public void SpawnSparks(Vector3 hitPoint)
    {

    }
}
