using UnityEngine;

public class ArmorStats : MonoBehaviour {
	public float Defence;
	public float Weight;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
