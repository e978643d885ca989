/*
 * Steers a BotControl toward a target and swaps that target on a 7 s timer. In the free state the
 * bot turns toward the target at up to 170 degrees per second and drives forward. When
 * OtherCollider is set, it uses the same reverse or push-back cycle as the other bot scripts.
 * ChangeTarget picks either the Player or the first surviving entry of TargetsBots, and it
 * restarts the timer.
 */
using UnityEngine;

public class BotsLevelNormal : MonoBehaviour
{
    BotControl BCScript;
    public Transform target;

    float swapTimer;
    float timeForSwap = 7;
    public Transform[] TargetsBots;
    float timeToback;
    bool back;

    private void Awake()
    {
        BCScript = GetComponent<BotControl>();
    }

    // Use this for initialization
    void Start()
    {
        swapTimer = timeForSwap;
        ChangeTarget();

    }

    // Update is called once per frame
    void Update()
    {
        if (!BCScript.Die)
        {
            // When the timer runs out, a new target is picked only while more than 2 enemies
            // remain. Otherwise the Player is picked if the target is gone; if not, the timer
            // stays at or below zero and nothing changes.
            if (swapTimer > 0)
            {
                swapTimer -= Time.deltaTime;
            }
            else if (GlobalStats.Instance.Enemys > 2)
            {
                ChangeTarget();
            }
            else if (target == null)
            {
                target = GameObject.FindGameObjectWithTag("Player").transform;
            }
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
                        if (timeToback < 2)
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

                if (target != null)
                    transform.rotation = Quaternion.RotateTowards(transform.rotation,
                                                                  Quaternion.LookRotation(target.position - transform.position),
                                                                  170f * Time.deltaTime);
                else
                {
                    // Losing the target zeroes the timer, so the checks above pick a new one on
                    // the next frame.
                    swapTimer = 0;
                }
                // A non-boss bot slows to 0.2 throttle when only one enemy is counted.
                if (!BCScript.Boss && GlobalStats.Instance.Enemys == 1)
                {
                    BCScript.v = 0.2f;
                }
                else
                {
                    BCScript.v = 1f;
                }
                BCScript.h = 0;

            }
        }
        else
        {

        }
    }

    void ChangeTarget()
    {
        swapTimer = timeForSwap;
        // 20 in 100 rolls take the Player, but only if there is no target; otherwise the current
        // target is kept.
        if (Random.Range(0, 100) < 20)
        {
            if (target == null)
            {
                target = GameObject.FindGameObjectWithTag("Player").transform;
            }
        }
        else
        {
            // This always takes the lowest-indexed non-null bot. If every entry is null, the
            // target is unchanged.
            for (int i = 0; i < TargetsBots.Length; i++)
            {
                if (TargetsBots[i] != null)
                {
                    target = TargetsBots[i];
                    break;
                }
            }
        }
    }
}
