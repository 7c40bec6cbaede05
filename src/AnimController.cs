/*
 * Drives a legacy Animation component on its GameObject. Start sets the named clip's playback
 * speed. Play reactivates the whole hierarchy and starts playback from a set time or from the
 * beginning, and End deactivates the hierarchy again. The remaining methods switch off two groups
 * of effect objects separately and call a method by name on another script after a delay.
 */
using System;
using Boo.Lang.Runtime;

[Serializable()]
public class AnimController : UnityEngine.MonoBehaviour
{
	public string animName;
	
	public float animSpeed;
	
	public float animTime;
	
	public UnityEngine.MonoBehaviour scriptWithMethodToInvoke;
	
	public string methodToInvoke;
	
	public float delay;
	
	public UnityEngine.GameObject[] unLastEffects;
	
	public UnityEngine.GameObject[] lastEffect;
	
	public AnimController()
	{
	}
	
	public virtual void Start()
	{
		// An empty animName means no clip is targeted by name, so the speed is left as it is.
		if (animName != string.Empty)
		{
			base.animation[animName].speed = animSpeed;
		}
	}
	
	public virtual void Play()
	{
		base.gameObject.SetActiveRecursively(true);
		// With a named clip, playback starts at animTime; otherwise every clip is rewound to its
		// start.
		if (animName != string.Empty)
		{
			base.animation[animName].time = animTime;
		}
		else
		{
			base.animation.Rewind();
		}
		base.animation.Play();
	}
	
	public virtual void EndUnLastEffect()
	{
		for (int i = 0; i < unLastEffects.Length; i++)
		{
			unLastEffects[i].active = false;
		}
	}
	
	public virtual void EndLastEffect()
	{
		for (int i = 0; i < lastEffect.Length; i++)
		{
			lastEffect[i].active = false;
		}
	}
	
	public virtual void End()
	{
		base.gameObject.SetActiveRecursively(false);
	}
	
	public virtual void InvokeMethod()
	{
		if (scriptWithMethodToInvoke != null)
		{
			// Invoke looks up methodToInvoke by name on the target script and calls it after delay
			// seconds.
			scriptWithMethodToInvoke.Invoke(methodToInvoke, delay);
		}
	}
	
	public virtual void Main()
	{
	}
}
