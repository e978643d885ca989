using System.Collections.Generic;
using UnityEngine;
using System.Collections;
/// <summary>
/// Base class used by most of the UT unity tweens
/// </summary>
public abstract class UTween : MonoBehaviour {
	/// <summary>
	/// How Unity tween should play when all the keyframes have been played
	/// </summary>
	public enum Style {
		Once = 0,  //  play a tween just once
		Loop,      //  play a tween in a loop, rewinding to the initial state when the end is reached
		PingPong   //  play a tween going forward and then back playing the keyframes in reverse order
	};
	
	/// <summary>
	/// Will use the Time.unscaledTime instead of Time.time - needed for pause menus etc
	/// </summary>
	public bool unscaledTime;
	
	/// <summary>
	/// How long does the tween take to play
	/// </summary>
	public float Duration = 1f;
	
	/// <summary>
	/// Should the tween play only once, or should it loop?
	/// </summary>
	public Style PlayStyle;
	
	/// <summary>
	/// A zero or negative Duration never starts the coroutine, so Effect is never called.
	/// </summary>
	internal void OnEnable () {
        if (Duration > 0f)
            StartCoroutine("EffectCoroutine");
	}
	
	internal void OnDisable () {
		StopCoroutine("EffectCoroutine");
	}

    /// <summary>
    /// Calling while running starts a second coroutine with both driving Effect.
    /// </summary>
    public void PlayAll()
    {
        if (Duration > 0f)
            StartCoroutine("EffectCoroutine");
    }

    /// <summary>
    /// The actual effect code
    /// </summary>
    /// <param name="time"> Time in seconds since the tween has started </param>
    protected abstract void Effect(float time);
	
	private IEnumerator EffectCoroutine() {
		do {
			//  play the tween effect for the initial state
			Effect(0f);
			
			if (unscaledTime) {
				//  initialise unscaled time tracking parameters
				float time = 0f;
				
				// time is sampled before each increase, so the loop's last Effect call gets a value
				// below Duration; Effect(Duration) follows the loop.
				while (time < Duration) {
					//  wait until the end of the frame
					yield return new WaitForEndOfFrame();
					//  play the tween effect
					Effect(time);
					//  update time with unscaled delta time
					time += Time.unscaledDeltaTime;
				}
			} else {
				//  initialise scaled time tracking parameters
				float time = 0f;
				
				while (time < Duration) {
					//  wait until the end of the frame
					yield return new WaitForEndOfFrame();
					//  play the tween effect
					Effect(time);
					//  update time with scaled time delta
					time += Time.deltaTime;
				}
			}
			Effect(Duration);
			
			//  if the tween is set to playstyle pingpong, play the tween in reverse order 
			if (PlayStyle == Style.PingPong) {
				if (unscaledTime) {
					//  initialise unscaled time tracking parameters, playing the animation backwards
					float time = Duration;
					
					// Runs down to zero inclusive, so the last Effect call gets a time at or
					// just above zero.
					while (time >= 0f) {
						//  wait until the end of the frame
						yield return new WaitForEndOfFrame();
						//  play the tween effect
						Effect(time);
						//  update time with unscaled delta time
						time -= Time.unscaledDeltaTime;
					}
				} else {
					//  initialise scaled time tracking parameters, playing the animation backwards
					float time = Duration;
					
					while (time >= 0f) {
						//  wait until the end of the frame
						yield return new WaitForEndOfFrame();
						//  play the tween effect
						Effect(time);
						//  update time with scaled time delta
						time -= Time.deltaTime;
					}
				}
			}
		} while (PlayStyle != Style.Once);
	}
}
