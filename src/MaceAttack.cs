/*
 * Holds static flags shared with Mace: MaceType marks a player mace and Attack marks the attack
 * input as held. Start hides the two buttons and shows them again after 8 seconds. Update hides
 * them again whenever MaceType is false. Otherwise Update turns Space or joystick button 14 into
 * press and release calls.
 */
using UnityEngine;

public class MaceAttack : MonoBehaviour
{
    public static bool Attack;
    public static bool MaceType;
    bool flag;

    public GameObject MaceLeftButton, MaceRightButton;

    void Awake ()
	{
	    // Statics outlive the scene, so both flags are cleared in Awake before any Mace Update can
	    // set MaceType again.
	    MaceType = false;
        Attack = false;
    }

    // Use this for initialization
    void Start()
    {
        Attack = false;
        MaceLeftButton.SetActive(false);
        MaceRightButton.SetActive(false);
        Invoke("ActiveMaceButtons", 8);
    }

    void ActiveMaceButtons()
    {
        MaceLeftButton.SetActive(true);
        MaceRightButton.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (MaceType == false)
        {
            if (MaceLeftButton.activeSelf) { MaceLeftButton.SetActive(false); }
            if (MaceRightButton.activeSelf) { MaceRightButton.SetActive(false); }
        }
        else
        {
            if (MaceLeftButton.activeSelf == false) { }
            if (MaceRightButton.activeSelf == false) { }
            if (Input.GetKeyDown(KeyCode.JoystickButton14))
            {
                // A press sets Attack and a release clears it, so Mace keeps firing its trigger
                // for as long as the key is down.
                OnAttacak();
            }
            if (Input.GetKeyUp(KeyCode.JoystickButton14))
            {
                ReleaseAttacak();
            }
            if (Input.GetKeyDown(KeyCode.Space))
            {
                OnAttacak();
            }
            if (Input.GetKeyUp(KeyCode.Space))
            {
                ReleaseAttacak();
            }
        }
    }



    public void OnAttacak()
    {
        Attack = true;
    }

     public void ReleaseAttacak()
    {
        Attack = false;
    }
}
