using UnityEngine;

public class Stamina : MonoBehaviour {

	public GameObject[] RandomItem;
	// Use this for initialization
	void Start () {
		
		// Turns on exactly one randomly picked item and leaves the others as they are.
		RandomItem [Random.Range(0, RandomItem.Length)].SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
