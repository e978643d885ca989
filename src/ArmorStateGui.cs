/*
 * Colors the armor HUD icons by each armor piece's health, and runs a camera-error overlay with
 * sound and text. Start takes the armor pieces from the prefab picked by the saved "SelectedArmor"
 * index and puts Body in slot 1. It then hides the texts and the effect and calls ChangeColor
 * every 2 seconds. The stopper flag lets EnableCameraError play its voice line once, until
 * DisableCameraError clears the flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ArmorStateGui : MonoBehaviour
{
    public static ArmorStateGui Instance;

    public Image[] ArmorsImage;

    public Color32 Normal;
    public Color32 Yellow;
    public Color32 Red;

    public ArmorBeh[] Armor;
    public GameObject[] AllArmors;
    public ArmorBeh Body;
    public CameraFilterPack_TV_Chromatical CameraErrorEffect;

    public Text[] Errors;
    public Text MainTitle;
    public Text Initialize;
    public AudioSource CameraRiple;

    bool stopper;

    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        CameraRiple = GetComponent<AudioSource>();
        // Slot order comes from GetComponentsInChildren, and ArmorsImage[i] is paired with
        // Armor[i], so the selected prefab must give at least as many pieces as there are images.
        Armor = AllArmors[PlayerPrefs.GetInt("SelectedArmor")].GetComponentsInChildren<ArmorBeh>();
        // Overwrites whatever piece was found second, so the prefab must yield at least two
        // pieces.
        Armor[1] = Body;
        MainTitle.gameObject.SetActive(false);
        Initialize.gameObject.SetActive(false);
        for (int i = 0; i < Errors.Length; i++)
        {
            Errors[i].gameObject.SetActive(false);
        }
        CameraErrorEffect.enabled = false;

        InvokeRepeating("ChangeColor", 0, 2f);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ChangeColor()
    {
        for (int i = 0; i < ArmorsImage.Length; i++)
        {
            // With MaxHp 100: CurHp 10 is red, 30 is yellow, and 50 is normal because 50 < 50 is
            // false.
            if (Armor[i].CurHp <= 10)
            {
                if (ArmorsImage[i].color != Red)
                {
                    ArmorsImage[i].color = Red;
                }
            }
            else if (Armor[i].CurHp < Armor[i].MaxHp / 2 && Armor[i].CurHp > 10)
            {
                ArmorsImage[i].color = Yellow;
            }
            else
            {
                ArmorsImage[i].color = Normal;
            }
        }
    }

    public void EnableCameraError(bool disable)
    {
        CameraErrorEffect.enabled = true;
        if (UserSettings.SoundEnabled)
        {
            CameraRiple.volume = 1f;
            CameraRiple.Play();
        }
        if (!stopper)
        {
            // The voice line is skipped in "VideoScene", but stopper is still set below.
            if (SceneManager.GetActiveScene().name != "VideoScene")
            {
                // This gives a 25 in 100 chance of "How"; otherwise "Oh no" plays.
                if (UnityEngine.Random.Range(0, 100) < 25)
                {
                    SoundPlayer.Instance.Play("How", 2f);
                }
                else
                {
                    SoundPlayer.Instance.Play("Oh no", 2f);
                }
            }
            stopper = true;
        }
        MainTitle.gameObject.SetActive(true);
        // With disable true, the overlay clears itself after 2.5 s. Otherwise it stays until
        // DisableCameraError is called, and the error texts appear one by one.
        if (disable)
        {
            Invoke("DisableCameraError", 2.5f);
            Initialize.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(ErrorCoroutine(0.4f));
        }
    }

    public void DisableCameraError()
    {
        CameraErrorEffect.enabled = false;
        MainTitle.gameObject.SetActive(false);
        Initialize.gameObject.SetActive(false);
        CameraRiple.volume = 0;
        // Clearing stopper lets the next EnableCameraError play a voice line again. The Errors
        // texts shown by ErrorCoroutine are not hidden here.
        stopper = false;
    }

    IEnumerator ErrorCoroutine(float delay)
    {
        for (int i = 0; i < Errors.Length; i++)
        {
            // The wait comes before each text. With delay 0.4 and three texts, they appear at 0.4,
            // 0.8 and 1.2 s.
            yield return new WaitForSeconds(delay);
            Errors[i].gameObject.SetActive(true);
        }
    }
}
