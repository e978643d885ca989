/*
 * Fades the sibling AudioSource volume from From to To over FadeTime seconds, then can stop the
 * source and either removes this component or only disables it.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class AudioFader : MonoBehaviour
{
    public bool DestroyOnEnd = true;
    public bool StopOnEnd;
    public float FadeTime = 1.5f;
    public float From;
    public float To;

    AudioSource s;
    float timer;

    void Start()
    {
        s = GetComponent<AudioSource>();
        s.volume = From;
        enabled = true;
    }

    void Update()
    {
        // When deltaTime is zero, the fixed step is used so the fade still moves forward.
        Process(Time.deltaTime == 0f ? Time.fixedDeltaTime : Time.deltaTime);
    }

    void Process(float delta)
    {
        if (timer > FadeTime)
        {
            s.volume = To;
            if (StopOnEnd)
            {
                s.Stop();
            }
            if (DestroyOnEnd)
            {
                Destroy(this);
            }
            else
            {
                enabled = false;
            }
        }
        else
        {
            // Volume is set before timer advances, so the first frame plays exactly at From.
            s.volume = Mathf.Lerp(From, To, timer / FadeTime);
            timer += delta;
        }
    }
}
