/*
 * Every physics step, casts a ray forward from MainCheck and each of its child transforms and
 * hands the hits to the weapon component on this object. Hits on objects tagged ArmorCollider go
 * to AttackEnemy along with their ArmorBeh. Other hits, except those tagged Ball, go to
 * AttackObstacle, which only five weapon types receive. For the player's weapon it also requests
 * achievement 0 on armor hits, and achievement 2 after bodies at low health have been hit. attack
 * ends each step holding the result of the last ray cast.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponsDamage : MonoBehaviour {

	public float RayCastLenght = 0.8f;
	private float timer;

	public GameObject MainCheck;
	private Transform [] allCheck;

	private float maxTime = 5f;
	private float timeInEnemys;

	public bool attack;
	private Saw sawScript;
	private Mace maceScript;
	private Sverlo sverloScript;
	private Ognemet ognemetScript;
	private Pole poleScript;
	private Magnit magnitScript;
	private Shoker shokerScript;
	private ShootShoker shootShokerScript;
	private Gvozdostrel gvosdostrelScript;
	private MinaBeh minaBehScript;
	private BotPena botPenaScript;

	private bool Player;
	private int killed;
	/// <summary>
	/// Holds every body already counted, so hitting the same body again in later steps adds nothing
	/// to killed.
	/// </summary>
	private HashSet<ArmorBeh> killedBodies = new HashSet<ArmorBeh>();
	void Start () {
		// The else-if chain stores only the first component found in this order, so at most one
		// weapon field is set and any later type on the same object is ignored.
		if ((sawScript=GetComponent<Saw>())!=null){
		}else if((maceScript=GetComponent<Mace>())!=null){
		}else if((sverloScript=GetComponent<Sverlo>())!=null){
		}else if((ognemetScript=GetComponent<Ognemet>())!=null){
		}else if((poleScript=GetComponent<Pole>())!=null){
		}else if((magnitScript=GetComponent<Magnit>())!=null){
		}else if((shokerScript=GetComponent<Shoker>())!=null){
		}else if((shootShokerScript=GetComponent<ShootShoker>())!=null){
		}else if((gvosdostrelScript=GetComponent<Gvozdostrel>())!=null){
		}else if((minaBehScript=GetComponent<MinaBeh>())!=null){
		}else if((botPenaScript=GetComponent<BotPena>())!=null){
		}

		// GetComponentsInChildren includes MainCheck's own transform, so it casts a ray as well.
		allCheck = MainCheck.GetComponentsInChildren<Transform> ();
		// Player is decided only here; enabling CarUserControl later does not change it.
		CarUserControl PlayerScr = GetComponentInParent<CarUserControl>();
		if (PlayerScr!=null && PlayerScr.enabled) {
			Player = true;
		}
	}
	
	// Update is called once per frame
	void Update () {

	}

	void FixedUpdate () {

			// Each check point is handled on its own, so two rays that hit the same armor in one
			// step attack it twice.
			for (int i = 0; i < allCheck.Length; i++) {

				Debug.DrawLine (allCheck[i].position, allCheck[i].position + RayCastLenght*allCheck[i].forward);

				RaycastHit hit;

				// Hits farther than RayCastLenght, 0.8 by default, are ignored.
				if (Physics.Raycast (new Ray(allCheck[i].position, allCheck [i].forward), out hit, RayCastLenght)) {
					attack = true;

					if (hit.collider.tag == "ArmorCollider") {
						// ArmorBeh is looked up on the hit collider's own object, not on its
						// parents.
						ArmorBeh ArmorD = hit.collider.GetComponent<ArmorBeh>();
						if (Player) {
							// The request is sent only while achievement 0 is not yet marked done.
							if(!AchivEvents.Instance.complateAchiv[0]){
								AchivEvents.Instance.EnableAchivEvent(0,10);
							}
						} else {
						}

						if(sawScript!=null){
							sawScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(maceScript!=null){
							maceScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(sverloScript!=null){
							sverloScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(ognemetScript!=null){
							ognemetScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(poleScript!=null){
							poleScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(magnitScript!=null){
							magnitScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(shokerScript!=null){
							shokerScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(shootShokerScript!=null){
							shootShokerScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(gvosdostrelScript!=null){
							gvosdostrelScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(minaBehScript!=null){
							minaBehScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						if(botPenaScript!=null){
							botPenaScript.AttackEnemy(hit.point,hit.collider.gameObject, ArmorD);
						}
						// This runs after the weapon has attacked. killed counts distinct bodies
						// hit at or below 10 HP, so the third one (killed > 2) requests achievement 2.
						if(ArmorD.ArmorType == ArmorBeh.enArmorType.body && ArmorD.CurHp<=10f && Player && killedBodies.Add(ArmorD)){
							killed++;
							if(killed>2 && !AchivEvents.Instance.complateAchiv[2]){
								AchivEvents.Instance.EnableAchivEvent(2,10);
							}

						}else {

						}
					}else if(hit.collider.tag != "Ball") {
						if(sawScript!=null){
							sawScript.AttackObstacle(hit.point);
						}
						if(maceScript!=null){
							maceScript.AttackObstacle(hit.point);
						}
						if(sverloScript!=null){
							sverloScript.AttackObstacle(hit.point);
						}
						if(ognemetScript!=null){
							ognemetScript.AttackObstacle(hit.point);
						}
						if(poleScript!=null){
							poleScript.AttackObstacle(hit.point);
						}
					}

				}else{
					// Any ray that misses clears attack, even when an earlier ray in the same step
					// hit.
					if(attack){
						attack=false;
					}
				}
			}
	}
}
