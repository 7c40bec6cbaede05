/*
 * Handles the main menu's button callbacks. It moves between the first menu, the second (play)
 * menu and the options, survival, more-games, review and reward panels by deactivating one object
 * tree and activating another. Button availability comes from stored data: Resume needs a saved
 * "Level" key, and the survival button needs stage 1 unlocked in PlayerData. Starting or resuming
 * a game hands off to the scene's LevelManager, which is found by name on each call. Start turns
 * off autorotation and screen dimming, seeds first-run preferences and stretches the menu to the
 * screen's aspect ratio.
 */
using System;
using UnityEngine;

[Serializable]
public class MainMenu : MonoBehaviour
{
	public LevelManager ptrLevelManager;
	public GameObject firstMenu;
	public GameObject secondMenu;
	public GameObject moregamesMenu;
	public GameObject newGameNotice;
	public GameObject options;
	public GameObject survival;
	public UIButton resume;
	public UIButton survivalButton;
	public GameObject loadingLeadBoard;
	public GameObject gameCenter;
	public GameObject requireReview;
	public GameObject Reward;

	public MainMenu()
	{
	}

	public virtual void Start()
	{
		this.AdjustResolution();
		// Turns off autorotation for all four orientations and keeps the screen from dimming.
		iPhoneKeyboard.autorotateToPortrait = false;
		iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
		iPhoneKeyboard.autorotateToLandscapeLeft = false;
		iPhoneKeyboard.autorotateToLandscapeRight = false;
		iPhoneSettings.screenCanDarken = false;
		// PlayerPrefs.GetInt returns 0 for a missing key, so this branch runs only on the first
		// launch. It seeds Talnet_PointsLeft with 100 and sets FirstPlay so the grant isn't
		// repeated.
		if (PlayerPrefs.GetInt("FirstPlay") == 0)
		{
			PlayerPrefs.SetInt("Talnet_PointsLeft", 100);
			PlayerPrefs.SetInt("FirstPlay", 1);
		}
	}

	public virtual void StartButton()
	{
		this.firstMenu.SetActiveRecursively(false);
		// Survival data must be loaded before Stage1UnLock is read just below.
		PlayerData.GetSurvivalData();
		if (PlayerData.Stage1UnLock == 0)
		{
			this.survivalButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		this.secondMenu.SetActiveRecursively(true);
		// Resume is usable only when a saved level exists under the "Level" key.
		if (!PlayerPrefs.HasKey("Level"))
		{
			this.resume.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}

	public virtual void Options()
	{
		this.firstMenu.SetActiveRecursively(false);
		this.options.SetActiveRecursively(true);
		Options options = (Options) this.options.GetComponent("Options");
		options.Init();
	}

	public virtual void Options_Back()
	{
		Options options = (Options) this.options.GetComponent("Options");
		options.SaveData();
		this.options.SetActiveRecursively(false);
		this.firstMenu.SetActiveRecursively(true);
	}

	public virtual void NewGame()
	{
		// With a saved level present, starting over is confirmed first: the notice is shown and
		// every second-menu button is disabled until NewGame_Yes or NewGame_No answers it. Without
		// a saved level the new game starts at once.
		if (PlayerPrefs.HasKey("Level"))
		{
			this.newGameNotice.SetActiveRecursively(true);
			Component[] componentsInChildren = this.secondMenu.GetComponentsInChildren(typeof(UIButton));
			int i = 0;
			while (i < componentsInChildren.Length)
			{
				UIButton button = (UIButton) componentsInChildren[i];
				button.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				i++;
			}
		}
		else
		{
			this.secondMenu.SetActiveRecursively(false);
			// Requires an object named LevelManager carrying that component in the scene.
			LevelManager levelManager = (LevelManager) GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
			levelManager.NewGame();
		}
	}

	public virtual void NewGame_Yes()
	{
		this.newGameNotice.SetActiveRecursively(false);
		this.secondMenu.SetActiveRecursively(false);
		LevelManager levelManager = (LevelManager) GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
		levelManager.NewGame();
	}

	public virtual void GotReward_Yes()
	{
		this.Reward.SetActiveRecursively(false);
	}

	public virtual void NewGame_No()
	{
		this.newGameNotice.SetActiveRecursively(false);
		// Every second-menu button is set back to normal, then survival is disabled again if stage
		// 1 is still locked. Resume can stay enabled because this notice only appears when a saved
		// level exists.
		Component[] componentsInChildren = this.secondMenu.GetComponentsInChildren(typeof(UIButton));
		int i = 0;
		while (i < componentsInChildren.Length)
		{
			UIButton button = (UIButton) componentsInChildren[i];
			button.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			i++;
		}
		if (PlayerData.Stage1UnLock == 0)
		{
			this.survivalButton.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}

	public virtual void Resume()
	{
		this.secondMenu.SetActiveRecursively(false);
		LevelManager levelManager = (LevelManager) GameObject.Find("LevelManager").GetComponent(typeof(LevelManager));
		// The coroutine is started on LevelManager itself, so it is not tied to the menu objects
		// being deactivated here.
		levelManager.StartCoroutine_Auto(levelManager.Resume());
	}

	public virtual void Survival()
	{
		this.secondMenu.SetActiveRecursively(false);
		this.survival.SetActiveRecursively(true);
		// Init refreshes the stage locks each time the survival picker opens.
		Survival survivalScript = (Survival) this.survival.GetComponent("Survival");
		survivalScript.Init();
	}

	public virtual void Survival_Back()
	{
		this.survival.SetActiveRecursively(false);
		this.secondMenu.SetActiveRecursively(true);
		// Resume is re-checked because reactivating the second menu brings its buttons back.
		if (!PlayerPrefs.HasKey("Level"))
		{
			this.resume.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
	}

	public virtual void SecondBack()
	{
		this.secondMenu.SetActiveRecursively(false);
		this.firstMenu.SetActiveRecursively(true);
	}

	public virtual void GameCenter()
	{
	}

	public virtual void MoreGames()
	{
		this.firstMenu.SetActiveRecursively(false);
		this.moregamesMenu.SetActiveRecursively(true);
	}

	public virtual void MoreGames_Back()
	{
		this.moregamesMenu.SetActiveRecursively(false);
		this.firstMenu.SetActiveRecursively(true);
	}

	/// <summary>
	/// Each of these opens a fixed external page in the browser or store.
	/// </summary>
	public virtual void FaceBook()
	{
		Application.OpenURL("http://www.facebook.com/pages/SolreMex/147244861993481");
	}

	public virtual void Twitter()
	{
		Application.OpenURL("http://www.twitter.com/SolreMex");
	}

	public virtual void CrazyFist()
	{
		Application.OpenURL("http://itunes.apple.com/us/app/crazy-fist/id407062347?mt=8");
	}

	public virtual void MiniFighters()
	{
		Application.OpenURL("http://itunes.apple.com/us/app/minifighters/id413897911?mt=8");
	}

	public virtual void DodgeTalent()
	{
		Application.OpenURL("http://itunes.apple.com/us/app/dodge-talent!/id464207393?mt=8");
	}

	public virtual void RequireReview()
	{
		this.requireReview.SetActiveRecursively(true);
	}

	public virtual void Review_Yes()
	{
		Application.OpenURL("market://details?id=com.SolreMex.CannonLegend");
		this.requireReview.SetActiveRecursively(false);
	}

	public virtual void Review_No()
	{
		this.requireReview.SetActiveRecursively(false);
	}

	public virtual void Quit()
	{
		// With no controller instance the app quits directly. Otherwise quitting is handed to the
		// static QuitApplication method on the controller's Java class.
		if (TapjoyController.m_pIns == null)
		{
			Application.Quit();
		}
		else
		{
			TapjoyController.m_pIns.TapJoy.CallStatic("QuitApplication", new object[0]);
		}
	}

	public virtual void OpenOfferWall()
	{
		// Does nothing if the object or its controller component is missing.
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

	public virtual void AdjustResolution()
	{
		float width = Screen.width;
		float height = Screen.height;
		// Stretches the menu horizontally by how far the aspect ratio is from 1.5. Example:
		// 1920x1080 gives 1.778, so the x scale is (1.778 - 1.5) * 0.67857 + 1 ≈ 1.19; 480x320
		// gives exactly 1.
		float scaleX = (width / height - 1.5F) * 0.67857F + 1;
		Vector3 localScale = this.transform.localScale;
		localScale.x = scaleX;
		this.transform.localScale = localScale;
	}

	public virtual void Main()
	{
	}
}
