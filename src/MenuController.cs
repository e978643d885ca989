/*
 * Drives the main menu. Awake publishes the instance so other scripts, such as PaintBox, can call
 * RefreshMoney. Start shows an ad and unlocks paint sets from prefs. It then reads the player
 * stage and armor damage percent and picks one of three damage looks for the armor, health slider
 * and repair button. Update then enforces, every frame, which single window matches MenuType, and
 * each button handler only changes MenuType and plays a click. Play is blocked while damage is 100
 * or more, until OnRepairButton resets it to 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuController : MonoBehaviour {
    /// <summary>
    /// Assigned in Awake, so the last MenuController to wake is the one other scripts reach.
    /// </summary>
    public static MenuController Instance;

    /// <summary>
    /// Update maps each value to exactly one active window; normal shows UpgradeVariants instead of
    /// a window.
    /// </summary>
    public enum enMenuType
    {
        normal = 0,
        inapp = 1,
        achivments = 2,
        paintBox = 3,
        armorUpgrade = 4,
        weaponUpgrade = 5
    }

    [HideInInspector]
    public enMenuType MenuType;
    [Header("Windows")]
    public GameObject InappWindow;
    public GameObject AchivmentsWindow;
    public GameObject PaintWindow;
    public GameObject ArmorWindow;
    public GameObject WeaponWindow;
    public GameObject UpgradeVariants;
    public GameObject NoInternet;
    public GameObject NormalInapp;
    public GameObject InappButton;




    [Header("Other")]
    public Text GoldMoney;
    public Text SilverMoney;

    public Slider CurDamage;
    public Slider CurArmor;
    public Slider CurWeight;


    /// <summary>
    /// IncDamages is indexed by the SelectedWeapon pref, and IncArmors and IncWeights by
    /// SelectedArmor, so each array must be longer than the largest stored index or RefreshMoney
    /// throws.
    /// </summary>
    public float[] IncDamages;
    public float[] IncArmors;
    public float[] IncWeights;

	int playerStage;



	public Image[] ArmorsColored;
	public GameObject[] StateArmorIcon;
	public Color32 NormalArmorColor;
	public Color32 YellowArmorColor;
	public Color32 RedArmorColor;
	public Slider PlayerHp;
	public Image SliderImage;
	public Color32 Green;
	public Color32 Yellow;
	public Color32 Red;
	public Animator ArmorStateAnimator;

	public GameObject RepairButton;
	public GameObject Updates;

	/// <summary>
	/// Armor damage percent loaded from prefs: 0 means repaired, and 100 or more blocks
	/// OnPlayButtonClick.
	/// </summary>
	int persentArmor;
	public GameObject BgForMenuTutor;

    public GameObject[] ColorLocks;
    public Text[] NameOrLock;

    private void Awake()
    {
        Instance = this;
    }
	void Start () {
        AdController.Instance.ShowAd();

        // A positive colorOpen value unlocks the first two paint sets; otherwise both are shown as
        // locked.
        if (PlayerPrefsHelper.GetInt("colorOpen", 0) > 0)
        {
            ColorLocks[0].SetActive(false);
            ColorLocks[1].SetActive(false);

            NameOrLock[0].text = "Paint Set: Blue";
            NameOrLock[1].text = "Paint Set: Red";
        }
        else
        {
            NameOrLock[0].text = "LOCKED";
            NameOrLock[1].text = "LOCKED";
        }
		


		playerStage = PlayerPrefsHelper.GetInt ("PlayerStage");

		persentArmor = PlayerPrefsHelper.GetInt ("ArmorPersent");

		// Three tiers. For example, 30 gives full green health and no repair button, 75 gives
		// yellow at 0.7, and 100 or more gives red at 0.3 with the repair button shown. Negative
		// values fall into the first tier.
		if (persentArmor < 50) {


			for (int i = 0; i < ArmorsColored.Length; i++) {

				ArmorsColored [i].color = NormalArmorColor;
			}
			ArmorStateAnimator.SetTrigger ("repair");
			ChangeStateArmorIcon (0);
			PlayerHp.value = 1f;

			SliderImage.color = Green;

            RepairButton.SetActive (false);




		} else if (persentArmor >= 50 && persentArmor < 100) {


			// Five fixed indices are used here, so ArmorsColored needs at least five entries.
			ArmorsColored [0].color = RedArmorColor;
			ArmorsColored [1].color = NormalArmorColor;
			ArmorsColored [2].color = YellowArmorColor;
			ArmorsColored [3].color = RedArmorColor;
			ArmorsColored [4].color = YellowArmorColor;

			ChangeStateArmorIcon (1);
			ArmorStateAnimator.SetTrigger ("broken1");
			PlayerHp.value = .7f;

			SliderImage.color = Yellow;

            RepairButton.SetActive (false);




		} else {

			ArmorsColored [0].color = RedArmorColor;
			ArmorsColored [1].color = YellowArmorColor;
			ArmorsColored [2].color = RedArmorColor;
			ArmorsColored [3].color = RedArmorColor;
			ArmorsColored [4].color = RedArmorColor;
			ChangeStateArmorIcon(2);
			ArmorStateAnimator.SetTrigger ("broken2");
			PlayerHp.value = 0.3f;
		

			SliderImage.color = Red;




            RepairButton.SetActive (true);

		}

        // For a screenshot build, each run of this Start adds 1000 gold and 9000 silver.
        if (AMConfigsParser.AMBuildParamsInside.build_type == "screenshot")
        {
            GlobalStats.Instance.GetGold(1000);
            GlobalStats.Instance.GetSilver(9000);
        }

    

      

		// This must run after the tier branch, because it reads RepairButton. Updates stays hidden
		// at stage 0 and otherwise shows only when damage is below 100.
		if (playerStage == 0) {
			Updates.SetActive (false);
		} else if(!RepairButton.activeSelf){

			Updates.SetActive (true);

		}

		RefreshMoney ();





	}

    /// <summary>
    /// Besides the money texts, updates the stat sliders for the selected weapon and armor. It is
    /// called at the end of Start and by PaintBox after a purchase.
    /// </summary>
    public void RefreshMoney()
    {
        CurDamage.value = IncDamages[PlayerPrefs.GetInt("SelectedWeapon")];
        CurArmor.value = IncArmors[PlayerPrefs.GetInt("SelectedArmor")];
        CurWeight.value = IncWeights[PlayerPrefs.GetInt("SelectedArmor")];
        GoldMoney.text = GlobalStats.Instance.Gold.ToString();
        SilverMoney.text = GlobalStats.Instance.Silver.ToString();



    }

	/// <summary>
	/// Shows only the icon at index state. A state outside the array leaves every icon hidden.
	/// </summary>
	void ChangeStateArmorIcon(int state)
	{

		for (int i = 0; i < StateArmorIcon.Length; i++) {

			if (i != state) {
				StateArmorIcon [i].SetActive (false);

			} else {

				StateArmorIcon [i].SetActive (true);
			}
		}

	}	




	/// <summary>
	/// Because this re-applies window visibility every frame, any window activated elsewhere is
	/// switched back off unless MenuType selects it.
	/// </summary>
	void Update () {


        if(MenuType == enMenuType.normal)
        {
            InappWindow.SetActive(false);
            AchivmentsWindow.SetActive(false);
            PaintWindow.SetActive(false);
            ArmorWindow.SetActive(false);
            WeaponWindow.SetActive(false);
            UpgradeVariants.SetActive(true);


        }
        else if(MenuType == enMenuType.inapp)
        {
            InappWindow.SetActive(true);
            AchivmentsWindow.SetActive(false);
            PaintWindow.SetActive(false);
            ArmorWindow.SetActive(false);
            WeaponWindow.SetActive(false);
            UpgradeVariants.SetActive(false);
        }
        else if(MenuType == enMenuType.achivments)
        {
            InappWindow.SetActive(false);
            AchivmentsWindow.SetActive(true);
            PaintWindow.SetActive(false);
            ArmorWindow.SetActive(false);
            WeaponWindow.SetActive(false);
            UpgradeVariants.SetActive(false);
        }
		else if(MenuType == enMenuType.paintBox)
		{
			InappWindow.SetActive(false);
			AchivmentsWindow.SetActive(false);
			PaintWindow.SetActive(true);
			ArmorWindow.SetActive(false);
			WeaponWindow.SetActive(false);
			UpgradeVariants.SetActive(false);

		}

		else if(MenuType == enMenuType.armorUpgrade)
		{
			InappWindow.SetActive(false);
			AchivmentsWindow.SetActive(false);
			PaintWindow.SetActive(false);
			ArmorWindow.SetActive(true);
			WeaponWindow.SetActive(false);
			UpgradeVariants.SetActive(false);

		}
		else if(MenuType == enMenuType.weaponUpgrade)
		{
			InappWindow.SetActive(false);
			AchivmentsWindow.SetActive(false);
			PaintWindow.SetActive(false);
			ArmorWindow.SetActive(false);
			WeaponWindow.SetActive(true);
			UpgradeVariants.SetActive(false);

		}

	
	}

    /// <summary>
    /// At 100 damage or more, only the repair button's scale tween plays as a prompt. Otherwise it
    /// writes the start prefs, resets the selected weapon to 0 and loads the game2 level.
    /// </summary>
    public void OnPlayButtonClick()
    {
		SoundPlayer.Instance.Play ("click", 1);

		if (persentArmor >= 100) {
			RepairButton.GetComponent<TweenScale> ().Play ();
		} else {
			PlayerPrefsHelper.SetInt ("FirstStart", 1);
			PlayerPrefsHelper.SetInt ("SelectedWeapon", 0);
			PlayerPrefsHelper.SetInt ("SuperBot", -10);
            
            CustomLevelLoader.LoadLevel("game2");
		}
    }





    /// <summary>
    /// At stage 1 this shows the tutorial background and stores stage 2, but the playerStage field
    /// keeps its old value. The rest restores the undamaged look and saves 0 damage, which unblocks
    /// play.
    /// </summary>
    public void OnRepairButton()
    {
		if (playerStage == 1) {
			BgForMenuTutor.SetActive (true);
			PlayerPrefsHelper.SetInt ("PlayerStage", 2);
		}
		for (int i = 0; i < ArmorsColored.Length; i++) {

			ArmorsColored [i].color = NormalArmorColor;
		}
		ArmorStateAnimator.SetTrigger ("repair");
		ChangeStateArmorIcon (0);
		PlayerHp.value = 1f;

		SliderImage.color = Green;

		RepairButton.SetActive (false);
		persentArmor = 0;

		PlayerPrefsHelper.SetInt ("ArmorPersent", 0);

	

		Updates.SetActive(true);

    }

    public void OnInappButtonClick()
    {
        MenuType = enMenuType.inapp;
		SoundPlayer.Instance.Play ("click", 1);
    }
    public void OnBackButtonClick()
    {
        MenuType = enMenuType.normal;
		SoundPlayer.Instance.Play ("click", 1);
    }
    public void OnAchivButtonCLick()
    {
        MenuType = enMenuType.achivments;
		SoundPlayer.Instance.Play ("click", 1);
    }

    public void OnWeaponUpgradeClick()
    {
        MenuType = enMenuType.weaponUpgrade;
		SoundPlayer.Instance.Play ("click", 1);
    }
    public void OnPaintUpgradeClick()
    {
        
        MenuType = enMenuType.paintBox;
        SoundPlayer.Instance.Play("click", 1);
    }
    /// <summary>
    /// Hides the tutorial background that OnRepairButton shows at stage 1.
    /// </summary>
    public void OnArmorUpgradeClick()
    {

        MenuType = enMenuType.armorUpgrade;
		SoundPlayer.Instance.Play ("click", 1);

		BgForMenuTutor.SetActive (false);

    }



}
