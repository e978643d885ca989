/*
 * Drives three components by engine time and checks their state at set moments: an audio fade, a
 * looping sprite animation, and a mine-dropping bot whose timers must stop while the time scale is
 * zero. Each test builds its object inside Load, which also runs the first frame, and then moves
 * the clock forward with Engine.Run.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineTests : GameTest
{
	[Fact]
	public void AudioFaderMovesVolumeOverFadeTimeThenRemovesItself()
	{
		AudioFader fader = null;
		Load(() => fader = Add<AudioFader>(f => { f.From = 0; f.To = 1; f.FadeTime = 1; }));
		var source = fader.GetComponent<AudioSource>();
		// At 0.5 s, half of the one-second fade has passed, so the volume sits near the midpoint
		// between From 0 and To 1.
		Engine.Run(0.5f);
		Assert.InRange(source.volume, 0.4f, 0.6f);
		// At 1.1 s in total the fade is over. The volume is held at To and the fader is destroyed,
		// which makes it compare equal to null, while its AudioSource stays.
		Engine.Run(0.6f);
		Assert.Equal(1f, source.volume);
		Assert.True(fader == null);
		Assert.NotNull(source.GetComponent<AudioSource>());
	}

	[Fact]
	public void LoopSpriteAnimationStepsFramesAtItsRate()
	{
		var frames = new[] { Art("a"), Art("b"), Art("c") };
		LoopSpriteAnimation anim = null;
		Load(() => anim = Add<LoopSpriteAnimation>(a => { a.MainImage = Picture(); a.Frames = frames; a.FrameRate = 0.1f; a.DelayRate = 0.1f; a.Loop = true; }));
		Assert.Same(frames[0], anim.MainImage.sprite);
		Engine.Run(0.1f);
		Assert.Same(frames[1], anim.MainImage.sprite);
		Engine.Run(0.2f);
		Assert.Same(frames[0], anim.MainImage.sprite);
	}

	[Fact]
	public void TimeScaleZeroStopsFixedUpdateAndInvokes()
	{
		Load(() => Add<BotMina>(m => { m.Mina = Engine.Prefab("mine"); m.Delay = 1; }));
		Time.timeScale = 0;
		// Six seconds at time scale zero must drop no mine. After the scale is restored, 5.1 s
		// drops exactly one.
		Engine.Run(6);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name.StartsWith("mine")));
		Time.timeScale = 1;
		Engine.Run(5.1f);
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged").Where(o => o.name.StartsWith("mine")));
	}
}
