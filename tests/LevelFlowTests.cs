/*
 * These tests walk a story level's flow: loading sublevels, the countdown and game over, gem
 * sublevels, RoundOver rewards and SaveAndNext, the stone lesson, survival scoring with its Game
 * Center output, quitting, the boss camera track, the tutorial's stages, and the pause and tilt
 * settings. They drive SubLevelManager, the game over GUI, Teach and PauseMenu by direct calls,
 * and run frames or fake touches and keys through Host. Results are checked in PlayerPrefs,
 * PlayerData and scene objects. Several tests set the Level pref before loading so the scene
 * starts on a known story level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFlowTests : World
{
	static SubLevelManager Manager { get { return Find<SubLevelManager>("SubLevelManager"); } }

	static void Kill(Transform monster)
	{
		// Deals 1000 through MonsterManagerFather at the monster's own position, which kills every
		// monster these tests aim it at.
		Find<MonsterManagerFather>("MonsterManagerFather").CalcDamage(monster.position, 1000, 1, Buff.None, monster);
	}

	[Fact]
	public void LoadLevelStartsASublevelAndACountdownEndsTheGame()
	{
		PlayerPrefs.SetInt("Level", 0);
		Load("1. burning village");
		var cannon = Find<Cannon_Player>("Cannon");
		// Hp is lowered first so the check below shows that loading a sublevel restores it to 100.
		cannon.ChangeHP(-50);
		Manager.LoadLevel(1);
		Assert.Equal(100, cannon.GetData().curHp);
		Assert.False(Find<SubLevel>("SubLevel0").enabled);
		Assert.True(Manager.GetCurSubLevel().enabled);
		Assert.Equal("90", Manager.ptrCountDown.Text);
		Assert.True(Manager.ptrCountDown.gameObject.active);
		Assert.Equal(0.2f, Manager.gemObjects[0].localScale.x);
		Assert.True(GameObject.Find("MonsterManager1").active);
		Assert.True(GameObject.Find("FireButton").renderer.enabled);
		// Thirty-five frames take the countdown down by one, and the 2700 after that run it out to
		// game over.
		Host.RunFrames(35);
		Assert.Equal("89", Manager.ptrCountDown.Text);
		Host.RunFrames(2700);
		Assert.True(Manager.ptrGameOverGUI.gameOver.active);
		// A retry runs the countdown again.
		Manager.ptrGameOverGUI.Retry();
		Host.RunFrames(35);
		Assert.Equal("88", Manager.ptrCountDown.Text);
		Manager.LoadLevel(7);
		// Sublevel 7 starts with the village hp bar empty.
		Assert.Equal(0f, Manager.ptrVillageHP.fill.Value);
	}

	// Kills a gem sublevel's monster and waits while its energy flies to the gems.
	static void Collect(Monsters monster)
	{
		Kill(monster.transform);
		// Waits while any TowerEnergy clone is still flying, up to 150 frames.
		for (int i = 0; i < 150 && GameObject.Find("TowerEnergy(Clone)"); i++) Host.RunFrames(1);
	}

	[Fact]
	public void KillsInTheGemSublevelSendEnergyThatGrowsTheGemsAndEndsTheRound()
	{
		PlayerPrefs.SetInt("Level", 0);
		Load("1. burning village");
		Manager.LoadLevel(3);
		Assert.True(Manager.ptrGemProgress.gameObject.active);
		Host.RunFrames(80);
		// Only gem monsters carry a towerEnergyPrefab.
		Monsters[] gems = Host.All<Monsters>().Where(m => m.towerEnergyPrefab != null).ToArray();
		Collect(gems[0]);
		// Killing one of the two gems fills half the bar and grows the first gem from 0.2 to 0.7.
		// Killing the second ends the round.
		Assert.Equal(0.5f, Manager.ptrGemProgress.fill.Value);
		Assert.Equal(0.7f, Manager.gemObjects[0].localScale.x, 3);
		Assert.True(Manager.getEnergy[0].active);
		Collect(gems[1]);
		Assert.True(Manager.LevelClear());
	}

	static void AssertTheStartingCannon()
	{
		Cannon data = Find<Cannon_Player>("Cannon").GetData();
		// Attack, current hp, max hp and energy all start at 100.
		Assert.Equal(new[] { 100f, 100f, 100f, 100f }, new[] { data.attack, data.curHp, data.maxHp, data.curEnergy });
	}

	[Fact]
	public void ANewGameLeftBeforeItsFirstRoundOverStartsAndResumesWithTheStartingCannon()
	{
		Load("MainMenu");
		Find<MainMenu>("MainMenu").NewGame();
		// The game is left after two frames, before its first round is over. Resuming from the
		// menu must still give the starting cannon.
		Host.RunFrames(2);
		AssertTheStartingCannon();
		Load("MainMenu");
		Find<MainMenu>("MainMenu").Resume();
		Host.RunFrames(100);
		AssertTheStartingCannon();
	}

	[Fact]
	public void RoundOverRewardsSavesAndOpensTheTalentsThenGoesOn()
	{
		PlayerPrefs.SetInt("Level", 0);
		Load("MainMenu");
		Load("1. burning village");
		Manager.LoadLevel(4);
		// Round over on sublevel 4 shows the gained stone, marks a prop as got, saves sublevel 5
		// as the next one and adds talent points. It also clears the monster bullets.
		Manager.RoundOver();
		Assert.True(GameObject.Find("GainedStone0").active);
		Assert.Equal(1, PlayerPrefs.GetInt("Prop_Get"));
		Assert.Equal(5, PlayerPrefs.GetInt("SubLevel"));
		Assert.Equal(100 + 20, PlayerData.Talnet_PointsLeft);	// the first play's gift and the round's reward
		Assert.Empty(GameObject.FindGameObjectsWithTag("MonsterBullet"));

		// Sublevel 14 is stage one's last. Its round over shows the praise banner, unlocks stage
		// one, moves Level to 1 and hides the fire button.
		Manager.LoadLevel(14);
		Manager.RoundOver();
		Assert.True(Manager.levelClear.gameObject.active);
		Assert.Contains(Manager.levelClear.GetComponent<SpriteText>().Text, Manager.levelClear.praise);
		Assert.Equal("Cheer", Manager.levelClear.animation.Playing);
		Assert.Equal(1, PlayerPrefs.GetInt("Stage1UnLock"));
		Assert.Equal(1, PlayerPrefs.GetInt("Level"));
		Assert.False(GameObject.Find("FireButton").renderer.enabled);
		// After 155 frames the banner is gone and the talent panel slides up. Closing it shows the
		// talent content.
		Host.RunFrames(155);
		Assert.False(Manager.levelClear.gameObject.active);
		Assert.Equal("TalnetUp1", GameObject.Find("TalnetBackUp").animation.Playing);
		GameObject.Find("TalnetBackDown").SendMessage("Closed");
		Assert.True(Find<TalnetStateManager>("TalnetStateManager").content.active);

		// SaveAndNext then loads the next scene and saves the cannon.
		Manager.SaveAndNext();
		Host.RunFrames(1);
		Assert.Equal("2. save the village", Application.loadedLevelName);
		Assert.True(PlayerPrefs.HasKey("Cannon_Attack"));
	}

	[Fact]
	public void AfterStageOnesThirteenthSublevelTheStoneLessonLeadsToTheLast()
	{
		PlayerPrefs.SetInt("Level", 0);
		// A prop already marked as got lets the stone lesson run after sublevel 13.
		PlayerData.Prop_Get = 1;
		Load("1. burning village");
		Manager.LoadLevel(12);
		Manager.RoundOver();
		Manager.SaveAndNext();
		Assert.Equal("SubLevel13", Manager.GetCurSubLevel().name);
		Manager.RoundOver();
		Manager.SaveAndNext();
		var lesson = Find<SwitchStoneTeach>("SwitchStoneTeach");
		Assert.True(lesson.clickEntranceHit.active);
		var property = Find<PropertyManager>("PropertyManager");
		// The lesson follows the player: Toggle moves it to the wind hint, and choosing Wind ends
		// it on sublevel 14.
		property.Toggle();
		Assert.True(lesson.selectWindHit.active);
		property.Wind();
		Assert.False(lesson.selectWindHit.active);
		Assert.Equal("SubLevel14", Manager.GetCurSubLevel().name);
	}

	[Fact]
	public void SurvivalGameOverKeepsTheBestScoreAndRetryStartsAgain()
	{
		// A saved best of 100 means the 150 scored below is a new record.
		PlayerPrefs.SetInt("Stage1BestScore", 100);
		Load("1. burning village_Survival");
		var gui = Manager.ptrGameOverGUI;
		Find<Score>("Score").AddScore(150);
		// The reward flag is set first so the check below shows that game over clears it.
		PlayerData.SurvivelReward[0] = true;
		Manager.GameOver();
		Assert.True(gui.gameOver.active && gui.newRecord.active);
		Assert.Equal("150", gui.bestScore.Text);
		Assert.Equal(150, PlayerPrefs.GetInt("Stage1BestScore"));
		// The Game Center calls write their lines to the captured output.
		Assert.Contains("GameCenter: leaderboard stage1", output.ToString());
		Assert.Contains("GameCenter: score 150 reported", output.ToString());
		Assert.False(PlayerData.SurvivelReward[0]);
		Host.RunFrames(1);
		// One frame after game over, no monsters are left. Sixty frames after a retry, they are
		// spawning again.
		Assert.Empty(Host.All<Monsters>());

		gui.Retry();
		Assert.False(gui.gameOver.active);
		Assert.Equal("0", Find<Score>("Score").ptrText.Text);
		Host.RunFrames(60);
		Assert.NotEmpty(Host.All<Monsters>());
		// A lower score leaves the best one.
		Find<Score>("Score").AddScore(50);
		Manager.GameOver();
		Assert.False(gui.newRecord.active);
		Assert.Equal("150", gui.bestScore.Text);
		// Without the record labels, which Show takes as optional, the retry still starts.
		gui.newRecord = null;
		gui.reportState = null;
		gui.Retry();
		Assert.False(gui.gameOver.active);
	}

	[Fact]
	public void QuittingAfterGameOverAsksFirst()
	{
		Load("1. burning village");
		var gui = Manager.ptrGameOverGUI;
		Manager.GameOver();
		// Quit opens a confirm step that disables the first-level buttons. No restores them, and
		// Yes hides game over and loads MainMenu on the next frame.
		gui.Quit();
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, gui.level1[0].controlState);
		Assert.True(gui.level2[0].active);
		gui.QuitNo();
		Assert.False(gui.level2[0].active);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, gui.level1[0].controlState);
		gui.QuitYes();
		Assert.False(gui.gameOver.active);
		Host.RunFrames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheCameraTrackBringsTheBossAndThenTheFight()
	{
		PlayerPrefs.SetInt("Level", 0);
		Load("1. burning village");
		Find<gui_Skip>("Skip").Skip();
		Manager.LoadLevel(5);
		var travel = Find<CameraTrackControl>("Travel Camera");
		// During the camera track there is no main camera and the cannon tube is inactive.
		Assert.Null(GameObject.Find("Main Camera"));
		Assert.False(Field<bool>(Find<Shoot>("CannonTube"), "bActive"));
		Host.RunFrames(1);
		Assert.Equal("BullKing is coming!", GameObject.Find("AsideLine1").guiText.text);
		Assert.Equal("Hold the village!", GameObject.Find("AsideLine2").guiText.text);
		Assert.NotNull(GameObject.Find("BullKing(Clone)"));
		// 126 frames in all have passed since LoadLevel when the masks are checked.
		Host.RunFrames(125);
		// The first caption's mask sweeps at 150 pixels a second; the second waits for it to cross.
		Assert.Equal(625f, travel.line1Mask.guiTexture.pixelInset.x, 2);
		Assert.Equal(0f, travel.line2Mask.guiTexture.pixelInset.x);
		Assert.Equal(gui_CameraTrackMask.Type.Dest, travel.cameraTrackMask.GetComponent<gui_CameraTrackMask>().type);
		// Sixty more frames end the track: the main camera is back, the travel camera is off, the
		// captions are cleared and the boss bar is full.
		Host.RunFrames(60);
		Assert.NotNull(GameObject.Find("Main Camera"));
		Assert.False(travel.gameObject.active);
		Assert.Equal("", GameObject.Find("AsideLine1").guiText.text);
		Assert.False(Field<bool>(GameObject.Find("BullKing(Clone)").GetComponent<BullKing>(), "bStand"));
		Assert.Equal(1f, Manager.ptrBullKingProgress.fill.Value);
	}

	static void Tap(int wait)
	{
		Host.RunFrames(wait);
		// The frame after the touch lets the release be handled before the caller checks.
		Host.Touch(TouchPhase.Ended);
		Host.RunFrames(1);
	}

	[Fact]
	public void TheTutorialWalksThroughMovingFiringAndTheSkills()
	{
		PlayerPrefs.SetInt("Level", 0);
		Load("1. burning village");
		Assert.Equal("Goblin is coming!", GameObject.Find("AsideLine1").guiText.text);
		// Teach appears on frame 149, not 148.
		Host.RunFrames(148);
		Assert.Null(GameObject.Find("Teach"));
		Host.RunFrames(1);
		var teach = Find<Teach>("Teach");
		Assert.Equal("(0.26, 0.00, 0.00, 0.97)", GameObject.Find("Main Camera").transform.rotation.ToString());
		GameObject wave = teach.monsterManager;
		Transform[] pupils = Host.All<Monsters>().Select(m => m.transform).ToArray();
		Assert.Equal(5, pupils.Length);
		Assert.False(wave.active);
		Assert.All(new Component[] { teach.fire, teach.injection, teach.shield, teach.pause }, c => Assert.False(c.gameObject.active));
		Assert.False(teach.progress.active);
		Assert.True(teach.tips.active);
		// Most stages move on with a tap after a 65-frame wait.
		Tap(65);
		Assert.Equal(1, Teach.stage);
		Assert.True(PlayerPrefs.HasKey("Cannon_Attack"));
		Tap(35);
		Assert.True(teach.moveGroup.active);
		teach.TouchMoveZone();
		Host.RunFrames(35);
		Assert.True(teach.NextStepButton.gameObject.active);
		// The three ToTechMove_B calls do different things: the first saves control mode 1, the
		// second shows the joystick, and the third moves to stage 3 and shows the fire button.
		teach.ToTechMove_B();
		Assert.Equal(1, PlayerPrefs.GetInt("ControlMode"));
		teach.ToTechMove_B();
		Host.RunFrames(1);
		Assert.True(teach.ControlMode_Joystick.gameObject.active);
		teach.ToTechMove_B();
		Host.RunFrames(1);
		Assert.Equal(3, Teach.stage);
		Assert.True(teach.fire.gameObject.active);

		Find<Shoot>("CannonTube").Fire();
		// A shot and 125 frames move the lesson to stage 4.
		Host.RunFrames(125);
		Assert.Equal(4, Teach.stage);
		Tap(65);
		Assert.Equal(5, Teach.stage);
		Host.RunFrames(35);
		Kill(pupils[0]);
		Assert.Equal(6, Teach.stage);
		Tap(65);
		Assert.True(teach.injection.gameObject.active);
		Find<SkillManager>("SkillManager").InjectEnergy();
		// The energy group shows 145 frames after the injection and is gone 10 frames later.
		Host.RunFrames(145);
		Assert.True(teach.energyGroup.active);
		Host.RunFrames(10);
		Assert.False(teach.energyGroup.active);
		// Two more kills reach stage 7, and a fourth kill reaches stage 8.
		Kill(pupils[1]);
		Kill(pupils[2]);
		Assert.Equal(7, Teach.stage);
		Kill(pupils[3]);
		Assert.Equal(8, Teach.stage);
		Tap(65);
		Assert.Equal(9, Teach.stage);
		Host.RunFrames(35);
		// The last pupil's attack stops time for the shield lesson, and Shield starts it again.
		pupils[4].gameObject.SendMessage("Attack");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(teach.shieldGroup.active);
		Find<SkillManager>("SkillManager").Shield();
		Assert.Equal(1f, Time.timeScale);
		Tap(65);
		Assert.Equal(11, Teach.stage);
		// Stage 11 brings back the pause button, the items and the wave, but not time stop or the
		// property entrance.
		Assert.True(teach.pause.gameObject.active && teach.ItemGroup.active && wave.active);
		Assert.False(teach.TimeStopGroup.active || teach.PropertyEntranceGroup.active);
	}

	[Fact]
	public void PauseMenuStopsTimeAndOpensItsPanels()
	{
		Load("1. burning village");
		var pause = Find<PauseMenu>("PauseMenu");
		// Pause saves the cannon and hides the fire button as well as stopping time.
		pause.Pause();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(pause.options.active);
		Assert.True(PlayerPrefs.HasKey("Cannon_Attack"));
		Assert.False(GameObject.Find("FireButton").renderer.enabled);
		pause.Talnet();
		Assert.False(pause.options.active);
		Assert.True(Find<TalnetStateManager>("TalnetStateManager").button_Back.active);
		pause.Talnet_Back();
		Assert.True(pause.options.active);
		pause.MagicStones();
		Assert.True(pause.magicStones.active);
		pause.MagicStones_Back();
		pause.ControlMode();
		Assert.True(pause.JoystickButton.defaultValue);
		Assert.True(pause.ControlModeUIs.active);
		// Choosing Position_02 saves position 2 and control mode 1. Reopening control mode shows
		// the chosen button as selected.
		pause.Position_02();
		Assert.Equal(2, PlayerPrefs.GetInt("Position"));
		Assert.Equal(1, PlayerPrefs.GetInt("ControlMode"));
		pause.ControlMode();
		Assert.True(pause.Position_02Button.defaultValue);
		pause.Position_01();
		pause.ControlMode();
		Assert.True(pause.Position_01Button.defaultValue);
		pause.ControlMode_Back();
		Assert.False(pause.magicStonesButton.active);
		// Closing the pause menu starts time again, saves the music setting and shows the fire
		// button.
		pause.Pause_Back();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(PlayerPrefs.HasKey("Music"));
		Assert.True(GameObject.Find("FireButton").renderer.enabled);
		pause.Options_Menu();
		Host.RunFrames(1);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TiltPresetsAndTheCustomMarkerSetTheNeutral()
	{
		// Preset 2 is saved first so the first readings come from it.
		PlayerPrefs.SetInt("Position", 2);
		Load("1. burning village");
		var tilt = Find<AccelerationScript>("Acceleration");
		Input.acceleration = new Vector3(0.2f, 0, -1);
		Vector3 start = tilt.transform.position;
		Host.RunFrames(1);
		Assert.Equal(1f, tilt.Vertical, 3);
		Assert.True(tilt.transform.position.y > start.y);
		// Held upside down.
		Input.acceleration = new Vector3(0.2f, 0, 1);
		Host.RunFrames(1);
		Assert.Equal(-11f, tilt.Vertical, 3);
		Input.acceleration = new Vector3(0.2f, 0, -1);
		// The p key opens the tilt settings: the cannon stops moving and its renderer is hidden.
		Host.Key("p");
		Host.RunFrames(1);
		Vector3 still = tilt.transform.position;
		Host.RunFrames(1);
		Assert.False(tilt.renderer.enabled);
		Assert.Equal(still, tilt.transform.position);
		// A tap at (300, 500) picks preset 1, and the same tilt then reads 5.
		Host.Tap(300, 500);
		Host.RunFrames(2);
		Assert.Equal(1, PlayerPrefs.GetInt("Position"));
		Assert.Equal(5f, tilt.Vertical, 3);

		Host.Key("p");
		Host.RunFrames(1);
		// A tap at (600, 500) opens the custom setting and spawns its marker.
		Host.Tap(600, 500);
		Host.RunFrames(1);
		// The marker follows the tilt (rolled right), and Set makes that tilt its still point.
		var marker = GameObject.Find("Bullet_PositionSetting(Clone)");
		Input.acceleration = new Vector3(0.2f, -0.2f, -1);
		Host.RunFrames(2);
		Assert.Equal(-1f, marker.transform.position.z);
		Assert.Equal(0.12f, marker.transform.position.x, 3);
		// After 200 frames the marker has moved to x 7.
		Host.RunFrames(200);
		Assert.Equal(7f, marker.transform.position.x);
		// The tap at (600, 600) is Set: it saves the current tilt as the custom neutral, and the
		// marker returns to x 0 within five frames.
		Host.Tap(600, 600);
		Host.RunFrames(1);
		Assert.Equal(0.2f, PlayerPrefs.GetFloat("Position_03_X"));
		Assert.Equal(-0.2f, PlayerPrefs.GetFloat("Position_03_Y"));
		Host.RunFrames(5);
		Assert.Equal(0f, marker.transform.position.x);
		// The tap at (800, 600) closes the setting, destroying the marker and showing the cannon
		// again.
		Host.Tap(800, 600);
		Host.RunFrames(2);
		Assert.False(marker);
		Assert.True(tilt.renderer.enabled);
		// The next battle starts from the saved custom neutral.
		Load("1. burning village");
		Host.RunFrames(1);
		// The tilt still equals the saved neutral, so the new battle reads 0.
		Assert.Equal(0f, Find<AccelerationScript>("Acceleration").Vertical, 3);
	}
}
