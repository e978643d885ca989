using UnityEngine;
using UnityEngine.UI;

public class PlayerSpawnPizduks : MonoBehaviour {
	public GameObject[] MiniBotsButton;
	public Transform SpawnOnParent;

	// Use this for initialization
	void Start () {
		// The first spawn comes after 3 s. The repeat interval is fixed at start, between 2 and 9
		// because the int Range excludes its upper bound.
		InvokeRepeating ("SpawnMiniBots", 3, Random.Range (2, 10));
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void SpawnMiniBots(){
		Instantiate (MiniBotsButton [Random.Range (0, MiniBotsButton.Length)], SpawnOnParent.position, Quaternion.identity);
	}
}
