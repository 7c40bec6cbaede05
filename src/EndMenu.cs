/*
 * Leaves the end screen. It records survival stage 3 as unlocked, rescales to the aspect ratio,
 * hides the listed texts and the menu, shows the loading display and then loads the MainMenu
 * scene.
 */
using System;
using UnityEngine;


[Serializable]
public class EndMenu
	: MonoBehaviour
{
	public GameObject[] text;
	public GameObject endMenu;
	public LoadingMenu loadingMenu;

	public EndMenu()
	{
	}
	public virtual void End_Menu()
	{
		PlayerData.SurvivalUnLock(3);
		this.AdjustResolution();
		for (int i = 0; i < text.Length; i++)
		{
			text[i].active = false;
		}
		endMenu.active = false;
		loadingMenu.Loading();
		Application.LoadLevel("MainMenu");
	}
	/// <summary>
	/// Same aspect-ratio formula as AdjustBackground; a 3:2 screen keeps x scale 1.
	/// </summary>
	public virtual void AdjustResolution()
	{
		float width = Screen.width;
		float height = Screen.height;
		float scaleX = (((width / height) - 1.5f) * 0.67857f) + 1;
		Vector3 localScale = transform.localScale;
		localScale.x = scaleX;
		transform.localScale = localScale;
	}
}
