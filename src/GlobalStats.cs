/*
 * Holds the level's enemy count and the player's gold and silver, loading both currencies from
 * saved preferences on Awake and writing every change back through PlayerPrefsHelper; other
 * scripts reach it through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class GlobalStats : MonoBehaviour {
	public static GlobalStats Instance;
	public int Enemys;
	private int maxEnemys;
	public bool BackPedaling;
	public int Gold;
	public int Silver;

	public Text EnemysCounter;


	private void Awake () {
		Instance = this;
		Enemys = 0;
		Gold = PlayerPrefsHelper.GetInt("GoldMoney", 0);
		Silver =PlayerPrefsHelper.GetInt("SilverMoney", 0);
	}

	private void Start () {
		BackPedaling = false;
	}
	
	private void FixedUpdate () {
		// maxEnemys latches the first non-zero count, so the label reads defeated/total: with
		// maxEnemys 5 and Enemys 2 it shows 3/5.
		if (Enemys != 0 && maxEnemys == 0) {
			maxEnemys = Enemys;
		}

		if (Silver < 0) {
			Silver = 0;
			PlayerPrefsHelper.SetInt ("SilverMoney", 0);
			if (EnemysCounter == null) {
				MenuController.Instance.RefreshMoney ();
			}
		}

		if (EnemysCounter != null) {
			EnemysCounter.text = maxEnemys-Enemys + "/" + maxEnemys;
		}
	}
	private void Update() {
	}
	public void GetSilver(int silver) {
		PlayerPrefsHelper.SetInt("SilverMoney", PlayerPrefsHelper.GetInt("SilverMoney", 0) + silver);
		Silver = Silver + silver;
		// With no counter label assigned, the menu's money display is refreshed instead.
		if (EnemysCounter == null) {
			MenuController.Instance.RefreshMoney ();
		}
	}
	public void GetGold(int gold) {
		PlayerPrefsHelper.SetInt("GoldMoney", PlayerPrefsHelper.GetInt("GoldMoney", 0) + gold);
		Gold = Gold + gold;
		MenuController.Instance.RefreshMoney ();
	}
}
