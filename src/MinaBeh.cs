/*
 * Mine that arms two seconds after it spawns. After that, the first AttackEnemy call deals damage
 * scaled by WinLost.BotsDamage and spawns an explosion. It also throws the target upward with
 * 500,000 force, plays a sound and destroys the mine, so the mine hits at most once.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class MinaBeh : MonoBehaviour {
    public GameObject ExplosionParticle;
    bool active;
    public float Damage;
    void Start()
    {
        Invoke("ActiveMine", 2);
    }
    void Update()
    {

    }
    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        if (active)
        {
            ABScript.TakeDamage(Damage * WinLost.BotsDamage, hitPoint);
            Instantiate(ExplosionParticle, transform.position, Quaternion.identity);
            target.GetComponentInParent<Rigidbody>().AddForce(Vector3.up * 500000);
            // The integer Random.Range excludes its upper bound, so the suffix is 1 or 2.
            SoundPlayer.Instance.Play("8explosion"+Random.Range(1,3), 2);
            // Achievement 13 counts only when the target's car has CarUserControl enabled.
            if(AchivEvents.Instance.complateAchiv[13] == false && target.GetComponentInParent<CarUserControl>().enabled )
                {
                AchivEvents.Instance.EnableAchivEvent(13, 1);
            }
            Destroy(gameObject);
        }

    }

    void ActiveMine()
    {
        active = true;
    }
}
