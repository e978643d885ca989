using UnityEngine;

public class StenkaPress : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Surviving 25 s after this object starts grants the full progress of achievement 14.
		Invoke("GiveAchivPress", 25);
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	void GiveAchivPress(){
		if (!AchivEvents.Instance.complateAchiv[14]) {
			AchivEvents.Instance.EnableAchivEvent (14, 10);
		}

	}

	public void StartBur(){
	}
}
