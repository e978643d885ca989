using UnityEngine;

public class TestAd : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

      
	
	}
    public void Mandatory()
    {
        // Shows a mandatory interstitial ad on demand.
        AMEvents.Ad.Interstitial.ShowMandatoryInterstitial();

        Debug.Log("mandatory");

        
    }
}
