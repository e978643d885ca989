/*
 * Contact weapon with a 0.1 s hit interval that also shoves the target sideways with 50,000 force
 * per hit. AttackObstacle instead pushes the carrying body sideways with 60,000 force, unless
 * BossPlayer is set.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class Sverlo : MonoBehaviour
{
    public bool Attack;
    public float Damage;
    public int BotName = 10;
    public bool BossPlayer;
    /// <summary>
    /// The first hit can land only after 0.1 s, and each next one 0.1 s after the last.
    /// </summary>
    float delay = 0.1f;
    float  maxDelay = 0.1f;

    void Start()
    {

    }

    void FixedUpdate()
    {
        if (delay > 0)
        {
            delay -= Time.deltaTime;
        }
    }

    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        if (delay <= 0)
        {
            ABScript.TakeDamage(Damage, hitPoint);
            target.GetComponentInParent<Rigidbody>().AddForce(transform.right * 50000);

            if (BotName != 10) { DPSmeter.Instance.BotsDps[BotName] += Damage; }
            // Restarting the delay after each hit means that, with 0.02 s physics steps, the next
            // hit needs about five steps.
            delay = maxDelay;
        }
    }
    public void AttackObstacle(Vector3 hitPoint)
    {
        if (!BossPlayer)
        {
            Rigidbody thisObjRB = GetComponentInParent<Rigidbody>();
            if (thisObjRB != null)
            {
                thisObjRB.AddForce(transform.right * 60000);
            }
        }
    }

    public void SpawnSparks(Vector3 hitPoint)
    {

    }
}
