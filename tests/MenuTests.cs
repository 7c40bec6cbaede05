/*
 * Drives the main menu and the menus reached from it, each test in a fresh world built by World. A
 * test loads a scene, calls the menus' button handlers directly as a tap would, and advances
 * frames so that scene loads and timed steps happen. It then checks panel visibility, button
 * states, PlayerPrefs keys, the loaded scene name, and lines that engine calls write to the
 * captured console output. Preferences set before Load stand for an existing save, while those set
 * after it are seen only by handlers called afterwards.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : World
{
	[Fact]
	public void MainMenuSavesTheFirstPlayAndSwitchesPanels()
	{
		// With empty preferences this is a first play, so the menu's first frame is expected to
		// write the starting talent points and the FirstPlay flag.
		Load("MainMenu");
		Assert.Equal(100, PlayerPrefs.GetInt("Talnet_PointsLeft"));
		Assert.Equal(1, PlayerPrefs.GetInt("FirstPlay"));
		var menu = Find<MainMenu>("MainMenu");
		// With no Level key there is nothing to resume, so the second panel is expected to open
		// with resume and survival disabled.
		menu.StartButton();
		Assert.False(menu.firstMenu.active);
		Assert.True(menu.secondMenu.active);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, menu.resume.controlState);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, menu.survivalButton.controlState);
		menu.SecondBack();
		menu.Options();
		Assert.True(menu.options.active);
		menu.Options_Back();
		// Leaving options is expected to write the settings, so the Music key exists afterwards.
		Assert.True(PlayerPrefs.HasKey("Music"));
		Assert.True(menu.firstMenu.active);
		menu.MoreGames();
		Assert.True(menu.moregamesMenu.active);
		menu.MoreGames_Back();
		menu.RequireReview();
		Assert.True(menu.requireReview.active);
		menu.Review_Yes();
		Assert.False(menu.requireReview.active);
		// Engine calls such as opening an address only print a line, which World captures in
		// output, so these checks look at that text.
		Assert.Contains("Application.OpenURL: market://details", output.ToString());
		menu.Twitter();
		Assert.Contains("twitter.com", output.ToString());
	}

	[Fact]
	public void QuitGoesThroughTheAdPluginWhenItIsThere()
	{
		Load("MainMenu");
		var menu = Find<MainMenu>("MainMenu");
		// Opening the offer wall creates the ad plugin's static instance, and while it exists Quit
		// is expected to go through it. Clearing the instance makes Quit fall back to the engine's
		// own quit.
		menu.OpenOfferWall();
		menu.Quit();
		Assert.Contains("offer wall", output.ToString());
		Assert.Contains("QuitApplication", output.ToString());
		TapjoyController.m_pIns = null;
		menu.Quit();
		Assert.Contains("Application.Quit", output.ToString());
	}

	[Fact]
	public void OptionsShowChangeAndKeepTheSettings()
	{
		// These are settings saved before the menu loads. The test expects sensitivity 3 to show
		// as the slider value 0.25, and the slider value 0.5 to be saved back as 5.
		PlayerPrefs.SetInt("Music", 0);
		PlayerPrefs.SetInt("Trajectory", 0);
		PlayerPrefs.SetFloat("Sensitive", 3);
		Load("MainMenu");
		var options = GameObject.Find("MainMenu").GetComponent<MainMenu>().options.GetComponent<Options>();
		options.Init();
		Assert.Equal("Off", options.music.StateName);
		Assert.Equal("On", options.sound.StateName);
		Assert.Equal("Off", options.trajectory.StateName);
		Assert.Equal(0.25f, options.sensitive.Value);
		// Sound starts On and one call turns it off, saved under Audio as 0. Trajectory reads the
		// state after the toggle, so it is saved as 1.
		options.Sound();
		options.trajectory.ToggleState();
		options.Trajectory();
		options.sensitive.Value = 0.5f;
		options.AimSensitive();
		options.SaveData();
		Assert.Equal(0, PlayerPrefs.GetInt("Audio"));
		Assert.Equal(1, PlayerPrefs.GetInt("Trajectory"));
		Assert.Equal(5f, PlayerPrefs.GetFloat("Sensitive"));

		// A frame later the sound manager should have applied the mute, and the survival panel's
		// own audio is expected at volume 0 one frame after it opens.
		Host.RunFrames(1);
		var sound = Find<SoundManager>("SoundManager");
		Assert.True(sound.backGround.mute);
		Assert.True(sound.sound[0].mute);
		var menu = Find<MainMenu>("MainMenu");
		menu.Survival();
		Host.RunFrames(1);
		Assert.Equal(0f, menu.survival.audio.volume);
	}

	[Fact]
	public void NewGameAsksFirstWhenASaveExistsThenLoadsTheFirstLevel()
	{
		Load("MainMenu");
		var menu = Find<MainMenu>("MainMenu");
		// Level is set after the load, so only the handlers called from here on see a saved game.
		// New Game therefore asks first and disables every button on the second panel.
		PlayerPrefs.SetInt("Level", 1);
		menu.StartButton();
		menu.NewGame();
		Assert.True(menu.newGameNotice.active);
		Assert.All(menu.secondMenu.GetComponentsInChildren<UIButton>(), b => Assert.Equal(UIButton.CONTROL_STATE.DISABLED, b.controlState));
		menu.NewGame_No();
		// The survival button stays locked until the first level is won.
		Assert.All(menu.secondMenu.GetComponentsInChildren<UIButton>().Where(b => b != menu.survivalButton), b => Assert.Equal(UIButton.CONTROL_STATE.NORMAL, b.controlState));
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, menu.survivalButton.controlState);
		// Confirming is expected to show a loading background and to reach the first level two
		// frames later, with Level saved as 0.
		menu.NewGame_Yes();
		Assert.Equal(1, PlayerData.Talnet_Shield);
		Assert.Contains(Find<LoadingMenu>("Loading").loadingBackGround, g => g.active);
		Host.RunFrames(2);
		Assert.Equal("1. burning village", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("Level"));
		Assert.NotNull(GameObject.Find("LevelManager"));
	}

	[Fact]
	public void ResumeLoadsTheSavedLevelAndThenItsSublevelAndASurvivalAfterItStartsItsWave()
	{
		// Level counts from 0, so Level 1 is the scene named with a 2. The saved sublevel index 2
		// is reached after 95 more frames and is named SubLevel2.
		PlayerPrefs.SetInt("Level", 1);
		PlayerPrefs.SetInt("SubLevel", 2);
		Load("MainMenu");
		Find<MainMenu>("MainMenu").Resume();
		Host.RunFrames(2);
		Assert.Equal("2. save the village", Application.loadedLevelName);
		Host.RunFrames(95);
		Assert.Equal("SubLevel2", Find<SubLevelManager>("SubLevelManager").GetCurSubLevel().name);

		Find<PauseMenu>("PauseMenu").Options_Menu();
		Host.RunFrames(1);
		var menu = Find<MainMenu>("MainMenu");
		// Survival needs two taps on a stage a frame apart: the first selects it and the second
		// loads it. The survival level then starts at SubLevel0 with monsters alive.
		menu.Survival();
		var survival = menu.survival.GetComponent<Survival>();
		survival.SelectStage1();
		Host.RunFrames(1);
		survival.SelectStage1();
		Host.RunFrames(61);
		Assert.Equal("SubLevel0", Find<SubLevelManager>("SubLevelManager").GetCurSubLevel().name);
		Assert.NotEmpty(Host.All<Monsters>());
	}

	[Fact]
	public void NextLevelAfterTheThirdIsTheEndMenuWhichReturnsToTheMainMenu()
	{
		// With Level 3 saved, NextLevel goes to the EndMenu scene. Leaving it unlocks survival
		// stage 3 and loads the main menu a frame later.
		PlayerPrefs.SetInt("Level", 3);
		Load("MainMenu");
		Find<LevelManager>("LevelManager").NextLevel();
		Host.RunFrames(1);
		Assert.Equal("EndMenu", Application.loadedLevelName);
		var end = Find<EndMenu>("EndMenu");
		end.End_Menu();
		Assert.False(end.endMenu.active);
		Assert.Equal(1, PlayerPrefs.GetInt("Stage3UnLock"));
		Host.RunFrames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void SurvivalStagesUnlockSelectAndLoad()
	{
		// Only stage 1 is unlocked, so the lock overlay shows on stage 2 alone and its button is
		// disabled.
		PlayerPrefs.SetInt("Stage1UnLock", 1);
		PlayerPrefs.SetInt("Stage2UnLock", 0);
		Load("MainMenu");
		var menu = Find<MainMenu>("MainMenu");
		menu.Survival();
		var survival = menu.survival.GetComponent<Survival>();
		Assert.False(survival.survival1_Lock.active);
		Assert.True(survival.survival2_Lock.active);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, survival.survival2.controlState);
		// The first tap moves the selection circle onto the stage and plays one sound. The next
		// tap, a frame later, hides the panel, and the stage's survival scene loads on the frame
		// after.
		survival.SelectStage1();
		Assert.True(survival.selectCircle.active);
		Assert.Equal(survival.survival1.transform.position, survival.selectCircle.transform.position);
		Assert.Equal(1, survival.audio.plays);
		Host.RunFrames(1);
		survival.SelectStage1();
		Assert.False(menu.survival.active);
		Host.RunFrames(1);
		Assert.Equal("1. burning village_Survival", Application.loadedLevelName);
	}

	[Fact]
	public void ShopWithoutPurchasesSaysSoAndResumesAnUnlockedLevel()
	{
		Load("MainMenu");
		var shop = Find<Shop>("Shop");
		// With no purchases available the shop shows the CantBuy button instead of Buy. Review_Yes
		// with Level_02 set shows Loading... and loads the third scene without setting bought.
		Assert.Equal("support IAP,", shop.Desc_02.Text);
		Assert.False(shop.BuyYes.active);
		Assert.True(shop.CantBuyYes.active);
		PlayerPrefs.SetInt("Level_02", 1);
		shop.Review_Yes();
		Assert.Equal("Loading...", shop.Desc_02.Text);
		Host.RunFrames(1);
		Assert.Equal("3. ocean", Application.loadedLevelName);
		Assert.False(Globle.bought);
	}
}
