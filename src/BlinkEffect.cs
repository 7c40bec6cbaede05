/*
 * A short-lived effect that removes itself two seconds after it starts, and plays its start and
 * end clips only when PlayerData.Audio is 1.
 */
using System;
using UnityEngine;

[Serializable()]
public class BlinkEffect : MonoBehaviour
{
	public AudioClip blinkStart;
	public AudioClip blinkEnd;
	
	public virtual void Start()
	{
		Destroy(gameObject, 2);
	}
	
	public virtual void BlinkStart()
	{
		if (PlayerData.Audio == 1)
			audio.PlayOneShot(blinkStart);
	}
	
	public virtual void BlinkEnd()
	{
		if (PlayerData.Audio == 1)
			audio.PlayOneShot(blinkEnd);
	}
	
	public virtual void Main()
	{
	}
	
}
