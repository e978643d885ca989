using UnityEngine;
using UnityEngine.UI;


public class DPSmeter : MonoBehaviour
{
    public static DPSmeter Instance;

    public float[] BotsDps;
    public float AllDamage;
    public Slider[] Sliders;

    Text[] DpsText;

    bool Result;
    float[] lastDps = new float[5];

    private void Awake()
    {
        Instance = this;
        // Starts before Start runs, so DpsText may still be unset on the first tick.
        InvokeRepeating("SummDPS", 0, 0.3f);
    }

    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < BotsDps.Length; i++)
        {
            DpsText = GetComponentsInChildren<Text>();
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void SummDPS()
    {
        for (int i = 0; i < BotsDps.Length; i++)
        {
            // Adds only the increase since the last tick; lastDps holds the last seen value per slot
            // and has five entries, so BotsDps must not exceed five.
            AllDamage += BotsDps[i] - lastDps[i];
            lastDps[i] += (BotsDps[i] - lastDps[i]);
            // Each slider shows that slot's share of total damage, or zero while none is dealt.
            Sliders[i].value = AllDamage > 0 ? BotsDps[i] / AllDamage : 0;
            DpsText[i].text = "" + BotsDps[i];
        }
    }

    public void CheckPlayerDps()
    {
        Result = true;
        // Result stays true only if slot 0 is strictly above every other slot; a tie counts as not
        // ahead.
        for (int i = 1; i < BotsDps.Length; i++)
        {
            if (BotsDps[0] > BotsDps[i])
                continue;
            else
                Result = false;
        }

        Invoke("GiveAchiv", 0.1f);

    }

    void GiveAchiv()
    {
        if (!Result)
        {
            AchivEvents.Instance.EnableAchivEvent(4, 10);
        }
    }
}
