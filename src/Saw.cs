/*
 * Saw that shakes its own body on every enemy contact. It deals damage only after enough contact
 * time has built up: 0.25 s for a boss, 1 s otherwise. Each hit flings the target sideways and
 * recoils the saw. AttackObstacle pushes the body off obstacles unless BossPlayer is set and
 * sometimes plays voice lines. Both paths spawn sparks on about 30% of calls.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class Saw : MonoBehaviour
{
    public int Damage = 10;
    
    public GameObject Sparks;
    public GameObject SparksLow;
    float timer, maxTime = 5;
    public bool Attack;
    float timeInEnemys, maxTimeInEnemys;
    public int BotName;
    bool achivStopper;
    public bool Boss, BossPlayer;

    float sawEzda;

    void Start()
    {
        timeInEnemys = 0;
        if (Boss)
        {
            // With the shorter threshold, a boss saw hits four times as often for the same contact
            // time.
            maxTimeInEnemys = 0.25f;
        }
        else
        {
            maxTimeInEnemys = 1;
        }
    }

    void FixedUpdate()
    {


    }

    public void AttackEnemy(Vector3 hitPoint,GameObject target, ArmorBeh ABScript)
    {
        Rigidbody thisObjRB = GetComponentInParent<Rigidbody>();
        if (thisObjRB != null)
        {
            // Range(0, 100) returns 0..99, so 49 of 100 calls push sideways and 51 push forward.
            if (Random.Range(0, 100) > 50)
            {
                thisObjRB.AddForce(transform.right * -400);
            }
            else
            {
                thisObjRB.AddForce(transform.forward * 600);
            }
        }

        if (timeInEnemys < maxTimeInEnemys)
        {
            // Time is added per call, so with a 1 s threshold and 0.02 s per call the hit comes on
            // about the 51st call in contact.
            timeInEnemys += Time.deltaTime;
        }
        else
        {
            if (target.GetComponentInParent<Rigidbody>() != null)
            {
                target.GetComponentInParent<Rigidbody>().AddForce(transform.right * 2000000);
            }
            if (thisObjRB != null)
            {
                thisObjRB.AddForce(transform.right * -100000);
            }
            ABScript.TakeDamage(Damage, hitPoint);
        if (BotName != 10) { DPSmeter.Instance.BotsDps[BotName] += Damage; }
            // The counter resets only after a hit, so partial contact time carries over to the
            // next touch.
            timeInEnemys = 0;
        }
        if (Random.Range(0, 100) < 30)
        {
            SpawnSparks(hitPoint);
        }
    }

    public void AttackObstacle(Vector3 hitPoint)
    {
        Rigidbody thisObjRB = GetComponentInParent<Rigidbody>();
        if (thisObjRB != null)
        {
            if (!BossPlayer)
            {
                // Values above 20 are 79 of 100, so about 62% of calls push left, 17% push back
                // and 21% push right.
                if (Random.Range(0, 100) > 20)
                {
                    if (Random.Range(0, 100) > 20)
                    {
                        thisObjRB.AddForce(transform.right * -300000);
                    }
                    else
                    {
                        thisObjRB.AddForce(transform.forward * -300000);

                    }
                }
                else
                {
                    thisObjRB.AddForce(transform.right * 300000);
                }
            }

            // sawEzda builds up obstacle contact time. Past 3.5 it resets, and for BotName 0 it
            // plays "Oh no" 30% of the time and "How" otherwise.
            if (sawEzda < 3.5f)
            {
                sawEzda += Time.deltaTime;
            }
            else
            {
                if (BotName == 0)
                {
                    if (Random.Range(0, 100) < 30)
                    {
                        SoundPlayer.Instance.Play("Oh no", 2);
                    }
                    else
                    {
                        SoundPlayer.Instance.Play("How", 2);
                    }
                }
                sawEzda = 0;
            }
        }

            if (Random.Range(0, 100) < 30)
        {
            SpawnSparks(hitPoint);
        }
    }

    public void SpawnSparks(Vector3 hitPoint)
    {
        // Chooses the full or the low sparks prefab by the platform quality flag.
        if (PlatformController.Instance.HightQuality)
        {
            Instantiate(Sparks, hitPoint, Quaternion.identity);
        }
        else
        {
            Instantiate(SparksLow, hitPoint, Quaternion.identity);
        }

    }
}
