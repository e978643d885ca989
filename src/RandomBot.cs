/*
 * Picks one mini bot at Start by rolling 0 to 99 and taking the first entry whose Chance is at
 * least the roll. Spawn creates it at the SpawnPoint object and destroys this one.
 */
using UnityEngine;
using UnityEngine.UI;

public class RandomBot : MonoBehaviour {

	public GameObject[] AllMiniBots;
	public float[] Chance;
	public Sprite[] AllImage;
	public Image curImage;
	int randomItem;
	GameObject spawnItem;

	Transform SpawnPoint;
	// Use this for initialization
	void Start () {

		randomItem = Random.Range (0, 100);
		SpawnPoint = GameObject.FindGameObjectWithTag ("SpawnPoint").transform;

			for(int i = 0; i < AllMiniBots.Length; i++){

				// With rising thresholds such as {50, 99}, a roll of 30 picks entry 0 and a roll
				// of 70 picks entry 1.
				if (Chance [i] >= randomItem) {
					spawnItem = AllMiniBots [i];
					curImage.sprite = AllImage [i];
					break;
				}
			}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Spawn(){
		Instantiate (spawnItem, SpawnPoint.position, Quaternion.identity);

		Destroy (gameObject);
	}
}
