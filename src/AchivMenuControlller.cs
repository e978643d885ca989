/*
 * Shows achievement progress in the menu by reading the first six "achivNumber" keys, coloring
 * each icon as complete (10 or more) or needed, and setting the counter text and slider. When all
 * six are complete it shows the league window. ShowAchivDiscription and Back switch between the
 * list and a single description view, and Back passes control to MenuController when no
 * description is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class AchivMenuControlller : MonoBehaviour {

	float curAchiv;
	float maxAchiv = 6;
	public Slider AchivSlider;
	public Text CurAchivText;
	public Color32 AchivComplate;
	public Color32 AchivNeeded;
	public Image[] AllChivs;

	public GameObject AchivDiscriptionWindow;
	public GameObject MainAchivWindow;
	public Image AchivDiscriptionImage;
	public Text Discription;
	public Text WindowTitle;
	int complateCounter;
	public GameObject EnterLigaWindow;
	public Text LigaDiscription;


	// Use this for initialization
	void Start () {
		// maxAchiv is 6, so AllChivs needs at least six entries, and the indices match the
		// achievement numbers.
		for (int i = 0; i < maxAchiv; i++) {
			
			if (PlayerPrefs.GetInt ("achivNumber" + i) >= 10) {
				curAchiv++;
				AllChivs [i].color = AchivComplate;
				complateCounter++;
			} else {
				AllChivs [i].color = AchivNeeded;
			}
		}

		CurAchivText.text = "" + curAchiv+"/"+maxAchiv;
		// Both values are floats, so 4 completed gives 4/6, about 0.67, on the slider rather than
		// an integer 0.
		AchivSlider.value = curAchiv / maxAchiv;

		if (complateCounter >= maxAchiv) {
			EnterLigaWindow.SetActive (true);
			LigaDiscription.text = "You've completed all the tasks. You can now join the League and continue the game on a whole new level. You will have access to full customization, advanced missions, and more. Place your request and we will approve It as soon as possible.";

		} else {
			EnterLigaWindow.SetActive (false);
		}
	}

	// Update is called once per frame
	void Update () {
		
	}

	public void ShowAchivDiscription(int achiv){
		AchivDiscriptionWindow.SetActive (true);
		MainAchivWindow.SetActive (false);
		WindowTitle.text = "Description";
		Discription.text = Localizator.GetString (achiv.ToString ());
		// The description reuses the sprite of the list icon at the same index.
		AchivDiscriptionImage.sprite = AllChivs [achiv].sprite;
	}

	public void Back(){

		if (AchivDiscriptionWindow.activeSelf) {
			AchivDiscriptionWindow.SetActive (false);
			MainAchivWindow.SetActive (true);
			WindowTitle.text = "Achievements";
		} else {
			MenuController.Instance.OnBackButtonClick ();
		}
	}
}
