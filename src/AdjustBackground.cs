/*
 * Widens or narrows the object's x scale to match the screen's aspect ratio once at startup,
 * leaving y and z unchanged.
 */
using System;
using UnityEngine;

[Serializable]
public class AdjustBackground
	: MonoBehaviour
{
	public AdjustBackground()
	{
	}
	public virtual void Start()
	{
		AdjustResolution();
	}
	public virtual void AdjustResolution()
	{
		float width = Screen.width;
		float height = Screen.height;
		// A 3:2 screen gives 1, a 16:9 screen gives about 1.19 and a 4:3 screen gives about 0.89.
		float scaleX = (((width / height) - 1.5f) * 0.67857f) + 1;
		Vector3 localScale = transform.localScale;
		localScale.x = scaleX;
		transform.localScale = localScale;
	}
}
