/*
 * Keeps the last awoken instance and passes ad requests to the interstitial service.
 */
using UnityEngine;

public class AdController : MonoBehaviour {

	public static AdController Instance;

	void Awake () {
		Instance = this;
	}

	public void ShowAd () {
		AMEvents.Ad.Interstitial.ShowInterstitial ();
	}
}
