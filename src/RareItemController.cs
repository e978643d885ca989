using UnityEngine;

public class RareItemController : MonoBehaviour {

	public GameObject[] NormalCarcass;
	public GameObject[] BossModels;
	public GameObject BossPilaSuspension;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Hides every normal body part. Every entry of the array must be assigned.
	/// </summary>
	void DisableNormalElement(){

		for (int i = 0; i < NormalCarcass.Length;i++){
			NormalCarcass [i].SetActive(false);
		}
	}
}
