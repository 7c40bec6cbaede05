/*
 * Runs the in-level pause menu. Pause freezes time with Time.timeScale = 0, hides the attack GUI
 * and opens the options panel. The other callbacks move between the options, talent, magic stones
 * and control-mode panels, or leave for the MainMenu scene. Start caches the acceleration and
 * camera scripts that the control-mode callbacks use; if their objects are unassigned, those
 * callbacks only save the position. Start also reloads talent points and clears the survival
 * reward flags. Control-mode choices are written to PlayerPrefs under "Position", and ControlMode
 * reads "ControlMode" and "Position" back when its panel opens.
 */
using System;
using UnityEngine;

[Serializable]
public class PauseMenu : MonoBehaviour
{
	public GameObject options;
	public GameObject magicStones;
	public GameObject talnetBackUp;
	public GameObject talnetBackDown;
	public GameObject talnetBackUpNoAnim;
	public GameObject talnetBackDownNoAnim;
	public SubLevelManager ptrSubLevelManager;
	public TalnetStateManager ptrTalnetManager;
	public LoadingMenu loadingMenu;
	public GameObject Acceleration;
	public GameObject GO_MainCamera;
	private int Test;
	private AccelerationScript kScript;
	private MainCamera MainCameraScript;
	public GameObject magicStonesButton;
	public GameObject ControlModeUIs;
	public UIRadioBtn JoystickButton;
	public UIRadioBtn Position_01Button;
	public UIRadioBtn Position_02Button;
	private AndroidJavaClass TapJoy;

	public PauseMenu()
	{
	}

	public virtual void Start()
	{
		// Talent points are stored in PlayerPrefs. They are copied into PlayerData first so the
		// FreshPoint display, if present, shows the current count.
		PlayerData.Talnet_PointsLeft = PlayerPrefs.GetInt("Talnet_PointsLeft");
		GameObject freshPointObj = GameObject.Find("FreshPoint");
		if (freshPointObj != null)
		{
			TalentPointsLeft freshPoint = (TalentPointsLeft) freshPointObj.GetComponent(typeof(TalentPointsLeft));
			if (freshPoint != null)
			{
				freshPoint.FreshPoint();
			}
		}
		// Clears exactly nine reward flags, so PlayerData.SurvivelReward needs at least nine
		// entries. GameOverGUI clears the whole array instead.
		for (int i = 0; i < 9; i++)
		{
			PlayerData.SurvivelReward[i] = false;
		}
		this.AdjustResolution();
		this.Test = 0;
		// A Unity object converts to false when unassigned, so each cached script stays null when
		// its object isn't set.
		if (Acceleration)
		{
			this.kScript = (AccelerationScript) Acceleration.GetComponent("AccelerationScript");
		}
		if (GO_MainCamera)
		{
			this.MainCameraScript = (MainCamera) GO_MainCamera.GetComponent("MainCamera");
		}
	}

	public virtual void OnGUI()
	{
	}

	public virtual void Pause()
	{
		print("Pause");
		PlayerData.SetCannonData();
		// Freezing the time scale stops time-scaled movement while the panel is up.
		Time.timeScale = 0.0F;
		this.ptrSubLevelManager.HideAttackGUI();
		this.options.SetActiveRecursively(true);
		Options options = (Options) this.options.GetComponent("Options");
		options.Init();
	}

	public virtual void Pause_Back()
	{
		// Restores normal time and the attack GUI, then saves any option changes made while
		// paused.
		Time.timeScale = 1.0F;
		this.ptrSubLevelManager.ShowAttackGUI();
		this.options.SetActiveRecursively(false);
		Options options = (Options) this.options.GetComponent("Options");
		options.SaveData();
	}

	public virtual void Talnet()
	{
		this.options.SetActiveRecursively(false);
		this.talnetBackUpNoAnim.active = true;
		this.talnetBackDownNoAnim.active = true;
		// The talent screen uses the non-animated backdrops; Talnet_Menu hides the animated pair
		// instead.
		this.ptrTalnetManager.Show(1);
		this.ptrTalnetManager.InitTalnet();
	}

	public virtual void Talnet_Back()
	{
		this.talnetBackUpNoAnim.active = false;
		this.talnetBackDownNoAnim.active = false;
		this.ptrTalnetManager.Hide(1);
		this.options.SetActiveRecursively(true);
		Options options = (Options) this.options.GetComponent("Options");
		options.Init();
		// Sub-level state is saved each time the talent screen closes, and again in Talnet_Menu
		// before leaving.
		this.ptrSubLevelManager.Save();
	}

	public virtual void OpenOfferWall()
	{
		print("OpenOfferWall");
		GameObject tapjoyObj = GameObject.Find("TapjoyObj");
		if (tapjoyObj != null)
		{
			TapjoyController tapjoyController = (TapjoyController) tapjoyObj.GetComponent("TapjoyController");
			if (tapjoyController != null)
			{
				tapjoyController.OpenOfferWall();
			}
		}
	}

	public virtual void Talnet_Menu()
	{
		this.ptrSubLevelManager.Save();
		this.talnetBackUp.active = false;
		this.talnetBackDown.active = false;
		this.ptrTalnetManager.Hide(0);
		this.loadingMenu.Loading();
		Application.LoadLevel("MainMenu");
	}

	public virtual void MagicStones()
	{
		this.options.SetActiveRecursively(false);
		this.magicStones.SetActiveRecursively(true);
		MagicStonesManager magicStonesManager = (MagicStonesManager) this.magicStones.GetComponent(typeof(MagicStonesManager));
		magicStonesManager.Init();
	}

	public virtual void MagicStones_Back()
	{
		this.magicStones.SetActiveRecursively(false);
		this.options.SetActiveRecursively(true);
	}

	public virtual void Options_Menu()
	{
		// Time.timeScale is global and persists across scene loads, so it is reset to 1 first;
		// otherwise the menu scene would start frozen.
		Time.timeScale = 1.0F;
		this.options.SetActiveRecursively(false);
		this.loadingMenu.Loading();
		Application.LoadLevel("MainMenu");
	}

	public virtual void Position_01()
	{
		// Stores the chosen position first. It then applies it to the acceleration script and
		// switches the camera to acceleration control, if Start found those scripts.
		PlayerPrefs.SetInt("Position", 1);
		if (this.kScript)
		{
			this.kScript.SetAccelerationPosition(1);
		}
		if (this.MainCameraScript)
		{
			this.MainCameraScript.SetControlMode("Acceleration");
		}
	}

	public virtual void Position_02()
	{
		PlayerPrefs.SetInt("Position", 2);
		if (this.kScript)
		{
			this.kScript.SetAccelerationPosition(2);
		}
		if (this.MainCameraScript)
		{
			this.MainCameraScript.SetControlMode("Acceleration");
		}
	}

	public virtual void Joystick()
	{
		// Only switches the camera mode; no preference is written here.
		if (this.MainCameraScript)
		{
			this.MainCameraScript.SetControlMode("Joystick");
		}
	}

	public virtual void ControlMode()
	{
		// Chooses which radio button starts selected: ControlMode 0 means joystick, and 1 means
		// acceleration with Position 1 or 2. Any other stored values leave the defaults untouched.
		if (PlayerPrefs.GetInt("ControlMode") == 0)
		{
			this.JoystickButton.defaultValue = true;
			this.Position_01Button.defaultValue = false;
			this.Position_02Button.defaultValue = false;
		}
		else if (PlayerPrefs.GetInt("ControlMode") == 1)
		{
			if (PlayerPrefs.GetInt("Position") == 1)
			{
				this.JoystickButton.defaultValue = false;
				this.Position_01Button.defaultValue = true;
				this.Position_02Button.defaultValue = false;
			}
			else if (PlayerPrefs.GetInt("Position") == 2)
			{
				this.JoystickButton.defaultValue = false;
				this.Position_01Button.defaultValue = false;
				this.Position_02Button.defaultValue = true;
			}
		}
		if (this.options)
		{
			this.options.SetActiveRecursively(false);
		}
		if (this.ControlModeUIs)
		{
			this.ControlModeUIs.SetActiveRecursively(true);
		}
	}

	public virtual void ControlMode_Back()
	{
		if (this.options)
		{
			this.options.SetActiveRecursively(true);
		}
		if (this.ControlModeUIs)
		{
			this.ControlModeUIs.SetActiveRecursively(false);
		}
		// Hidden again after the panel switch when PlayerData.Prop_Get is 0, matching how
		// Options.Init treats its magic stones entry.
		if (PlayerData.Prop_Get == 0 && this.magicStonesButton != null)
		{
			this.magicStonesButton.active = false;
		}
	}

	public virtual void AdjustResolution()
	{
		float width = Screen.width;
		float height = Screen.height;
		// Same aspect-ratio stretch as MainMenu.AdjustResolution.
		float scaleX = (width / height - 1.5F) * 0.67857F + 1;
		Vector3 localScale = this.transform.localScale;
		localScale.x = scaleX;
		this.transform.localScale = localScale;
	}

	public virtual void Main()
	{
	}
}
