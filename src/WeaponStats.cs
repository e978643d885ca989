using UnityEngine;



/// <summary>
/// Holds a single weapon value for other scripts to read.
/// </summary>
public class WeaponStats : MonoBehaviour {

    public float Weapon;

	// Use this for initialization
	void Start () {


        
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
