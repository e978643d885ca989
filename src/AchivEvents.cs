/*
 * Keeps achievement progress in PlayerPrefs keys "achivNumber" plus the index, where a stored
 * value of 10 or more counts as complete. Start mirrors those keys into complateAchiv, and
 * EnableAchivEvent adds progress and, at 10 or more, shows a popup that DisableWidnow hides three
 * seconds later. Instance is set in Awake so other components can call it from their Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchivEvents : MonoBehaviour {

	public static AchivEvents Instance;
	public GameObject MainAchivWindow;
	public TweenScale MainEvent;
	public TweenScale OkImage;
	Image curIgame;
	public Sprite[] AllAchiv;
	public bool[] complateAchiv;
	public Text Discription;
	void Awake(){
		Instance = this;
		curIgame = MainEvent.GetComponent<Image> ();
	}
	// Use this for initialization
	void Start () {
		complateAchiv = new bool[AllAchiv.Length];

		for(int i = 0; i < AllAchiv.Length; i++){
			
			if (PlayerPrefs.GetInt ("achivNumber" + i) >= 10) {
				complateAchiv [i] = true;
			} else {
				complateAchiv[i] = false;
			}
		}
		
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Example: stored 7 plus plusProgress 5 gives 12, which shows the popup; a later call on the
	/// same index shows it again, so callers check complateAchiv first.
	/// </summary>
	public void EnableAchivEvent(int achivNumber, int plusProgress){
		PlayerPrefs.SetInt ("achivNumber"+achivNumber, PlayerPrefs.GetInt ("achivNumber"+achivNumber) + plusProgress);

		if (PlayerPrefs.GetInt ("achivNumber" + achivNumber) >= 10) {
			MainAchivWindow.SetActive (true);
			complateAchiv [achivNumber] = true;
			MainEvent.gameObject.SetActive (true);
			curIgame.sprite = AllAchiv [achivNumber];
			MainEvent.Play ();
			OkImage.Play ();
			SoundPlayer.Instance.Play("9success", 2);
			Invoke ("DisableWidnow", 3);
			WinLost.Instance.AchivmentsReleased [achivNumber] = 2;
			Discription.text = Localizator.GetString(achivNumber.ToString());
		}
	}


	void DisableWidnow(){
		MainEvent.ResetToBeginning ();
		OkImage.ResetToBeginning ();
		MainEvent.gameObject.SetActive (false);
		MainAchivWindow.SetActive (false);
	}



}
