/*
 * Runs a timed power-up: ActiveUltimate, when the cooldown is over, sets the shared QDamage to 10
 * for ActiveTime seconds and starts a Cd-second cooldown. Update grows the object toward 1.5 scale
 * while active, then shrinks it back to 1 and resets QDamage to 1; FixedUpdate counts the cooldown
 * down and colors CdImage.
 */
using UnityEngine;
using UnityEngine.UI;

public class UltimateAttack : MonoBehaviour {

    bool active;
    float activeLeft;

    /// <summary>
    /// Static, so every reader sees one value; Start puts it back to 1.
    /// </summary>
    public static int QDamage = 1;

    public float CurCd;

    public Image CdImage;
    public Color32 ReadyColor;
    public Color32 CdColor;

    public GameObject UltimateParticle;

    public float ActiveTime = 15f;
    public float Cd = 120f;

    Vector3 ultimateScale = new Vector3(1.5f, 1.5f, 1.5f); //Формируется относительно игрока

    void Start()
    {
        QDamage = 1;
    }

    void FixedUpdate()
    {
        if (CurCd > 0f)
        {
            CurCd -= Time.deltaTime;

            if (CdImage.color != CdColor)
            {
                CdImage.color = CdColor;
            }

        }
        else
        {
            if (CdImage.color != ReadyColor)
            {
                CdImage.color = ReadyColor;
                // The particle is switched off only when the cooldown ends, not when the active
                // period does.
                UltimateParticle.SetActive(false);
            }
        }

    }

    void Update()
    {
        if (active)
        {
            if (transform.localScale.x < ultimateScale.x)
            {
                // Each axis gains deltaTime per frame, so going from 1 to 1.5 takes about half a
                // second and may overshoot slightly.
                transform.localScale += new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);
            }

            if (activeLeft > 0f)
            {
                activeLeft -= Time.deltaTime;
            }
            else
            {
                active = false;
            }

        }
        else
        {
            if (QDamage > 1)
            {
                QDamage = 1;
            }

            if (transform.localScale.x > 1f)
            {
                transform.localScale -= new Vector3(Time.deltaTime, Time.deltaTime, Time.deltaTime);
            }

        }


    }

    public void ActiveUltimate()
    {
        if (CurCd <= 0f)
        {
            Debug.Log("asd");

            QDamage = 10;
            active = true;
            activeLeft = ActiveTime;
            CurCd = Cd;
            UltimateParticle.SetActive(true);

            SoundPlayer.Instance.Play("What", 2f);
        }

    }



}
