/*
 * Plain contact weapon: every AttackEnemy call deals Damage with no cooldown and, unless BotName
 * is 10, adds it to that bot's DPS entry.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class Shoker : MonoBehaviour
{
    
    public float Damage;
    public int BotName = 10;

    // Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        ABScript.TakeDamage(Damage, hitPoint);
        if (BotName != 10) { DPSmeter.Instance.BotsDps[BotName] += Damage; }
    }

    public void AttackObstacle(Vector3 hitPoint)
    {

    }

    public void SpawnSparks(Vector3 hitPoint)
    {

    }
}
