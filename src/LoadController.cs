/*
 * Dresses the player model from saved choices: unless SuperBot is set, Awake hides every armor and
 * weapon object and shows those at the saved SelectedArmor and SelectedWeapon indices; Start then
 * gives every renderer under SheepArmor the saved color material.
 */
using UnityEngine;

public class LoadController : MonoBehaviour {

	public GameObject[] Armor;
	public GameObject[] Weapon;
	public GameObject SheepArmor;
	private Renderer[] CurArmorMaterial;
	public Material[] NewMaterials;

	void Awake () {
		if (PlayerPrefs.GetInt ("SuperBot") > 0) {
			return;
		}
		for (int i = 0; i < Armor.Length; i++) {
			if (Armor [i].activeSelf) {
				Armor [i].SetActive (false);
			}
		}

		for (int i = 0; i < Weapon.Length; i++) {
			if (Weapon [i].activeSelf) {
				Weapon [i].SetActive (false);
			}
		}

		Armor [PlayerPrefs.GetInt ("SelectedArmor")].SetActive (true);
		Debug.Log (PlayerPrefs.GetInt ("SelectedArmor"));

		Weapon [PlayerPrefs.GetInt ("SelectedWeapon")].SetActive (true);

	}

	void Start () {
		CurArmorMaterial = SheepArmor.GetComponentsInChildren<Renderer> ();
		SetNewColor (PlayerPrefsHelper.GetInt ("color", 0));
	}

	/// <summary>
	/// index must lie within NewMaterials; each renderer gets the same material.
	/// </summary>
	void SetNewColor(int index) {
		Debug.Log (index);
		for (int i = 0; i < CurArmorMaterial.Length; i++) {
			CurArmorMaterial [i].material = NewMaterials [index];
		}
	}

	void Update () {

	}
}
