/*
 * Handles buying and applying armor paint sets. Start gathers every Renderer under SheepArmor and
 * applies the saved color index. ShowBuyWindow records the chosen set, and BuyPaintSet charges 250
 * silver, saves the index, refreshes the menu's money and applies it. SetNewColor marks the
 * equipped set and swaps all armor materials.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaintBox : MonoBehaviour {


    public GameObject SheepArmor;

    Renderer[] CurArmorMaterial;

    public Material[] NewMaterials;

    public Image MainShopImage;

    public Sprite[] AllImage;

    public Text Title;
    public Text Price;

    public GameObject PaintBoxWindow;

    public GameObject AllPaintVariants;

    public GameObject[] Equiped;

    public TweenScale CurMoney;

    int selectedSet;

	// Use this for initialization
	void Start () {
        // GetComponentsInChildren also includes a Renderer on SheepArmor itself.
        CurArmorMaterial = SheepArmor.GetComponentsInChildren<Renderer>();
        SetNewColor(PlayerPrefsHelper.GetInt("color"));



    }
	
	// Update is called once per frame
	void Update () {
	
	}

    public void ShowBuyWindow(int index)
    {
        PaintBoxWindow.SetActive(true);
        MainShopImage.sprite = AllImage[index];
        AllPaintVariants.SetActive(false);
        selectedSet = index;

        // The displayed price matches the fixed 250 checked in BuyPaintSet.
        Price.text = 250 + string.Empty;
    }
    public void CloseBuyWindow()
    {
        AllPaintVariants.SetActive(true);
        PaintBoxWindow.SetActive(false);
    }
    public void BuyPaintSet()
    {

        // With too little silver, only the money display's tween plays; nothing is saved or
        // charged.
        if(GlobalStats.Instance.Silver < 250)
        {
            CurMoney.Play();


        }
        else
        {
            PlayerPrefsHelper.SetInt("color", selectedSet);
            GlobalStats.Instance.GetSilver(-250);

            MenuController.Instance.RefreshMoney();
            SetNewColor(selectedSet);

            CloseBuyWindow();
        }

    }

    /// <summary>
    /// index must be valid for NewMaterials; Equiped entries at other indices are hidden, so an
    /// out-of-range index hides every marker before the material lookup fails.
    /// </summary>
    void SetNewColor(int index)
    {
        print(index);
        for (int i = 0; i < Equiped.Length; i++)
        {

            if (i != index)
            {
                Equiped[i].SetActive(false);

            }
            else
            {

                Equiped[i].SetActive(true);
            }
        }

        for (int i = 0; i < CurArmorMaterial.Length; i++)
        {

            CurArmorMaterial[i].material = NewMaterials[index];
        }
    }
}
