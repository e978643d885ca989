/*
 * Keeps a BotControl idle until the Player comes within 10 units, then fights for good.
 * RefreshDistance runs every 0.5 s and cancels itself once battle starts. After that, Update
 * either chases the player or runs the reverse and push-back cycle when OtherCollider is set.
 */
using UnityEngine;

public class BotsLevelRampa : MonoBehaviour
{
    BotControl BCScript;
    float distanceToPlayer;
    bool startBattle;
    bool back;
    float timeToback;
    Transform target;

    void Awake()
    {
        BCScript = GetComponent<BotControl>();
    }

    void Start()
    {
        InvokeRepeating("RefreshDistance", 0, 0.5f);
        // Throws if no object is tagged "Player", because .transform is read from the result
        // directly.
        target = GameObject.FindGameObjectWithTag("Player").transform;
    }

    void RefreshDistance()
    {
        if (target != null)
        {
            distanceToPlayer = Vector3.Distance(transform.position, target.position);
        }
        // If the target is gone, the last computed distance is reused for this check.
        if (distanceToPlayer < 10)
        {
            CancelInvoke("RefreshDistance");
            startBattle = true;
        }
    }

    void Update()
    {
        if (!BCScript.Die)
        {
            if (startBattle)
            {

                // On contact, the bot reverses and turns. Near the player it pushes forward while
                // timeToback rises to 1 s, then reverses until it falls back to 0.
                if (BCScript.OtherCollider)
                {
                    if (BCScript.NearPlayer)
                    {
                        if (back)
                        {
                            BCScript.v = -1f;
                            BCScript.h = -1f;
                            if (timeToback > 0)
                            {
                                timeToback -= Time.deltaTime;
                            }
                            else
                            {
                                back = false;
                            }
                        }
                        else
                        {
                            BCScript.v = 1f;
                            if (timeToback < 1)
                            {
                                timeToback += Time.deltaTime;
                            }
                            else
                            {
                                back = true;
                            }
                        }
                    }
                    else
                    {
                        BCScript.v = -1f;
                        BCScript.h = -1f;
                    }

                }
                else
                {

                    // Turns at most 170 degrees per second toward the player while driving at full
                    // throttle.
                    if (target != null)
                        transform.rotation = Quaternion.RotateTowards(transform.rotation,
                                                                      Quaternion.LookRotation(target.position - transform.position),
                                                                      170f * Time.deltaTime);
                    else
                    {

                    }
                    BCScript.v = 1f;
                    BCScript.h = 0;

                }
            }

        }
        else
        {

        }
    }

}
