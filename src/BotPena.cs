/*
 * Fires a projectile on a cooldown. AttackEnemy spawns a copy of Pena at SpawnPoint and starts the
 * particles. FixedUpdate counts the cooldown down and keeps the particles stopped once it runs
 * out.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class BotPena : MonoBehaviour
{

    public GameObject Pena;
    public Transform SpawnPoint;
    public float Delay = 3f;
    float curDelay;
    public float Damage;
    public ParticleSystem PenaParticles;

    void Start()
    {

    }
    void FixedUpdate()
    {
        if (curDelay > 0) { curDelay -= Time.deltaTime; }
        else { PenaParticles.Stop(); }
    }
    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        // Calls made during the cooldown do nothing, and the hit arguments are not used.
        if (curDelay <= 0)
        {
            curDelay = Delay;
            PenaParticles.Play();
            Instantiate(Pena, SpawnPoint.position, Quaternion.identity);
        }
    }
}
