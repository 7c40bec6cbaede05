using UnityEngine;
using Xunit;

public class DressingTests : World
{
	static T Make<T>(string name) where T : Component
	{
		T c = null;
		Host.Build(() => c = new GameObject(name).AddComponent<T>());
		return c;
	}

	[Fact]
	public void HudReadoutsShowTheirValues()
	{
		Load("1. burning village");
		var progress = Find<MonsterProgress>("MonsterProgress");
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

		var hp = Make<gui_MonstersHp>("MonsterHp");
		hp.Init(2, 0.5f, 1, 100);
		hp.UpdatePos(GameObject.Find("Cannon").transform.position + new Vector3(0, 0, 30));
		hp.UpdateHP(50);
		Assert.Equal(4f, Field<float>(hp, "hpWidth"));
		Assert.InRange(Field<float>(hp, "posX"), 0f, 960f);
		Assert.InRange(Field<float>(hp, "posY"), 0f, 640f);

		var kills = Make<gui_Kills>("Kills");
		kills.gameObject.AddComponent<GUIText>();
		kills.UpdateKillsNum(3);
		Assert.Equal("Kills: 3", kills.guiText.text);
		var price = Make<Item_Price>("Price");
		price.gameObject.AddComponent<SpriteText>();
		var fps = Make<FPS>("FPS");
		var debug = Make<gui_Debug>("Debug");
		debug.gameObject.AddComponent<GUIText>();
		gui_Debug.@string = "hello";
		Host.RunFrames(40);
		Assert.Equal("100", price.GetComponent<SpriteText>().Text);
		Assert.InRange(Field<float>(fps, "fps"), 29f, 32f);
		Assert.Equal("hello", debug.guiText.text);

		Find<LoadingMenu>("Loading").Loading();
		Assert.True(Find<LoadingMenu>("Loading").frontCenter.active);
	}

	[Fact]
	public void EffectsPlayAndRemoveThemselves()
	{
		var blood = Make<Blood>("Blood");
		blood.gameObject.AddComponent<MeshRenderer>();
		var tips = Make<UITips>("Tips");
		tips.gameObject.AddComponent<MeshRenderer>();
		var touch = Make<TouchArea>("Touch");
		touch.backGround = new Material();
		touch.text = touch.gameObject.AddComponent<SpriteText>();
		touch.Init();
		Assert.Equal("Touch\n Zone", touch.text.Text);
		Assert.Equal(0f, touch.backGround.color.a);
		var mending = Make<Mending>("Mending");
		var blink = Make<BlinkEffect>("Blink");
		blink.gameObject.AddComponent<AudioSource>();
		blink.BlinkStart();
		blink.BlinkEnd();
		Assert.Equal(2, blink.audio.plays);
		Host.RunFrames(65);
		Assert.False(mending);
		Assert.False(blink);
		Host.RunFrames(64);
		Assert.True(blood.renderer.material.color.a < 1);
		Host.RunFrames(30);
		Assert.False(blood);
		Assert.True(tips.gameObject.active);
		Host.RunFrames(300);
		Assert.False(touch);
		Assert.False(tips.gameObject.active);
	}

	[Fact]
	public void BlinksThunderAndSelfRemovers()
	{
		var bling = Make<BlingScript>("Bling");
		bling.gameObject.AddComponent<MeshRenderer>();
		bling.BlingBling();
		Host.RunFrames(22);
		Assert.False(bling.renderer.enabled);
		Host.RunFrames(140);
		Assert.True(bling.renderer.enabled);

		GameObject holder = new GameObject("Holder");
		var played = Make<DestroyWhenPlayed>("Played");
		played.transform.parent = holder.transform;
		var alone = Make<DestroyWhenPlayed>("Alone");
		played.Destroy();
		alone.Destroy();
		var thunder = Make<ThunderItem>("Thunder");
		thunder.gameObject.AddComponent<Animation>();
		GameObject cloud = new GameObject("Cloud");
		thunder.transform.parent = cloud.transform;
		Host.RunFrames(1);
		Assert.Equal(5f, thunder.animation["ThunderAnim"].speed);
		thunder.End();
		Host.RunFrames(1);
		Assert.False(holder);
		Assert.False(alone);
		Assert.False(cloud);
	}

	[Fact]
	public void RocketsMissilesBombsAndPraise()
	{
		Load("1. burning village");
		Transform boom = Host.Prefab("Boom").transform;
		var rocket = Make<Rocket>("Rocket");
		rocket.explosionPrefab = boom;
		var missile = Make<Missile>("Missile");
		missile.explosionPrefab = boom;
		missile.speed = 10;
		missile.Init(new Vector3(0, 10, 0), new Vector3(1, 0, 0), 5);
		Host.RunFrames(30);
		Assert.Equal(10f, missile.transform.position.x, 1);
		missile.gameObject.SendMessage("OnCollisionEnter");
		Host.RunFrames(1);
		Assert.False(missile);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		Host.RunFrames(121);
		Assert.False(rocket);

		var launcher = Make<AtomicBombController>("Launcher");
		launcher.bombPrefab = GameObject.Find("SkillManager").GetComponent<SkillManager>().bombPrefab;
		launcher.warningCircle = new GameObject("Warning");
		launcher.warningCircle.active = false;
		launcher.position = new Vector3(0, 50, 30);
		launcher.Launch();
		Assert.Equal(launcher.position, GameObject.Find("AtomicBomb(Clone)").transform.position);
		Assert.True(launcher.warningCircle.active);

		var clear = Find<SubLevelManager>("SubLevelManager").levelClear;
		clear.gameObject.SetActiveRecursively(true);
		clear.Init();
		Assert.Contains(clear.GetComponent<SpriteText>().Text, clear.praise);
		Assert.Equal("Cheer", clear.animation.Playing);
		Assert.Equal(1, clear.audio.plays);
	}

	[Fact]
	public void AFireLineBurnsWhatItsRayTouchesEverySecond()
	{
		Monsters monster = Battle()[0];
		Find<MonsterManagerFather>("MonsterManagerFather").TimeStop(true);
		var line = Make<FireLine>("FireLine");
		line.transform.position = monster.transform.position + new Vector3(0, 6, 0);
		line.transform.rotation = Quaternion.LookRotation(new Vector3(0, -1, 0));
		Host.RunFrames(25);
		Assert.Equal(100f, Field<float>(monster, "curHP"));
		Host.RunFrames(10);
		Assert.InRange(Field<float>(monster, "curHP"), 80f, 99f);
	}

	[Fact]
	public void ScreensScaleToTheDevice()
	{
		Screen.width = 1136;
		var background = Make<AdjustBackground>("Background");
		Host.RunFrames(1);
		Assert.Equal(1.1866f, background.transform.localScale.x, 3);
		Load("MainMenu");
		Host.RunFrames(1);
		Assert.Equal(1.1866f, GameObject.Find("MainMenu").transform.localScale.x, 3);

		GameObject adjust = null;
		GUITexture texture = null;
		GUIText text = null;
		var normal = new Font();
		Host.Build(() =>
		{
			adjust = new GameObject("Adjusted");
			texture = adjust.AddComponent<GUITexture>();
			texture.pixelInset = new Rect(10, 20, 30, 40);
			text = adjust.AddComponent<GUIText>();
			adjust.AddComponent<UIAdjust>().fontNormal = normal;
		});
		Assert.Equal(new Rect(23.666666f, 40, 71, 80).ToString(), texture.pixelInset.ToString());
		Assert.Same(normal, text.font);
		Assert.Equal(Color.white.ToString(), normal.material.color.ToString());
		Assert.Equal(71f, adjust.GetComponent<UIAdjust>().GetRect().width);
	}

	[Fact]
	public void SceneDressingAnimatesOnTheFrames()
	{
		var frames = Make<FrameAnimation>("Frames");
		frames.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		frames.hang = 2; frames.lie = 2; frames.changeTimer = 0.1f;
		var cycle = Make<FrameAnimation>("Cycle");
		cycle.gameObject.AddComponent<MeshRenderer>();
		cycle.changeOffset = false; cycle.once = true; cycle.changeTimer = 0.1f;
		cycle.material = new[] { new Material(), new Material() };
		var scroll = Make<ScrollImage>("Scroll");
		scroll.gameObject.AddComponent<MeshRenderer>();
		scroll.dir = ScrollImage.Dir.Y;
		scroll.scrollSpeed = 6;
		var sky = Make<SkyBox>("Sky");
		sky.gameObject.AddComponent<Animation>();
		var marker = Make<MonstersTrack>("Marker");
		marker.gameObject.AddComponent<MeshRenderer>();
		var mask = Make<gui_CameraTrackMask>("Mask");
		mask.gameObject.AddComponent<GUITexture>();
		mask.delta = 0.01f;
		Host.RunFrames(4);
		Assert.Equal(new Vector2(1, 0.5f).ToString(), frames.renderer.sharedMaterial.offsets["_MainTex"].ToString());
		Assert.Same(cycle.material[1], cycle.renderer.material);
		Assert.Equal(-0.8f, scroll.renderer.material.offsets["_MainTex"].y, 3);
		Assert.Equal(0.001f, sky.animation["Sky"].speed);
		Assert.False(marker.renderer.enabled);
		Assert.Equal(0.46f, mask.guiTexture.color.a, 3);
		Assert.Equal(960f, mask.guiTexture.pixelInset.width);
		Host.RunFrames(5);
		Assert.False(cycle.gameObject.active);
		Host.RunFrames(50);
		Assert.True(scroll.renderer.material.offsets["_MainTex"].y > -10);

		var style = Make<ChangeSceneStyle>("Style");
		style.grassScene = new GameObject("Grass");
		style.iceScene = new GameObject("Ice");
		style.changeLag = 1;
		style.ChangeToIceStyle();
		Host.RunFrames(29);
		Assert.True(style.grassScene.active);
		Host.RunFrames(2);
		Assert.False(style.grassScene.active);
		Assert.True(style.iceScene.active);
	}

	[Fact]
	public void TheWaveMeshFitsItsCollider()
	{
		var shore = new GameObject("Shore").AddComponent<Collider>();
		shore.size = new Vector3(2, 2, 2);
		var wave = new GameObject("Wave");
		var mesh = wave.AddComponent<MeshFilter>().mesh;
		var vertices = new Vector3[114];
		for (int i = 0; i < 51; i++) { vertices[i] = new Vector3(0, 0, -5); vertices[51 + i] = new Vector3(0, 0, -10); }
		mesh.vertices = vertices;
		var fit = wave.AddComponent<WaveMeshAdjustment>();
		fit.col = shore;
		Host.RunFrames(1);
		Assert.Equal(new Vector3(0, 0, -1), mesh.vertices[0]);
		Assert.Equal(new Vector3(0, 0, -10), mesh.vertices[51]);
	}
}
