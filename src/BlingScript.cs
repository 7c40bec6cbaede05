/*
 * Makes the renderer blink for a fixed number of frames after BlingBling is called. Update counts
 * frames, toggles the renderer each time the current interval passes, and leaves it visible when
 * the run ends.
 */
using System;
using UnityEngine;


[Serializable]
public class BlingScript
	: MonoBehaviour
{
	float BlingTime;
	int BlingRate;
	int TotalTime;
	bool bBling;
	int Timer = 0;
	int FrameCounter = 0;
	public BlingScript()
	{
		BlingTime = 150;
	}
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
		// Nothing happens until BlingBling arms the effect.
		if (!bBling)
		{
			return;
		}
		FrameCounter++;
		if (FrameCounter >= TotalTime)
		{
			bBling = false;
			renderer.enabled = true;
		}
		else
		if (FrameCounter > (Timer + BlingRate))
		{
			Timer = FrameCounter;
			if (renderer.enabled)
			{
				renderer.enabled = false;
				BlingRate = 10;
			}
			else
			{
				renderer.enabled = true;
				BlingRate = 30;
			}
		}
	}
	public virtual void BlingBling()
	{
		BlingRate = 20;
		bBling = true;
		FrameCounter = 0;
		TotalTime = (int)(FrameCounter + BlingTime);
		Timer = 0;
	}
}
