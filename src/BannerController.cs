/*
 * Shows a startup promo banner for an in-app item unless the item is bought, Show is off, or the
 * static SHOWN flag is set. While the banner is up, FixedUpdate requests an interstitial on every
 * fixed step from the 5 second mark until an impression arrives. The banner closes when the
 * interstitial finishes, or after 15 seconds in any case. Either way SHOWN is set, so later
 * instances skip the banner.
 */
using UnityEngine;
using UnityEngine.UI;

public class BannerController : MonoBehaviour {

	[Header("Show banner at startup?")]
	public bool Show;

	private bool preLoad;



	[Header("Panel Objects")]
	public GameObject localInterface;
	public GameObject bannerPanel;
	public UITexture button;
	public Camera camera;
	public GameObject spinner;
	public GameObject text1;
	public GameObject text2;
	public GameObject noNet;
	public GameObject blackScreen;
	public string INAPP_ID;

	public static bool SHOWN;

	void Start () {
		preLoad = false;
		if (SHOWN || PELLATORStoreManager.Instance.FindItemByID(INAPP_ID).bought || !Show)
		{
			if(localInterface != null){
				localInterface.SetActive(true);
			}
			bannerPanel.SetActive(false);
		} else {
			AMEvents.Ad.Interstitial.Impression += PreLoadOff;
			AMEvents.Ad.Interstitial.VideoImpression += PreLoadOff;
			AMEvents.Ad.Interstitial.Finished += closeBannerPanel;
			AMEvents.Ad.Interstitial.VideoFinished += closeBannerPanel;
			
			
			bannerPanel.SetActive(true);
			if(localInterface != null){
				localInterface.SetActive(false);
			}
			
			Invoke("PreLoad",5.0f);
			Invoke("TimeUp",15.0f);
		}
	}



	void CorrectFont () {
		if(camera.aspect<1.5f){
			// Labels drop to size 40 only on narrow screens (a 4:3 aspect of 1.33 is below 1.5)
			// with the spinner left of -180.
			if(spinner.transform.localPosition.x<-180f){
				text1.GetComponent<LocalizedUILabel>().fontSize = 40;
				text2.GetComponent<LocalizedUILabel>().fontSize = 40;
			}
		}
		
	}

	void FixedUpdate () {
		if (bannerPanel.activeInHierarchy)
		{
			CorrectFont();
		}

		if(PELLATORStoreManager.Instance.FindItemByID(INAPP_ID).bought && bannerPanel.activeInHierarchy){
			closeBannerPanel();
		}

		// preLoad stays true until PreLoadOff or a close, so ShowInterstitial is called on every
		// fixed step in between.
		if(preLoad){
			AMEvents.Ad.Interstitial.ShowInterstitial();
		}
	}

	
	void PreLoad () {
		preLoad = true;
	}

	/// <summary>
	/// The first impression of either kind stops the repeated requests and detaches both impression
	/// handlers.
	/// </summary>
	void PreLoadOff () {
		preLoad = false;
		AMEvents.Ad.Interstitial.Impression -= PreLoadOff;
		AMEvents.Ad.Interstitial.VideoImpression -= PreLoadOff;
	}


	void closeBannerPanel() {
		bannerPanel.SetActive(false);
		if(localInterface != null){
			localInterface.SetActive(true);
		}

		AMEvents.Ad.Interstitial.Finished -= closeBannerPanel;
		AMEvents.Ad.Interstitial.VideoFinished -= closeBannerPanel;
		preLoad = false;
		SHOWN = true;
		CancelInvoke("PreLoad");
		CancelInvoke("TimeUp");
	}

	void OnDestroy () {
		AMEvents.Ad.Interstitial.Impression -= PreLoadOff;
		AMEvents.Ad.Interstitial.VideoImpression -= PreLoadOff;
		AMEvents.Ad.Interstitial.Finished -= closeBannerPanel;
		AMEvents.Ad.Interstitial.VideoFinished -= closeBannerPanel;
	}

	/// <summary>
	/// The impression handlers stay attached here until PreLoadOff or OnDestroy removes them.
	/// </summary>
	void TimeUp () {
		bannerPanel.SetActive(false);
		if(localInterface != null){
			localInterface.SetActive(true);
		}
		AMEvents.Ad.Interstitial.Finished -= closeBannerPanel;
		AMEvents.Ad.Interstitial.VideoFinished -= closeBannerPanel;
		preLoad = false;
		SHOWN = true;
	}






	void showNetFail(){
		noNet.SetActive(true);		
		noNet.GetComponent<TweenScale>().ResetToBeginning();
		noNet.GetComponent<TweenScale>().PlayForward();

		blackScreen.SetActive(true);		
		blackScreen.GetComponent<TweenAlpha>().ResetToBeginning();
		blackScreen.GetComponent<TweenAlpha>().PlayForward();
	}
	/// <summary>
	/// Closing the popup requests a mandatory interstitial.
	/// </summary>
	public void closeNetFail(){
		SoundPlayer.Instance.Play ("click",1);
		AMEvents.Ad.Interstitial.ShowMandatoryInterstitial();
		noNet.SetActive(false);
		blackScreen.SetActive(false);
	}





	public void PressButton () {
		button.color = Color.gray;
	}

	public void ReleaseButton () {
		button.color = Color.white;
	}


	//auxilary
	
	public void BuyFail(PELLATORItemBase item){
		
	}
	
	/// <summary>
	/// Writes 2 to level keys 0–19, weapon keys 3–11 and armor keys 1–5.
	/// </summary>
	void CustomeActions(){
		for(int i=0;i<20;i++)
		{
			PlayerPrefsHelper.SetInt("ComplateLevel"+i ,2);
		}
		for(int i=3;i<12;i++) {
			PlayerPrefsHelper.SetInt("openWeapon"+i , 2);
		}
		for(int i=1;i<6;i++) {
			PlayerPrefsHelper.SetInt("openArmor"+i , 2);
		}
	}


	public void BuyINAPPCombo2(PELLATORItemBase item){
		CustomeActions();
	}

	//Button action
	public void BuyINAPPItemsCombo2(){
		
		SoundPlayer.Instance.Play ("click",1);
		// An already-bought item does nothing, and a store that is not initialized shows the
		// no-network popup instead.
		if(!PELLATORStoreManager.Instance.FindItemByID(INAPP_ID).bought){
			if ( PELLATORStoreManager.Instance.inited ){
				PELLATORStoreManager.Instance.BuyItem(PELLATORStoreManager.Instance.FindItemByID(INAPP_ID), BuyINAPPCombo2, BuyFail);
			} else {
				showNetFail();
			}
		}
	}
}
