/*
 * Runs a timed football match. Rays cast forward from the children of RedCheck and GreenCheck find
 * the ball or a robot's armor collider in a goal area. A ball hit scores for the opposite team
 * through GetScore and moves the ball to RespawnPoint, and an armor hit moves that robot's
 * rigidbody to RespawnPoint after 0.1 s. FixedUpdate counts the timer down and shows it as mm:ss,
 * and at zero Update reports the result once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FootbollController : MonoBehaviour {

	public Transform RedCheck;
	Transform[] allRedCheck;
	public Transform GreenCheck;
	Transform[] allGreenCheck;

	public float RayLenght;
	public Transform RespawnPoint;
	public int RedScore;
	public int GreenScore;
	public float Timer;


	public Text RedTeam;
	public Text GreenTeam;
	public Text TimerLabel;


	bool scored;
	bool stopper;

	// Use this for initialization
	void Start () {
		// GetComponentsInChildren includes RedCheck's own transform, so it casts a ray too.
		allRedCheck = RedCheck.GetComponentsInChildren<Transform> ();
		allGreenCheck = GreenCheck.GetComponentsInChildren<Transform> ();
	}

	void FixedUpdate () {
		if (Timer > 0) {
			Timer -= Time.deltaTime;
		}


	
		// Minutes and seconds under 10 get a leading zero: Timer 125.4 gives 2 minutes and 5.4 %
		// 60 seconds, shown as "02:05".
		if (Timer % 60 < 10) {
			if (Timer / 60 < 10) { 
				TimerLabel.text = "0" + (int)(Timer / 60) + ":0" + (int)(Timer % 60);
			} else {
				TimerLabel.text = "" + (int)(Timer / 60) + ":0" + (int)(Timer % 60);
			}
		} else {
			if (Timer / 60 < 10) {
				TimerLabel.text = "0" + (int)(Timer / 60) + ":" + (int)(Timer % 60);
			} else {
				TimerLabel.text = "" + (int)(Timer / 60) + ":" + (int)(Timer % 60);
			}
		}
	}


	void Update () {
		

		for(int i = 0; i < allRedCheck.Length; i++){
			Debug.DrawLine (allRedCheck[i].position, allRedCheck[i].position + RayLenght * allRedCheck[i].forward);
			RaycastHit hit;
			if (Physics.Raycast (allRedCheck[i].position, allRedCheck[i].forward, out hit, RayLenght)) {
				if (hit.collider.tag == "ArmorCollider") {

					StartCoroutine (RestartBots (hit.collider));
					// break stops at the first ray per side that hits a tagged collider, so each
					// side starts at most one coroutine per frame.
					break;
				} else if (hit.collider.tag == "Ball") {
					StartCoroutine (GetScore (hit.collider, true));
					break;
				}
			}
		}
			for(int i = 0; i < allGreenCheck.Length; i++){
				Debug.DrawLine (allGreenCheck[i].position, allGreenCheck[i].position + RayLenght * allGreenCheck[i].forward);
				RaycastHit hit;
				if (Physics.Raycast (allGreenCheck[i].position, allGreenCheck[i].forward, out hit, RayLenght)) {
					if (hit.collider.tag == "ArmorCollider") {

						StartCoroutine (RestartBots (hit.collider));
						break;
					} else if(hit.collider.tag == "Ball"){
						StartCoroutine (GetScore (hit.collider, false));
						break;
					}
				}
			
		}


		// stopper keeps the result from firing again; only a red lead loses, so a tie counts as a
		// win and stores level completion as 2.
		if (Timer <= 0 && !stopper) {
			if (RedScore > GreenScore) {
				WinLost.Instance.OnLose ();
			} else {
				WinLost.Instance.OnWin ();

				PlayerPrefsHelper.SetInt ("ComplateLevel"+LevelLoader.Instance.selectedLevel,2);
			}
			stopper = true;
		}
	}

	IEnumerator RestartBots(Collider col){
		yield return new WaitForSeconds (0.1f);
		col.transform.GetComponentInParent<Rigidbody> ().gameObject.transform.position = RespawnPoint.position;
	}

	IEnumerator GetScore(Collider col, bool redTeam){
		yield return new WaitForSeconds (0.1f);
		// The ball can stay on the ray for several frames and start several coroutines. scored makes
		// sure only the first of them scores, and it stays set for 0.5 s.
		if (!scored) {
			col.transform.position = RespawnPoint.position;

			if (redTeam) {GreenScore++; SoundPlayer.Instance.Play("_12point+",1f);} else { RedScore++; SoundPlayer.Instance.Play("_12point+",1f);}
			scored = true;
		}
		RedTeam.text = "" + RedScore;
		GreenTeam.text = "" + GreenScore;
		yield return new WaitForSeconds (0.5f);
		scored = false;
	}	
		
}
