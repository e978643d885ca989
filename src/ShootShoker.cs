/*
 * Latches onto a target on a 13 s cooldown. AttackEnemy damages the target and turns on connect,
 * which makes FixedUpdate pin the Bullet to the target. A NormalBot target has its BotControl
 * swapped for CarUserControl, the camera follows it, and any level bot controllers on it are
 * disabled. The affected components are stored in fields so ResetCamera can undo this. ResetCamera
 * runs after 10 s or when the target is gone, and restores the camera, controllers and Bullet.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class ShootShoker : MonoBehaviour
{
    public float Damage;
    public float Delay = 13f;
    public Transform Bullet;
    public Transform SpawnPoint;
    public int BotName = 10;
    float curDelayState;
    public AutoCam autoCamScript;
    BotControl targetBotControl;
    CarUserControl targetBotUserControl;

    BotsLevelNormal NormalBotControl;
    BotLevelsRace RaceBotControl;
    BotsLevelRampa RampaBotControl;
    bool connect;
    Transform targetPoint;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (curDelayState > 0)
        {
            curDelayState -= Time.deltaTime;
        }
        if (connect)
        {
            // Unity's null check treats a destroyed object as null, so losing the target ends the
            // link early and restores control.
            if (targetPoint == null) { ResetCamera(); }
            else { Bullet.transform.position = targetPoint.position; }
        }
    }

    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        if (curDelayState <= 0)
        {
            ABScript.TakeDamage(Damage, hitPoint);
            if (BotName != 10) { DPSmeter.Instance.BotsDps[BotName] += Damage; }
            connect = true;
            curDelayState = Delay;
            targetPoint = target.transform;

            // The assignment inside the condition keeps the BotControl in a field for ResetCamera
            // to switch back later.
            if ((targetBotControl = target.GetComponentInParent<BotControl>()) != null)
            {
                if (targetBotControl.NormalBot == true)
                {
                    autoCamScript.SetTarget(targetBotControl.gameObject.transform);
                    targetBotControl.enabled = false;
                    targetBotUserControl = target.GetComponentInParent<CarUserControl>();
                    // For the length of the link, the bot's BotControl is off and its
                    // CarUserControl is on.
                    targetBotUserControl.enabled = true;
                }
            }
            else
            {
                // ResetCamera also clears connect and returns the Bullet. Against a target without
                // BotControl the link therefore ends at once, but the damage, sounds and cooldown
                // still apply.
                ResetCamera();
            }
            SoundPlayer.Instance.Play("3electroshocker2", 1);
            SoundPlayer.Instance.Play("11hypnosis", 2);


            // These fields are overwritten on each hit, including with null, so ResetCamera
            // re-enables only the latest target's controllers.
            if ((NormalBotControl = target.GetComponentInParent<BotsLevelNormal>()) != null)
            {
                NormalBotControl.enabled = false;
            }
            if ((RaceBotControl = target.GetComponentInParent<BotLevelsRace>()) != null)
            {
                RaceBotControl.enabled = false;
            }
            if ((RampaBotControl = target.GetComponentInParent<BotsLevelRampa>()) != null)
            {
                RampaBotControl.enabled = false;
            }
            if (AchivEvents.Instance.complateAchiv[21] == false)
            {
                AchivEvents.Instance.EnableAchivEvent(21, 1);
            }

            // With the default 13 s Delay, the 10 s reset comes before the next shot can land.
            Invoke("ResetCamera", 10);
        }
    }
    void ResetCamera()
    {
        autoCamScript.SetTarget(GameObject.FindGameObjectWithTag("Player").transform);
        // Only NormalBot targets had their controls swapped, so only they are swapped back.
        if (targetBotControl != null && targetBotControl.NormalBot)
        {
            targetBotControl.enabled = true;
            targetBotUserControl.enabled = false;
        }
        connect = false;
        Bullet.transform.position = SpawnPoint.position;
        Bullet.transform.rotation = SpawnPoint.rotation;
        if (NormalBotControl != null)
        {
            NormalBotControl.enabled = true;
        }
        if (RaceBotControl != null)
        {
            RaceBotControl.enabled = true;
        }
        if (RampaBotControl != null)
        {
            RampaBotControl.enabled = true;
        }
    }

    public void AttackObstacle(Vector3 hitPoint)
    {

    }

    public void SpawnSparks(Vector3 hitPoint)
    {

    }
}
