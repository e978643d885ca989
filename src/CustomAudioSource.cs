/*
 * Drives a sibling AudioSource: its volume follows the user's sound volume and it is switched on
 * or off with the sound setting through UserSettings events. It plays once, or in a custom loop
 * that picks a random clip and reschedules itself with Invoke every LoopInterval. Playback can
 * start on its own after DelayedStart. The object can be destroyed after its clip or on Stop. Each
 * frame, depending on MuteOnPause and MuteOnEnd, it pauses while the game menu shows pause, loss
 * or win, and it resumes once the menu state is None again.
 */
using UnityEngine;

using Random = UnityEngine.Random;

[RequireComponent(typeof(AudioSource))]
public class CustomAudioSource : MonoBehaviour
{
    public float DelayedStart;
    public bool AutoPlay;
    public bool DestroyOnEnd;

    [Header("Loop")]
    public bool CustomLoop;
    public float LoopInterval;
    public AudioClip[] LoopSounds;

    public bool ForceSpartialBlend = true;
    public bool MuteOnPause = true;
    public bool MuteOnEnd = true;

    private AudioSource source;
    /// <summary>
    /// Volume the AudioSource had before Start; the user volume multiplies it, so 0.8 with
    /// SoundVolume 0.5 plays at 0.4.
    /// </summary>
    private float preferredVolume;
    /// <summary>
    /// Set by Pause when a clip was playing or a loop step was waiting; Resume acts only while it
    /// is set and clears it.
    /// </summary>
    private bool needToContinue;
    /// <summary>
    /// Tells Resume to unpause the current clip rather than start a new one.
    /// </summary>
    private bool pausedMidClip;

    private void Start()
    {
        source = GetComponent<AudioSource>();
        if (source)
        {
            // preferredVolume has to be read before HandleSoundVolumeChanged overwrites the source
            // volume.
            preferredVolume = source.volume;
            HandleSoundVolumeChanged();
            if (ForceSpartialBlend)
            {
                source.spatialBlend = 1f;
            }
            Subscribe();
            if (AutoPlay)
            {
                if (DelayedStart > 0f)
                {
                    // The source stays disabled until the delayed Play_Internal enables it.
                    source.enabled = false;
                    Invoke("Play_Internal", DelayedStart);
                }
                else
                {
                    Play_Internal();
                }
            }
            else
            {
                // Without AutoPlay the source stays disabled until Play is called.
                source.enabled = false;
            }
        }
        else
        {
            Destroy(this);
        }
    }

    private void OnEnable()
    {
        // On the first enable Start subscribes instead.
        if (source)
        {
            Subscribe();
        }
    }

    private void OnDisable()
    {
        // Removing the handlers here stops the static events from calling into a disabled or
        // destroyed component.
        Unsubscribe();
    }

    private void Subscribe()
    {
        UserSettings.SoundVolumeChanged += HandleSoundVolumeChanged;
        UserSettings.SoundChanged += HandleSoundChanged;
    }

    private void HandleSoundVolumeChanged()
    {
        source.volume = preferredVolume * UserSettings.SoundVolume;
    }

    private void Unsubscribe()
    {
        UserSettings.SoundChanged -= HandleSoundChanged;
        UserSettings.SoundVolumeChanged -= HandleSoundVolumeChanged;
    }

    private void HandleSoundChanged()
    {
        source.enabled = UserSettings.SoundEnabled;
    }

    private void Update()
    {
        if (NGameMenu.Instance)
        {
            if (NGameMenu.Instance.State != NGameMenu.NGameMenuState.None)
            {
                // Pause runs every frame while the menu stays in a matching state. needToContinue
                // keeps the value set on the first call, when the source was still playing or its
                // loop was waiting.
                if ((MuteOnPause && NGameMenu.Instance.State == NGameMenu.NGameMenuState.Pause) ||
                    (MuteOnEnd && (NGameMenu.Instance.State == NGameMenu.NGameMenuState.Loss || NGameMenu.Instance.State == NGameMenu.NGameMenuState.Win)))
                {
                    Pause();
                }
            }
            else if (needToContinue)
            {
                Resume();
            }
        }
    }

    public void Play()
    {
        // DelayedStart applies to every Play call, including each loop step that Play_Internal
        // schedules, so with LoopInterval 3 and DelayedStart 1 clips start 4 seconds apart.
        if (DelayedStart > 0f)
        {
            Invoke("Play_Internal", DelayedStart);
        }
        else
        {
            Play_Internal();
        }
    }

    private void Play_Internal()
    {
        // When sound is off the loop is still rescheduled below, so playback picks up again on a
        // later step once sound is enabled.
        if (UserSettings.SoundEnabled == true)
        {
            if(CustomLoop && LoopSounds.Length > 0)
            {
                // Random.Range with int bounds leaves out the upper bound, so any index from 0 to
                // Length - 1 can be picked.
                source.clip = LoopSounds[Random.Range(0, LoopSounds.Length)];
            }
            source.enabled = true;
            source.Play();
        }
        else
        {
            source.enabled = false;
        }

        if (CustomLoop)
        {
            Invoke("Play", LoopInterval);
        }
        else if(DestroyOnEnd)
        {
            // Destroys the object one second after the clip's length, counted from now; a custom
            // loop never reaches this.
            Destroy(this.gameObject, (source.clip.length + 1f));
        }
    }

    public void Stop()
    {
        // Cancelling Play and Play_Internal stops the custom loop and a delayed play.
        CancelInvoke("Play");
        CancelInvoke("Play_Internal");
        // source is still unset if Stop runs before Start, so it is fetched here; Pause and Resume
        // do the same.
        if (!source)
        {
            source = GetComponent<AudioSource>();
        }
        source.Stop();
        if (DestroyOnEnd)
        {
            Destroy(gameObject);
        }
    }

    public void Pause()
    {
        // A loop waiting for its next clip continues on Resume too.
        if (IsInvoking("Play"))
        {
            needToContinue = true;
        }
        CancelInvoke("Play");
        if (!source)
        {
            source = GetComponent<AudioSource>();
        }
        // isPlaying has to be read before source.Pause, which makes it false.
        if (source.isPlaying)
        {
            needToContinue = true;
            pausedMidClip = true;
        }
        source.Pause();
    }

    public void Resume()
    {
        if (!source)
        {
            source = GetComponent<AudioSource>();
        }
        if (needToContinue)
        {
            needToContinue = false;
            if (pausedMidClip)
            {
                // The clip goes on from where it was paused; a loop waits a full interval again.
                pausedMidClip = false;
                source.UnPause();
                if (CustomLoop)
                {
                    Invoke("Play", LoopInterval);
                }
            }
            else
            {
                // A loop that was waiting starts a new clip at once, skipping both the rest of its
                // interval and DelayedStart.
                Play_Internal();
            }
        }
    }
}
