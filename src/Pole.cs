/*
 * Contact weapon that deals Damage at most once every 0.1 s. A hit lands only when the delay
 * counted down in FixedUpdate has reached zero, and each hit restarts the delay.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class Pole : MonoBehaviour
{
    public float Damage;
	float delay;
    float maxDelay = 0.1f;
    public int BotName = 10;

    void Start()
    {

    }

    void FixedUpdate()
    {
        if(delay>0)
        {
            delay -= Time.deltaTime;
        }
    }

    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        if (delay <= 0)
        {
            ABScript.TakeDamage(Damage, hitPoint);
            if (BotName != 10) { DPSmeter.Instance.BotsDps[BotName] += Damage; }
            delay = maxDelay;
        }
    }

    public void AttackObstacle(Vector3 hitPoint)
    {
		
    }

    public void SpawnSparks(Vector3 hitPoint)
    {
		
    }
}
