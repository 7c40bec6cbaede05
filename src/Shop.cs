/*
 * Runs the buy-next-level dialog. Start finds the LevelManager, resets the shared Globle purchase
 * flags and shows either the buy prompt or a not-supported message. Review_Yes resumes the game if
 * the level is already owned; otherwise it marks a purchase as pending. OnGUI then polls the
 * Globle flags and shows the complete or failed message once PurchaseLoading clears. Review_No
 * returns to a main menu chosen by device generation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Shop
	: MonoBehaviour
{
	public SpriteText Desc_01;
	public SpriteText Desc_02;
	public SpriteText Desc_03;
	/// <summary>
	/// Set only here, so outside the editor Start takes the not-supported branch.
	/// </summary>
	bool canMakePayments = false;
	public GameObject BuyYes;
	public GameObject BuyNo;
	public GameObject CantBuyYes;
	public string productIdentifiers = "com.SolreMex.CannonLegend.Level2,com.SolreMex.CannonLegend.Level3";
	public GameObject BG_Level_normal;
	public GameObject BG_Level_02;
	public GameObject BG_Level_03;
	public LevelManager ptrLevelManager;
	GameObject GO_LevelManager;

	bool PressYes = false;
	public virtual void Start()
	{
		// Without a LevelManager the method returns before any flag or text is reset.
		if (GameObject.Find("LevelManager") == null) return;
		ptrLevelManager = (LevelManager)GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
		if (ptrLevelManager == null)
		{
			return;
		}

		// Clearing both Globle flags before BoughtReset lets its PurchaseLoading guard pass.
		PressYes = false;
		Globle.PurchaseLoading = false;
		Globle.bought = false;
		BoughtReset();
		print("canMakePayments:\t" + canMakePayments);
		if (!canMakePayments && !Application.isEditor)
		{
			Desc_01.Text = "Your device does not ";
			Desc_02.Text = "support IAP,";
			Desc_03.Text = "please check it out.";
			BuyYes.SetActiveRecursively(false);
			BuyNo.SetActiveRecursively(false);
			CantBuyYes.SetActiveRecursively(true);
			return;
		}
		else
		{
			CantBuyYes.SetActiveRecursively(false);
			return;
		}
	}
	/// <summary>
	/// Polls because the purchase result comes back through the shared Globle flags, not a
	/// callback. PressYes is cleared on the first pass, so one press produces one result even
	/// though OnGUI runs several times per frame.
	/// </summary>
	public virtual void OnGUI()
	{
		if (!Globle.PurchaseLoading)
		{
			if (PressYes)
			{
				print(Globle.PurchaseLoading);
				PressYes = false;
				if (Globle.bought)
				{
					BoughtComplete();
				}
				else StartCoroutine_Auto(BoughtFail());
			}
		}

	}
	/// <summary>
	/// Skipped while a purchase is pending, so the "Conecting..." text stays up.
	/// </summary>
	public virtual void BoughtReset()
	{
		if (!Globle.PurchaseLoading)
		{
			Desc_01.Text = "Do you want to buy the";
			Desc_02.Text = "next level ?";
			Desc_03.Text = " It cost 0.99$.";
			Desc_01.Text = "";
			Desc_02.Text = "";
			Desc_03.Text = "";
			// Only levels 1 and 2 switch backgrounds; any other level keeps the current ones.
			if (PlayerData.Level == 1)
			{
				BG_Level_normal.SetActiveRecursively(false);
				BG_Level_02.SetActiveRecursively(true);
				BG_Level_03.SetActiveRecursively(false);
			}
			if (PlayerData.Level == 2)
			{
				BG_Level_normal.SetActiveRecursively(false);
				BG_Level_02.SetActiveRecursively(false);
				BG_Level_03.SetActiveRecursively(true);
			}
			BuyYes.SetActiveRecursively(true);
			BuyNo.SetActiveRecursively(true);

		}
	}
	public virtual void BoughtComplete()
	{
		print("BoughtComplete");
		Desc_01.Text = "Next level unlocked, ";
		Desc_02.Text = "do you want to challenge?";
		Desc_03.Text = "";
		BuyYes.SetActiveRecursively(true);
		BuyNo.SetActiveRecursively(true);

	}
	/// <summary>
	/// Coroutine started from OnGUI: the failure text shows for three seconds, then the buy prompt
	/// returns.
	/// </summary>
	public virtual IEnumerator BoughtFail()
	{
		print("BoughtFail");
		Desc_01.Text = "Purchase failed,";
		Desc_02.Text = "please try again.";
		Desc_03.Text = "";
		yield return new WaitForSeconds(3);
		BoughtReset();
	}

	public virtual void LoadProduct()
	{
	}

	public virtual void Buy()
	{
		print("Buy:\t\t" + PlayerData.Level);
	}
	/// <summary>
	/// Hides the level art and buttons first. It then resumes when the pref key for the needed
	/// level reads 1, where a missing key reads 0. Otherwise it starts a purchase, or resumes if
	/// Globle.bought is already set.
	/// </summary>
	public virtual void Review_Yes()
	{
		BG_Level_normal.SetActiveRecursively(true);
		BG_Level_02.SetActiveRecursively(false);
		BG_Level_03.SetActiveRecursively(false);
		BuyYes.SetActiveRecursively(false);
		BuyNo.SetActiveRecursively(false);


		print("Yes:\t\t\t" + PlayerData.Level);
		// This check comes first, so an owned Level_02 resumes regardless of PlayerData.Level.
		if (PlayerPrefs.GetInt("Level_02") == 1)
		{
			Desc_01.Text = "";
			Desc_02.Text = "Loading...";
			Desc_03.Text = "";
			if (ptrLevelManager != null)
			{
				ptrLevelManager.StartCoroutine_Auto(ptrLevelManager.Resume());
			}
			else print(" ptrLevelManager is null");
		}
		else if (PlayerData.Level == 1 && PlayerPrefs.GetInt("Level_02") == 1)
		{
			Desc_01.Text = "";
			Desc_02.Text = "Loading...";
			Desc_03.Text = "";
			if (ptrLevelManager != null)
			{
				ptrLevelManager.StartCoroutine_Auto(ptrLevelManager.Resume());
			}
			else print(" ptrLevelManager is null");
		}
		else if (PlayerData.Level == 2 && PlayerPrefs.GetInt("Level_03") == 1)
		{
			Desc_01.Text = "";
			Desc_02.Text = "Loading...";
			Desc_03.Text = "";
			if (ptrLevelManager != null)
			{
				ptrLevelManager.StartCoroutine_Auto(ptrLevelManager.Resume());
			}
			else print(" ptrLevelManager is null");
		}
		else
		if (!Globle.bought)
		{
			Desc_01.Text = "";
			Desc_02.Text = "Conecting...";
			Desc_03.Text = "";
			// These two flags hand off to OnGUI, which waits until PurchaseLoading is cleared and
			// then reads Globle.bought.
			Globle.PurchaseLoading = true;
			PressYes = true;
		}
		else
		{
			print("Resume");
			if (ptrLevelManager != null)
			{
				ptrLevelManager.StartCoroutine_Auto(ptrLevelManager.Resume());
			}
			else print(" ptrLevelManager is null");
		}

	}
	/// <summary>
	/// The four listed device generations load MainMenu; every other device loads MainMenu_Pad.
	/// </summary>
	public virtual void Review_No()
	{
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone4 || iPhoneSettings.generation == iPhoneGeneration.iPodTouch4Gen || iPhoneSettings.generation == iPhoneGeneration.iPhone3GS || iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen)
			Application.LoadLevelAsync("MainMenu");
		else
			Application.LoadLevelAsync("MainMenu_Pad");
	}
}
