/*
 * Shows PlayerData.Talnet_PointsLeft in a label only when FreshPoint is called, since Update does
 * nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class TalentPointsLeft
	: MonoBehaviour
{
	public SpriteText ptrPointLeft;

	public TalentPointsLeft()
	{
	}
	public virtual void Start()
	{
	}
	public virtual void Update()
	{
	}
	public virtual void FreshPoint()
	{
		ptrPointLeft.Text = "" + PlayerData.Talnet_PointsLeft;
	}
}
