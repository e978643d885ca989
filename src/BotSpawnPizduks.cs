/*
 * Spawns a random mini bot at SpawnPosition on a repeating timer and shows the spawn count in
 * Score. Update declares a win once, when GlobalStats enemies exceed 110.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotSpawnPizduks : MonoBehaviour {
	public GameObject[] MiniBots;
	public Transform SpawnPosition;
	public Text Score;
	int counter;
	bool stopper;
	// Use this for initialization
	void Start () {
		// The interval is drawn once as an integer from 10 to 14 seconds.
		InvokeRepeating ("SpawnMiniBots", 0, Random.Range (10, 15));
		GlobalStats.Instance.Enemys = 100;
	}
	
	// Update is called once per frame
	void Update () {

		if (!stopper && GlobalStats.Instance.Enemys > 110) {
			WinLost.Instance.OnWin ();
			stopper = true;
		}

	}

	void SpawnMiniBots(){
		counter++;
		if (Score != null) {
			Score.text = string.Empty + counter;
		}
		Instantiate (MiniBots [Random.Range (0, MiniBots.Length)], SpawnPosition.position, Quaternion.identity);
	}
}
