/*
 * Runs a battle's countdown and outcome: FixedUpdate counts TimeToStart down to set StartBattle,
 * and LateUpdate watches the enemy count and armor health to fire OnWin or OnLose once. Each
 * outcome shows a splash, then after half a second starts a coroutine that reveals result panels,
 * pays silver and shows an ad; a win also advances saved progression for levels 0 to 3.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinLost : MonoBehaviour {
	public static WinLost Instance;
	public static int BotsDamage;
	public ArmorBeh PlayerHp;
	bool stop;
	public static bool StartBattle;
	public float TimeToStart;
	public Text TimeTostartLabel;
	public GameObject DiePlayer;
	public UTweenAlpha WinSplash;
	public UTweenAlpha LoseSplash;

	public Image LoseImage;
	public Sprite[] LosesSprites;

	public Image WinImage;
	public Sprite[] WinsSprites;


	public GameObject LeftTutor;
	public GameObject RightTutor;

	public GameObject[] Achivments = new GameObject[6];
	public int[] AchivmentsReleased = new int[6];
	/// <summary>
	/// achivTimer is static, so Awake resets it to 20 each time an instance wakes; FixedUpdate
	/// counts it down while positive.
	/// </summary>
	public static float achivTimer = 20f;

	public GameObject EnterBattle;
	public GameObject EnterGarage;
	public GameObject[] WinsContainers;

	private bool StartRevards;
	public Text SilverRevard;
	public float IncSilver;
	public float GEttingsSilver;
	private void Awake() {
		Instance = this;
		achivTimer = 20f;
	}

	void Start () {
		BotsDamage = 1;
		stop = false;
		StartBattle = false;
		TimeToStart = 3.5f;
		if (SceneManager.GetActiveScene ().name != "VideoScene") {
			SoundPlayer.Instance.Play ("321", 2f);
		}
	}
	
	void LateUpdate () {
		// stop makes the win or the loss fire at most once; a win in the same frame goes first.
		if (stop == false) {
			// The state check keeps a win from firing once the menu is already in the Win state.
			if (GlobalStats.Instance.Enemys <= 0 && NGameMenu.Instance.State != NGameMenu.NGameMenuState.Win) {
				SoundPlayer.Instance.Play ("win",1f);
				stop = true;
				OnWin ();
				if (!AchivEvents.Instance.complateAchiv [4]) {
					DPSmeter.Instance.CheckPlayerDps ();
					print ("startCheck");
				} else {
					print ("asd");
				}
				PlayerPrefsHelper.SetInt ("ComplateLevel" + LevelLoader.Instance.selectedLevel, 2);
			}
			else if (PlayerHp.CurHp <= 10f) {
				SoundPlayer.Instance.Play ("lose",1f);
				OnLose ();
				stop = true;
			}	
		}
	}

	public void OnWin() {
		WinSplash.gameObject.SetActive (true);
		Invoke ("WinDelay", 0.5f);
	}

	void WinDelay() {
		PlayerPrefsHelper.SetInt ("ComplateLevel" + LevelLoader.Instance.selectedLevel, 2);
		AnalytiAll.EventManager.LevelWin("Level #"+LevelLoader.Instance.selectedLevel, "OK");
		NGameMenu.Instance.OnWon ();

		StartCoroutine (WinAnimation (0.1f));
		// DestroyArmor adds to the saved ArmorPersent total: a win adds 51 and a loss 100, so from
		// 0 a loss then a win leaves 151.
		DestroyArmor (51);
	}

	public void OnLose() {
		Invoke ("LoseDelay", 0.5f);
		LoseSplash.gameObject.SetActive (true);
		DestroyArmor (100);
	}

	void DestroyArmor(int persent) {
		PlayerPrefsHelper.SetInt ("ArmorPersent", PlayerPrefsHelper.GetInt ("ArmorPersent", 0) + persent);
	}

	void LoseDelay() {
		NGameMenu.Instance.OnLost ();
		StartCoroutine (LoseAnimation (0.17f));
	}



	IEnumerator WinAnimation(float delay) {
		yield return new WaitForSeconds (2);
		WinsContainers [0].SetActive (false);
		WinsContainers [1].SetActive (true);
		// Achivments is indexed with AchivmentsReleased's positions, so it must be at least as
		// long.
		for (int i = 0; i < AchivmentsReleased.Length; i++) {
			if (AchivmentsReleased [i] > 0) {
				Achivments [i].SetActive (true);
			}
		}
		yield return new WaitForSeconds (0.1f);
		WinsContainers [2].SetActive (true);

		// Silver is paid at once through GetSilver; StartRevards and GEttingsSilver only drive the
		// counting label in FixedUpdate.
		StartRevards = true;
		GEttingsSilver = 250;
		GlobalStats.Instance.GetSilver ((int)GEttingsSilver);
		yield return new WaitForSeconds (1.5f);
		WinsContainers [3].SetActive (true);
		yield return new WaitForSeconds (2.5f);
		WinsContainers [4].SetActive (true);
		WinsContainers [5].SetActive (true);
		if (LevelLoader.Instance.selectedLevel == 0) {
			// Each stage is raised only if the saved PlayerStage is lower, so replaying an earlier
			// level never lowers progress or grants its unlocks again.
			if (PlayerPrefsHelper.GetInt("PlayerStage", 0) < 1) {
				PlayerPrefsHelper.SetInt ("PlayerStage", 1);
				PlayerPrefsHelper.SetInt ("SelectedLevel", 1);
			}
			EnterBattle.SetActive (true);
		} else if (LevelLoader.Instance.selectedLevel == 1) {
			if (PlayerPrefsHelper.GetInt("PlayerStage", 0) < 2) {
				PlayerPrefsHelper.SetInt ("PlayerStage", 2);
				PlayerPrefsHelper.SetInt ("OpenedArmor", 1);
				PlayerPrefsHelper.SetInt ("SelectedLevel", 2);
			}
			EnterGarage.SetActive (true);

		} else if (LevelLoader.Instance.selectedLevel == 2) {
			if (PlayerPrefsHelper.GetInt("PlayerStage", 0) < 3) {
				PlayerPrefsHelper.SetInt ("PlayerStage", 3);
				PlayerPrefsHelper.SetInt ("colorOpen", 2);
				PlayerPrefsHelper.SetInt ("SelectedLevel", 3);
			}
			EnterGarage.SetActive (true);

		} else if (LevelLoader.Instance.selectedLevel == 3) {
			if (PlayerPrefsHelper.GetInt("PlayerStage", 0) < 4) {
				PlayerPrefsHelper.SetInt ("PlayerStage", 4);
			}

			EnterGarage.SetActive (true);
		}
		yield return new WaitForSeconds (0.1f);
		AdController.Instance.ShowAd ();

	}

	IEnumerator LoseAnimation (float delay) {
		LoseImage.sprite = LosesSprites [0];
		yield return new WaitForSeconds (0.5f);
		GlobalStats.Instance.GetSilver (150);
		StartRevards = true;
		Instantiate (DiePlayer, this.transform.position, Quaternion.identity);
		// Destroy takes effect at the end of the frame, so the ad call below still runs.
		Object.Destroy (this.gameObject);
		AdController.Instance.ShowAd ();
	}

	void DisableTutor() {
		LeftTutor.SetActive (false);
		RightTutor.SetActive (false);
	}

	
	void FixedUpdate () {
		if (TimeToStart > 0f) {
			if (TimeTostartLabel != null) {
				// Shows rounded seconds left; the first step from 3.5 shows 4.
				TimeTostartLabel.text = Mathf.Round (TimeToStart) + string.Empty ;
			}
			TimeToStart -= Time.deltaTime;
		} else {
			if (TimeTostartLabel != null) {
				TimeTostartLabel.enabled = false;
			}
			// From here StartBattle is set on every fixed step, and DisableTutor hides both
			// tutorial hints 4.5 seconds later.
			Invoke ("DisableTutor", 4.5f);
			StartBattle = true;
		}
		if (StartRevards == true) {
			if (GEttingsSilver > 0) {
				// The label counts up at 75 per second until GEttingsSilver runs out: 250 takes
				// about 3.3 seconds.
				GEttingsSilver -= Time.deltaTime*75;
				IncSilver += Time.deltaTime*75;
				SilverRevard.text = Mathf.Round (IncSilver).ToString();
			}
		}
		if (achivTimer > 0) {
			achivTimer -= Time.deltaTime;
		}
	}

	public void OnEnterBattleClick() {
		// Each finished level stores the next SelectedLevel: level 0 loads game2 directly, levels
		// 1 and 2 return to the menu, and after level 3 a random level from 0 to 3 is picked,
		// since Random.Range excludes its int maximum.
		if (LevelLoader.Instance.selectedLevel == 0) {
			PlayerPrefsHelper.SetInt ("SelectedLevel", 1);
			CustomLevelLoader.LoadLevel ("game2");
		} else if (LevelLoader.Instance.selectedLevel == 1) {
			PlayerPrefsHelper.SetInt ("SelectedLevel", 2);
			CustomLevelLoader.LoadLevel ("menu");
		} else if (LevelLoader.Instance.selectedLevel == 2) {
			PlayerPrefsHelper.SetInt ("SelectedLevel", 3);
			CustomLevelLoader.LoadLevel ("menu");
		} else if (LevelLoader.Instance.selectedLevel == 3) {
			PlayerPrefsHelper.SetInt ("SelectedLevel", Random.Range (0, 4));
			CustomLevelLoader.LoadLevel ("menu");
		}
	}
}
