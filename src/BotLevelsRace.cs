/*
 * Drives a BotControl through an ordered set of checkpoints, and steers it away when it touches
 * something. The checkpoints are MainTargets' Transforms in GetComponentsInChildren order, which
 * puts MainTargets itself first. Distance to the current checkpoint is refreshed every 0.1 s by
 * InvokeRepeating and also right after each advance.
 */
using UnityEngine;

public class BotLevelsRace : MonoBehaviour
{
    BotControl BCScript;
    public Transform CurTarget;

    int curStage;

    public GameObject MainTargets;

    Transform[] allTarget;

    float distanceToPoint;

    float timeToback;
    bool back;

    private void Awake()
    {
        BCScript = GetComponent<BotControl>();
    }

    // Use this for initialization
    void Start()
    {
        allTarget = MainTargets.GetComponentsInChildren<Transform>();
        // curStage starts at 0, so the first target is MainTargets' own transform.
        CurTarget = allTarget[curStage];
        InvokeRepeating("MathDistance", 0, 0.1f);
    }

    void MathDistance()
    {
        distanceToPoint = Vector3.Distance(transform.position, CurTarget.position);
    }

    // Update is called once per frame
    void Update()
    {
        if (!BCScript.Die)
        {
            if (distanceToPoint < 6f && curStage < allTarget.Length - 1)
            {
                // Within 6 units the next checkpoint becomes the target; the last one stays the
                // target.
                curStage++;
                CurTarget = allTarget[curStage];
                // Recomputing at once keeps the old checkpoint's small distance from advancing the
                // stage again on the next frame.
                MathDistance();
            }
            else
            {

            }

            // While OtherCollider is set, the bot reverses and turns. If NearPlayer is also set,
            // it drives forward while timeToback counts up to 2 s, then reverses until it counts
            // back to 0.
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

                // Turns at most 170 degrees per second toward the checkpoint.
                if (CurTarget != null)
                    transform.rotation = Quaternion.RotateTowards(transform.rotation,
                                                                  Quaternion.LookRotation(CurTarget.position - transform.position),
                                                                  170f * Time.deltaTime);
                else
                {

                }
                BCScript.v = 1f;
                BCScript.h = 0;

            }
        }
        else
        {

        }
    }
}
