/*
 * Drives the in-game overlay every frame from two inputs: the shop flag, set by the shop and back
 * buttons, and NGameMenu's state. With shop set, it shows the shop, hides controls, freezes time
 * and picks the normal or no-internet panel by network reachability. Otherwise it shows the pause,
 * loss or win panel for the state, or restores play with timeScale 1 and hides them all.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMenuControl : MonoBehaviour {

	public static GameMenuControl Instance;
	public GameObject PausePanel;
	public GameObject UserControll;
	public GameObject WinContainer;
	public GameObject LoseContainer;
	public GameObject ShopWindow;
	public GameObject NoInternet;
	public GameObject Normals;
	public bool shop;

	void Awake(){
		Instance = this;
	}
	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {

		if (shop) {
			ShopWindow.SetActive (true);
			UserControll.SetActive (false);


			// After the shop closes, time returns to 1 only through the last branch below, when
			// NGameMenu is in none of the pause, loss or win states.
			Time.timeScale = 0;

			if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork || Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork) {
				Normals.SetActive (true);
				if (NoInternet != null)
					NoInternet.SetActive (false);

			} else {
				if (NoInternet != null) {
					NoInternet.SetActive (true);
					Normals.SetActive (false);
				}
			}

		} else {
			ShopWindow.SetActive (false);
			if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause) {
				if (!PausePanel.activeSelf) {
					PausePanel.SetActive (true);
					UserControll.SetActive (false);
				}

				Time.timeScale = 0;
			} else if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Loss) {
				UserControll.SetActive (false);

				LoseContainer.SetActive (true);
			} else if (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win) {
				if (!WinContainer.activeSelf) {
					UserControll.SetActive (false);
					WinContainer.SetActive (true);
				}
			} else {
				Time.timeScale = 1;
				PausePanel.SetActive (false);
				UserControll.SetActive (true);
				WinContainer.SetActive (false);
				LoseContainer.SetActive (false);
			}
		}
	}

	public void OnMenuButtonClick(){

		// Once level 0 is completed (stored 2 or more), going to the menu sets SkipMainMenu and
		// creates GirlTutor if it is missing.
		if (PlayerPrefsHelper.GetInt ("ComplateLevel0", 0) >= 2) {
			PlayerPrefsHelper.SetInt ("SkipMainMenu", 1);
			if (!PlayerPrefsHelper.HasKey ("GirlTutor")) {
				PlayerPrefsHelper.SetInt ("GirlTutor", 1);
			}
		}

		AdController.Instance.ShowAd();
		// Pause or the shop may have left timeScale at 0, so it is reset before the menu loads.
		Time.timeScale = 1;
		CustomLevelLoader.LoadLevel ("menu");
	}


	public void OnShopButtonClick(){

		shop = true;
	}

	public void OnBackButtonClick(){

		shop = false;
	}
}
