/*
 * Shows store item labels and runs gold purchases through PELLATORStoreManager. Every 0.5 s
 * GetPriceAndLabels fills price, title and description from store items whose IDs are the indices
 * "0", "1" and so on once the store is inited, or fixed labels for the first three otherwise.
 * Update latches getInit once the store is inited. Each buy method requests item 0, 1 or 2 and
 * routes success to OnDone, which grants gold and refreshes money, and failure to OnFail.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class InappController : MonoBehaviour {
	public GameObject[] BuyButtons;
	public GameObject[] GreenOk;
	public Text[] Prices;
	public Text[] Titles;
	public Text[] Discription;
	public Text RestoreText;
	public GameObject NoNet;
	public GameObject NormalsInnap;

	bool getInit;
	// Use this for initialization
	public static bool isPurshasePaid=false;
	void Start () {
		InvokeRepeating ("GetPriceAndLabels", .5f,.5f);
	}

	void GetPriceAndLabels(){
		// Prices, Titles and Discription are indexed together, so all three need at least
		// Prices.Length entries.
		if (PELLATORStoreManager.Instance.inited){

		for (int i = 0; i < Prices.Length; i++) {
			
			Prices[i].text = PELLATORStoreManager.Instance.FindItemByID(""+i).price;
			Titles [i].text = PELLATORStoreManager.Instance.FindItemByID(""+i).Title;
			Discription[i].text = PELLATORStoreManager.Instance.FindItemByID(""+i).description;

		}
		}else {

			//If Connection to appstore is lose, use static prices.

			//Show all price
			Prices[0].text = "0.99€";
			Titles [0].text = "Small Pack Of Gold";
			Prices[1].text = "4.99€";
			Titles [1].text = "Medium Pack Of Gold";
			Prices[2].text = "9.99€";
			Titles [2].text = "Large Pack Of Gold";

		}
	}

	// Update is called once per frame
	void Update () {

		// Once set, getInit is never cleared, so a later loss of init still lets purchases start.
		if (!getInit) {
			if (PELLATORStoreManager.Instance.inited) {
				getInit = true;
			} else {
				getInit = false;
			}

		}
		// The key is deleted right after the ad, so each time the key is set shows one ad.
		if(PlayerPrefs.HasKey("fail_inapp")){
			AdController.Instance.ShowAd ();
			PlayerPrefsHelper.DeleteKey ("fail_inapp");
			Debug.Log ("show fake ad");
		}

	}

	void OnDisable () {
	}

	public void BuySmallGoldPack(){
		// Before init, a buy opens the store screen with the no-network panel instead of calling
		// the store.
		if (!getInit) {
			showNetFail ();
			return;
		}
		
		// The ID passed is a string index; OnDone parses the returned item's id back to an int.
		PELLATORStoreManager.Instance.BuyItem(PELLATORStoreManager.Instance.FindItemByID("0"), (PELLATORItemBase item) =>
			{
				OnDone(item);


			}, (PELLATORItemBase item) =>
			{
				OnFail(item);
			});
	}

	public void BuyMediumGoldPack(){
		if (!getInit) {
			showNetFail ();
			return;
		}
		PELLATORStoreManager.Instance.BuyItem(PELLATORStoreManager.Instance.FindItemByID("1"), (PELLATORItemBase item) =>
			{
				OnDone(item);


			}, (PELLATORItemBase item) =>
			{
				OnFail(item);
			});
	}

	public void BuyLargeGoldPack(){
		if (!getInit) {
			showNetFail ();
			return;
		}
		PELLATORStoreManager.Instance.BuyItem(PELLATORStoreManager.Instance.FindItemByID("2"), (PELLATORItemBase item) =>
			{
				OnDone(item);


			}, (PELLATORItemBase item) =>
			{
				OnFail(item);
			});
	}

	void OnDone(PELLATORItemBase item){

		// The product ID must parse as an integer index into the store's consumables. The gold
		// granted comes from that entry's value.
		//Do some logic after buying item
		GlobalStats.Instance.GetGold(PELLATORStoreManager.Instance.consumables[int.Parse(item.id)].value);
			MenuController.Instance.RefreshMoney ();
	}

	void OnFail(PELLATORItemBase item){
		AMEvents.Ad.Interstitial.ShowMandatoryInterstitial ();

		Debug.Log ("fail");
	}

	void showNetFail(){
		// The menu scene switches MenuController to its inapp screen; any other scene opens the
		// in-game shop through GameMenuControl.shop.
		if (SceneManager.GetActiveScene ().name == "menu") {
			MenuController.Instance.MenuType = MenuController.enMenuType.inapp;
		} else {
			GameMenuControl.Instance.shop = true;
		}


		NoNet.SetActive (true);
		NormalsInnap.SetActive (false);


	}

	public void closeNetFail(){
		SoundPlayer.Instance.Play ("click",1);
		NoNet.SetActive (false);
		AdController.Instance.ShowAd ();
	}
}
