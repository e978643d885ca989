/*
 * Runs an armor shop menu. On start it reads the saved selected and unlocked armor from
 * PlayerPrefs and shows the lock and equipped markers to match. Clicking an unlocked armor equips
 * it when its EquipedState flag is set. Otherwise, if the armor is affordable, clicking opens a
 * purchase window comparing its stats with the current armor's. Confirming the purchase equips
 * index 1 and charges its price.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArmorShop : MonoBehaviour {
	public GameObject[] AllArmors, LockSprite, EquipedSprite;
	public GameObject BuyWindow;
	int selectedArmor;
	int openedArmor;
	public Text TitleElement;
	public Image ImageElement;
	public Slider CurDamage, CurArmor, CurWeight, IncDamage, IncArmor, IncWeight;
	public Sprite[] AllSBuyingSprites;
	public int[] Prices;
	public Text Price;
	public string[] Titles;
	public bool[] EquipedState;
	public GameObject Magazine;
	public Text Armor2Name;
	public TweenScale CurMoney;
	// Use this for initialization
	void Start () {
		selectedArmor = PlayerPrefs.GetInt("SelectedArmor");
		// The stored value plus one gives the unlock count, so with no saved value (0) only index
		// 0 is unlocked.
		openedArmor = PlayerPrefs.GetInt("OpenedArmor") + 1;
        if (openedArmor > 1)
            Armor2Name.text = "Heavy Armor";
        else
            Armor2Name.text = "LOCKED";

		for(int i = 0; i < LockSprite.Length; i++){
			if(i < openedArmor){
				LockSprite[i].SetActive(false);
			} else{
				LockSprite[i].SetActive(true);
			}
		}
		AllArmors[selectedArmor].SetActive(true);
		for(int i = 0; i < EquipedSprite.Length; i++){
			if(i == selectedArmor){
				EquipedSprite[i].SetActive(true);
			} else{
				EquipedSprite[i].SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void BuyArmor(int clickedArmor){
		if(!LockSprite[clickedArmor].activeSelf){
			if(EquipedState[clickedArmor]){
				if(clickedArmor != selectedArmor){
					selectedArmor = clickedArmor;
					PlayerPrefsHelper.SetInt("SelectedArmor", selectedArmor);
					// Only flags 0 and 1 are touched: equipping index 0 clears flag 0 and sets
					// flag 1, and equipping index 1 does the reverse.
					if(clickedArmor != 1){
						EquipedState[0] = false;
						EquipedState[1] = true;
					} else{
						EquipedState[0] = true;
						EquipedState[1] = false;
					}
					for(int i = 0; i < EquipedSprite.Length; i++){
						if(i == selectedArmor){
							EquipedSprite[i].SetActive(true);
							AllArmors[i].SetActive(true);
						}
						else{
							EquipedSprite[i].SetActive(false);
							AllArmors[i].SetActive(false);
						}
					}
					MenuController.Instance.RefreshMoney();
				}
			}
			else{
				if(clickedArmor != selectedArmor){
					// When silver is short, only the CurMoney tween plays and no window opens.
					if(GlobalStats.Instance.Silver < Prices[clickedArmor]){
						CurMoney.Play();
					} else{
						BuyWindow.SetActive(true);
						Magazine.SetActive(false);
						TitleElement.text = Titles[clickedArmor];
						ImageElement.sprite = AllSBuyingSprites[clickedArmor];
						Price.text = Prices[clickedArmor].ToString();
						IncDamage.value = MenuController.Instance.IncDamages[clickedArmor];
						IncArmor.value = MenuController.Instance.IncArmors[clickedArmor];
						IncWeight.value = MenuController.Instance.IncWeights[clickedArmor];
						// The Cur sliders show the equipped armor's values beside the clicked
						// armor's Inc values.
						CurDamage.value = MenuController.Instance.IncDamages[selectedArmor];
						CurArmor.value = MenuController.Instance.IncArmors[selectedArmor];
						CurWeight.value = MenuController.Instance.IncWeights[selectedArmor];	
					}
				}
			}
		}
	}

	public void OnBuyButtonClick(){
		// Confirming always equips index 1 and charges Prices[1], whichever armor was clicked.
		selectedArmor = 1;
		PlayerPrefsHelper.SetInt("SelectedArmor", selectedArmor);
		for(int i = 0; i < EquipedSprite.Length; i++){
			if(i == selectedArmor){
				EquipedSprite[i].SetActive(true);
				AllArmors[i].SetActive(true);
			}
			else{
				EquipedSprite[i].SetActive(false);
				AllArmors[i].SetActive(false);
			}
		}
		// A negated price is passed to GetSilver so that it lowers the silver balance.
		GlobalStats.Instance.GetSilver(-Prices[1]);
		MenuController.Instance.RefreshMoney();
		CloseBuyWindow();
	}

	/// <summary>
	/// Re-shows the Magazine panel that BuyArmor hid when it opened the window.
	/// </summary>
	public void CloseBuyWindow(){
		BuyWindow.SetActive(false);
		Magazine.SetActive(true);
	}
}
