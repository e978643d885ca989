/*
 * Melee weapon that swings through an Animator trigger. A bot swings whenever its BotControl
 * reports NearPlayer. The player's copy sets MaceAttack.MaceType every frame and swings while
 * MaceAttack.Attack is held. AttackEnemy deals fixed damage and plays a sound.
 */
using UnityEngine;

[RequireComponent(typeof(WeaponsDamage))]
public class Mace : MonoBehaviour
{
    public int Damage = 10;
    public bool Player;
    public BotControl BCScript;
    public Animator anim;
    public int BotName = 10;

    void Start ()
	{

    }
	
	void Update ()
	{
	    if (Player == false)
	    {
	        if (BCScript.NearPlayer)
	        {
	            anim.SetTrigger("attack");
	        }
	    }
	    else
	    {
	        MaceAttack.MaceType = true;
	        if (MaceAttack.Attack)
	        {
	            anim.SetTrigger("attack");
	        }
	    }
    }

    public void AttackEnemy(Vector3 hitPoint, GameObject target, ArmorBeh ABScript)
    {
        ABScript.TakeDamage(Damage, hitPoint);
        // A BotName of 10 skips DPS tracking; any other value indexes DPSmeter's BotsDps.
        if (BotName != 10) { DPSmeter.Instance.BotsDps[BotName] += Damage; }
        SoundPlayer.Instance.Play("sledge", 0.5f);
    }

    public void AttackObstacle(Vector3 hitPoint)
    {
		
    }

    public void SpawnSparks(Vector3 hitPoint)
    {
		
    }
}
