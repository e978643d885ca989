/*
 * Tweens a CanvasGroup's alpha linearly, adding the CanvasGroup in Awake if the object has none.
 * With From 0, To 1 and Duration 2, a time of 0.5 gives 0.25.
 */
using UnityEngine;

public class UTweenAlpha : UTween
{
	public float From;	
	public float To;	
	
	private CanvasGroup myCanvasGroup;
	
	#region Unity
	
	void Awake ()
	{
		myCanvasGroup = GetComponent<CanvasGroup>();	
		
		if(myCanvasGroup == null)
		{
			myCanvasGroup = gameObject.AddComponent<CanvasGroup>();			
		}
	}
			
	#endregion
	
	#region UTween
	
	protected override void Effect(float time)
	{
		myCanvasGroup.alpha = From + (To - From) * time / Duration;
	}
	#endregion

	public void ResetToStart()
	{	
		myCanvasGroup.alpha = From;	
	}
	
	public void Play()
	{		
		PlayAll();
	}
}
