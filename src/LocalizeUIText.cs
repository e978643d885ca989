/*
 * Hides a sibling UI Text on Awake. Once Localizator is initialized, it replaces the text with its
 * localized form, shows it and removes itself. Start tries this straight away, Update retries
 * every frame until it works, and ForceUpdate triggers it on demand.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalizeUIText : MonoBehaviour
{
    private Text text;

    private void Awake()
    {
        if (!text)
        {
            text = GetComponent<Text>();
            text.enabled = false;
        }

        if (!text)
        {
            Destroy(this);
        }
    }

    private void Start()
    {
        if (Localizator.isInited)
        {
            MakeLocalized();
        }
    }

    public void ForceUpdate()
    {
        MakeLocalized();
    }

    private void Update()
    {
        if (text)
        {
            MakeLocalized();
        }
    }

    private void MakeLocalized()
    {
        // Outside play mode nothing happens, and the Text stays as it is.
        if (Application.isPlaying)
        {
            if (Localizator.isInited)
            {
                if (!text)
                {
                    text = GetComponent<Text>();
                }
                // The current text is the lookup key, and removing the component right after stops
                // a later pass from localizing the result again.
                text.text = Localizator.Localize(text.text);
                text.enabled = true;
                Destroy(this);       
            }
            else if(Application.isEditor)
            {
                if (!text)
                {
                    text = GetComponent<Text>();
                }
                Localizator.ForceInit();
                text.text = Localizator.Localize(text.text);
                text.enabled = true;
                Destroy(this);
            }
        }
    }
}
