/*
 * Tracks the village's health for a sub-level and draws it on three progress bars. Init fills the
 * bars, and each Attacked call plays a sound when audio is on, notifies the player cannon, shrinks
 * the fill and moves the marker. Reaching zero calls GameOver on the sub-level manager found in
 * Start.
 */
using System;
using UnityEngine;


[Serializable]
public class VillageHP
	: MonoBehaviour
{
	public Cannon_Player player;
	public float HP;
	public UIProgressBar fill;
	public UIProgressBar point;
	public UIProgressBar background;
	private float curHP;
	private SubLevelManager ptrSubLevelManager;

	public VillageHP()
	{
		HP = 100;
	}
	public virtual void Start()
	{
		ptrSubLevelManager = (SubLevelManager)GobalGameObjects.GetAt((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent(typeof(SubLevelManager));
	}
	/// <summary>
	/// Must run before Attacked; otherwise curHP starts at 0 and the first hit ends the game.
	/// </summary>
	public virtual void Init()
	{
		curHP = HP;
		point.Value = 1;
		background.Value = 1;
		fill.Value = 1;
		int startX = 77;
		Vector3 localPosition = point.transform.localPosition;
		localPosition.x = startX;
		point.transform.localPosition = localPosition;
	}
	public virtual void Hide()
	{
		point.Value = 0;
		background.Value = 0;
		fill.Value = 0;
	}

	public virtual void Attacked(float damValue)
	{
		if (PlayerData.Audio == 1)
			audio.Play();

		if (player != null)
		{
			player.SetAttacked();
		}

		// curHP is not clamped, so it can go below zero.
		curHP -= damValue;
		float ratio = curHP / HP;
		fill.Value = ratio;
		int barWidth = 84;
		int barOffset = 8;
		// Half health gives a marker x of 0.5 × 84 − 8 = 34, and zero health gives −8.
		float pointX = (ratio * barWidth) - barOffset;
		Vector3 localPosition = point.transform.localPosition;
		localPosition.x = pointX;
		point.transform.localPosition = localPosition;
		if (curHP <= 0)
			ptrSubLevelManager.GameOver();

	}
}
