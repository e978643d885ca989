/*
 * Deals Damage on each call and also sets body armor alight. On a body part it plays the fourth
 * BodyParticles effect, refills curFireTime to maxFireTime and sets StartFire, and ArmorBeh
 * handles the burning from there.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class Ognemet : MonoBehaviour
{
    public float Damage;
    public int BotName = 10;

    void Start ()
	{

    }
	
	void Update ()
	{
		
	}

    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        ABScript.TakeDamage(Damage, hitPoint);
        if (BotName != 10) { DPSmeter.Instance.BotsDps[BotName] += Damage; }

        if (ABScript.ArmorType == ArmorBeh.enArmorType.body)
        {
            ABScript.BodyParticles[3].Play();
            ABScript.curFireTime = ABScript.maxFireTime;
            ABScript.StartFire = true;
            // This check uses the weapon's own car, so only hits from a car with CarUserControl
            // enabled count toward achievement 10.
            if (AchivEvents.Instance.complateAchiv[10] == false && this.gameObject.GetComponentInParent<CarUserControl>().enabled)
            {
                AchivEvents.Instance.EnableAchivEvent(10, 1);
            }
        }
    }

    public void AttackObstacle(Vector3 hitPoint)
    {

    }

    public void SpawnSparks(Vector3 hitPoint)
    {

    }
}
