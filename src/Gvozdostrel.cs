/*
 * Ranged weapon on a cooldown. When the cooldown has run out, AttackEnemy damages the armor scaled
 * by WinLost.BotsDamage and launches a bullet. It then pushes the target forward and kicks its own
 * body back and up. Finally it restarts the cooldown, which FixedUpdate counts down.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class Gvozdostrel : MonoBehaviour {

    public float Damage;
    public float Delay = 0.3f;
    public GameObject Bullet;
    public Transform SpawnPoint;
    float curDelayState;
    public GameObject MetallParticle;
    Rigidbody botRB;
    // Use this for initialization
    void Start () {
        // The recoil in AttackEnemy goes to the nearest Rigidbody up the hierarchy, cached once
        // here.
        botRB = GetComponentInParent<Rigidbody>();
    }
	
	// Update is called once per frame
	void FixedUpdate () {
        if (curDelayState > 0)
        {
            curDelayState -= Time.deltaTime;
        }
	}

    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        if (curDelayState <= 0)
        {
            ABScript.TakeDamage(Damage * WinLost.BotsDamage, hitPoint);
            GameObject bullet = Instantiate(Bullet, SpawnPoint.position, transform.rotation);
            bullet.GetComponent<Rigidbody>().AddForce(transform.forward * 7000);

            target.GetComponentInParent<Rigidbody>().AddForce(transform.forward * 100000);
            // The recoil is much stronger than the push on the target: 1,200,000 backward against
            // 100,000 forward, plus 300,000 upward on the shooter.
            botRB.AddForce(transform.forward * -1200000);
            botRB.AddForce(Vector3.up * 300000);

            curDelayState = Delay;
            Instantiate(MetallParticle, SpawnPoint.position, SpawnPoint.rotation);
        }
    }
    public void AttackObstacle(Vector3 hitPoint)
    {

    }
    public void SpawnSparks(Vector3 hitPoint)
    {

    }
}
