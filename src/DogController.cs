/*
 * Animates a bot and makes it attack. While BotControl reports the player near, it fires an attack
 * trigger every AttackDelay seconds and schedules damage to the current obstacle. Otherwise it
 * runs once the battle has started and sets the animation speed from the car's speed.
 */
using UnityEngine;

public class DogController : MonoBehaviour {

	private CarController CarControl;

	private Animator Anim;

	private BotControl BotController;
	private float ololo;

	public float Damage;

	public float AttackDelay = 1.5f;
	private float curAttackDelay;
	// Use this for initialization
	void Start () {
		CarControl = GetComponent<CarController>();
		Anim = GetComponent<Animator> ();
		BotController = GetComponent<BotControl>();
	}
	
	// Update is called once per frame
	void Update () {
		if (BotController.NearPlayer) {

		} else {

		}

		// The cooldown counts down every frame, whether the player is near or not.
		if (curAttackDelay > 0f) {
			curAttackDelay-=Time.deltaTime;
		} else {

		}


		if (BotController.NearPlayer) {
			if(curAttackDelay<=0f){
				// Damage lands 0.1 seconds after the trigger, against whatever CurObstacle is at
				// that time.
				Invoke("Attack",0.1f);
				Anim.SetTrigger("attack");
				Anim.speed = 1;
				curAttackDelay = AttackDelay;
			}else{
				WalkANim();
			}

		} else {
			if(!WinLost.StartBattle){
				Anim.SetBool("run",false);
			}else{
				Anim.SetBool("run",true);
				WalkANim();
			}
		}
	}

	private void Attack(){
		// CurObstacle, unless destroyed since the trigger, must carry ArmorBeh.
		if (BotController.CurObstacle != null)
			BotController.CurObstacle.GetComponent<ArmorBeh>().TakeDamage(Damage,BotController.CurObstacle.transform.position);
		// The int Range gives 1 to 4, so the sound names end in 11 through 14.
		SoundPlayer.Instance.Play("robot_sound1"+Random.Range(1,5),2);
	}

	private void WalkANim(){
		if (CarControl.CurrentSpeed > 0f) {
			// A speed of 5 with MaxSpeed 10 plays the animation at half rate.
			Anim.speed = CarControl.CurrentSpeed / CarControl.MaxSpeed;
		} else {
			Anim.speed = CarControl.CurrentSpeed / CarControl.MaxSpeed;
		}	
	}
}
