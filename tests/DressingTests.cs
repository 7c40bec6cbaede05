/*
 * These tests check the HUD and scene dressing in loaded scenes: the monster progress bar and its
 * marker, damage numbers, the price and FPS readouts, pulsing hints, a fire line's burn ticks,
 * scaling and font choice by screen size, animated explosion, cloud and sky textures, and the
 * ocean's wave mesh. Each test loads or resumes a scene, drives it by calls and frames, and reads
 * results off components.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DressingTests : World
{
	[Fact]
	public void HudReadoutsShowTheirValues()
	{
		Load("1. burning village");
		var progress = Find<MonsterProgress>("MonsterProgress");
		// With zero monsters the marker sits at 0. With four monsters at half progress, the
		// background is full, the fill is 0.5 and the marker is at x 34.
		progress.Init(0);
		Assert.Equal(0f, progress.point.Value);
		progress.Init(4);
		progress.UpdateProgress(0.5f);
		Assert.Equal(1f, progress.background.Value);
		Assert.Equal(0.5f, progress.fill.Value);
		Assert.Equal(34f, progress.point.transform.localPosition.x);

		Shoot.attackType = AttackType.Normal;
		Find<HPTextControl>("HPText").ReduceHPOnUI(GameObject.Find("Ground").transform, 45);
		Shoot.attackType = AttackType.Critical;
		Find<HPTextControl>("HPText").ReduceHPOnUI(GameObject.Find("Ground").transform, 20);
		Assert.Null(GameObject.Find("HPNumber(Clone)"));

		Host.RunFrames(40);
		Assert.Equal("100", Find<SpriteText>("ItemHPPrice").Text);
		// After 40 frames the item price reads 100 and the FPS field holds 31.
		Assert.Equal(31f, Field<float>(Find<FPS>("FPS"), "fps"), 3);
	}

	[Fact]
	public void HintsPulseAndHideThemselves()
	{
		Load("1. burning village");
		Find<gui_Skip>("Skip").Skip();
		var zone = Find<TouchArea>("TouchZone");
		Assert.Equal(0.6f, zone.backGround.color.a, 3);
		GameObject tip = Find<Teach>("Teach").nextTip;
		Assert.False(tip.active);
		// The tip appears after 65 frames. After 300 more, the touch zone is destroyed and the tip
		// is hidden.
		Host.RunFrames(65);
		Assert.True(tip.active);
		Host.RunFrames(300);
		Assert.False(zone);
		Assert.False(tip.active);
	}

	[Fact]
	public void AFireLineBurnsAMonsterWalkingTheLastTrackOnceASecond()
	{
		Resume(0, 2);
		Monsters monster = Host.All<Monsters>()[0];
		// Track5 is the track the fire line burns. For 70 frames the monster is untouched, then 15
		// more frames bring the first burn and 90 after that the second.
		monster.SetTrack(GameObject.Find("Track5"));
		Host.RunFrames(70);
		Assert.Equal(100f, Field<float>(monster, "curHP"));
		Host.RunFrames(15);
		Assert.Equal(84.722f, Field<float>(monster, "curHP"), 3);
		Host.RunFrames(90);
		Assert.Equal(69.487f, Field<float>(monster, "curHP"), 3);
	}

	[Fact]
	public void ScreensScaleToTheDevice()
	{
		Screen.width = 1136;
		Load("MainMenu");
		Assert.Equal(1.1866f, GameObject.Find("MenuBackground").transform.localScale.x, 3);
		Host.RunFrames(1);
		Assert.Equal(1.1866f, GameObject.Find("MainMenu").transform.localScale.x, 3);

		// A 960-wide screen takes the normal font in yellow and a 40-pixel caption mask at y 480.
		// A 480 by 320 screen takes the small font.
		Screen.width = 960;
		Load("1. burning village");
		GUIText caption = GameObject.Find("AsideLine1").guiText;
		Assert.Same(caption.GetComponent<UIAdjust>().fontNormal, caption.font);
		Assert.Equal(Color.yellow.ToString(), caption.font.material.color.ToString());
		GameObject mask = Find<SubLevel>("SubLevel0").travelCamera.GetComponent<CameraTrackControl>().line1Mask;
		Assert.Equal(new Rect(0, 480, 960, 40).ToString(), mask.guiTexture.pixelInset.ToString());

		Screen.width = 480; Screen.height = 320;
		Load("1. burning village");
		caption = GameObject.Find("AsideLine1").guiText;
		Assert.Same(caption.GetComponent<UIAdjust>().fontSmall, caption.font);
	}

	[Fact]
	public void SceneDressingAnimatesOnTheFrames()
	{
		Monsters target = Battle()[0];
		// Time is stopped so the target stays put while the shell falls onto it.
		Find<MonsterManagerFather>("MonsterManagerFather").TimeStop(true);
		var shell = Object.Instantiate(Find<Shoot>("CannonTube").bulletPrefab, target.transform.position + new Vector3(0, 4, 0), Quaternion.identity).GetComponent<Bullet>();
		shell.Init(10, 30, 0, 0, 0);
		// Waits up to 60 frames for the explosion, and the 4 frames after it appears move the
		// sprite sheet to offset (1, 0.5).
		for (int i = 0; i < 60 && GameObject.Find("ExplosionSprite") == null; i++) Host.RunFrames(1);
		GameObject sprite = GameObject.Find("ExplosionSprite");
		Host.RunFrames(4);
		Assert.Equal(new Vector2(1, 0.5f).ToString(), sprite.renderer.sharedMaterial.offsets["_MainTex"].ToString());
		sprite.SendMessage("Destroy");
		Host.RunFrames(1);
		Assert.Null(GameObject.Find("Explosion(Clone)"));

		var clouds = Find<ScrollImage>("Clouds");
		// The clouds scroll at -0.5 per second of Time.time.
		Assert.Equal(-0.5f * Time.time, clouds.renderer.material.offsets["_MainTex"].x, 3);
		Assert.Equal(0.001f, GameObject.Find("Sky").animation["Sky"].speed);
		Assert.False(Find<Track>("Track0").monsterTrack[0].renderer.enabled);
	}

	[Fact]
	public void TheWaveMeshFitsTheSeabed()
	{
		Load("3. ocean");
		Vector3[] vertices = GameObject.Find("Wave").GetComponent<MeshFilter>().mesh.vertices;
		Assert.Equal(new Vector3(-25, -0.5f, -150), vertices[0]);
		// Vertex 51 lies 15 units further along z than vertex 0, at the same x and height.
		Assert.Equal(new Vector3(-25, -0.5f, -165), vertices[51]);
	}
}
