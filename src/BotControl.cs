/*
 * Drives an AI car: each physics step it passes the public h and v values to the sibling
 * CarController, and each frame it casts a short forward ray to report whether an "ArmorCollider"
 * or some other obstacle is ahead. Normal bots add one to GlobalStats.Instance.Enemys in Start and
 * remove it when they die. Once Die is set, the inputs coast toward zero and a one-time death
 * sequence runs: ordinary bots spawn a wreck and are destroyed, while a boss is removed by the
 * DestroyBoss coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BotControl : MonoBehaviour
{
    private CarController m_Car; // the car controller we want to use

    /// <summary>
    /// Sent to the car in FixedUpdate, h as the first Move argument and v as both the second and
    /// third.
    /// </summary>
    public float v;
    public float h;

    public bool NearPlayer;

    public bool Die;
    /// <summary>
    /// Keeps the death sequence to a single run, since Die stays true on every later frame.
    /// </summary>
    bool dieFlag = false;

    public GameObject DieBot;
    public GameObject DieBotLow;

    public bool NormalBot; //для глобал статс

    public bool OtherCollider;

    public bool Plastinka;
    bool rampa;

    public bool Boss;
    public GameObject BossDestroy;
    public AutoCam SwapTargetCamera;

    public Transform RayStartPoint;
    /// <summary>
    /// 2.6 when the ray starts from the bot's own transform, 1.3 when a separate RayStartPoint is
    /// assigned.
    /// </summary>
    float CustomRayLenght;
    public Collider CurObstacle;

    private void Awake()
    {
        // get the car controller
        m_Car = GetComponent<CarController>();
    }

    private void Start()
    {
        if (RayStartPoint == null)
        {
            RayStartPoint = transform;
            CustomRayLenght = 2.6f;
        }
        else
        {
            CustomRayLenght = 1.3f;
        }

        Die = false;
        dieFlag = false;
        if (SceneManager.GetActiveScene().name == "rampa")
        {
            rampa = true;
        }

        // In the "rampa" scene a boss is not counted here, while DestroyBoss subtracts one for
        // every boss it removes.
        if (NormalBot)
        {
            if (rampa)
            {
                if (!Boss)
                {
                    GlobalStats.Instance.Enemys += 1;
                }
            }
            else
            {
                GlobalStats.Instance.Enemys += 1;
            }


        }


    }

    private void Update()
    {
        if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win)
        {
            gameObject.SetActive(false);
        }

        if (!Die)
        {

            if (rampa) //Если рампа то враги умирают при падении с высоты
            {
                // Bosses are exempt; Die set here takes effect next frame, since this frame
                // already took the alive branch.
                if (transform.position.y < 10f && !Boss)
                {
                    if (!AchivEvents.Instance.complateAchiv[19])
                    {
                        AchivEvents.Instance.EnableAchivEvent(19, 10); //Кладбище рампы
                    }

                    Die = true;
                    SoundPlayer.Instance.Play("r2d2_death", 1f);
                }
            }


            RaycastHit hit;

            if (Physics.Raycast(new Ray(RayStartPoint.position, transform.forward), out hit, CustomRayLenght))
            {
                Debug.DrawLine(RayStartPoint.position, hit.point);

                // A "Ball" hit changes neither flag, so they keep last frame's values.
                if (hit.collider.tag == "ArmorCollider")
                {
                    NearPlayer = true;
                    OtherCollider = true;
                    CurObstacle = hit.collider;
                }
                else if ((hit.collider.tag != "Ball"))
                {
                    NearPlayer = false;
                    OtherCollider = true;
                }

            }
            else
            {
                // CurObstacle keeps its last collider when nothing is hit.
                NearPlayer = false;
                OtherCollider = false;
            }


        }
        else
        {

            if (h != 0f)
            {
                // With t = deltaTime/10, at 60 fps t is about 0.0017, so h = 1 drops to about
                // 0.998 per frame and the dead car coasts.
                h = Mathf.Lerp(h, 0f, Time.deltaTime / 10f);
            }

            if (v != 0f)
            {
                v = Mathf.Lerp(v, 0f, Time.deltaTime / 10f);
            }


            if (!dieFlag)
            {

                if (NormalBot)
                {
                    // Only kills in the first 15 s count; achivTimer starts at 20.
                    if (WinLost.achivTimer > 5f && !AchivEvents.Instance.complateAchiv[3])//Achiv3 Месть за плохие дороги
                    {
                        AchivEvents.Instance.EnableAchivEvent(3, 2);
                    }
                }

                if (!Boss)
                {

                    if (PlatformController.Instance.HightQuality)
                    {
                        Instantiate(DieBot, transform.position, Quaternion.identity);
                    }
                    else
                    {
                        Instantiate(DieBotLow, transform.position, Quaternion.identity);
                    }

                    if (NormalBot)
                    {
                        GlobalStats.Instance.Enemys -= 1;
                    }


                    // Destroy removes the object at the end of this frame, after the wreck has
                    // spawned.
                    Destroy(gameObject);
                }
                else
                {
                    // After 3.25 s the coroutine spawns BossDestroy and 0.5 s later returns the
                    // camera to the "Player"-tagged object, 3.75 s in all.
                    SwapTargetCamera.SetTarget(transform);
                    StartCoroutine(DestroyBoss(3.25f));
                }

                dieFlag = true;


            }

        }



    }


    IEnumerator DestroyBoss(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Instantiate(BossDestroy, transform.position, Quaternion.identity);

        yield return new WaitForSeconds(0.5f);

        SwapTargetCamera.SetTarget(GameObject.FindGameObjectWithTag("Player").transform);
        GlobalStats.Instance.Enemys -= 1;
        Destroy(gameObject);
    }


    private void FixedUpdate()
    {
        // Input reaches the car only while WinLost.StartBattle is true; in every other case, the
        // menu scene included, all four Move arguments are zero.
        if (WinLost.StartBattle || Application.loadedLevelName == "menu")
        {
            if (WinLost.StartBattle)
            {
                // pass the input to the car!
                m_Car.Move(h, v, v, 0f);
            }
            else
            {
                m_Car.Move(0f, 0f, 0f, 0f);
            }

        }
        else
        {
            m_Car.Move(0f, 0f, 0f, 0f);
        }

    }


}
