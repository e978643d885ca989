// Stand-in for the NGUI UI package's tweens: once played, each moves its value from `from` to `to` over `duration` seconds, then turns itself off.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;

	protected abstract void Apply(float t);

	void Update()
	{
		factor = duration > 0f ? Mathf.Min(1f, factor + Time.deltaTime / duration) : 1f;
		Apply(factor);
		if (factor >= 1f)
			enabled = false;
	}

	public void ResetToBeginning()
	{
		factor = 0f;
		Apply(0f);
	}

	public void PlayForward()
	{
		if (factor >= 1f)
			factor = 0f;
		enabled = true;
	}

	public void Play()
	{
		PlayForward();
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;

	protected override void Apply(float t)
	{
		transform.localScale = Vector3.Lerp(from, to, t);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void Apply(float t)
	{
		transform.localPosition = Vector3.Lerp(from, to, t);
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;

	protected override void Apply(float t)
	{
		GetComponent<UIWidget>().alpha = Mathf.Lerp(from, to, t);
	}
}
