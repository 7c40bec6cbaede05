// The scenes Unity would load, built as objects: only what the scripts find by name, tag or slot and
// the fields they read. Art is blank placeholders.
using UnityEngine;

/// <summary>
/// Builds every scene as plain objects in code. RegisterAll pairs each level name with a builder,
/// and each builder creates the objects, fills the scripts' fields with references to one another,
/// then switches off the parts that must start hidden.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The story levels in order. An index plus one is the stage number, Battle uses the index to
	/// pick the sublevel count and the bosses, and Levels[2] marks the ocean.
	/// </summary>
	public static readonly string[] Levels = { "1. burning village", "2. save the village", "3. ocean" };

	/// <summary>
	/// Ten names in all: PreLoad, the two main menus sharing one builder, each of the three levels
	/// both plain and with "_Survival", and EndMenu.
	/// </summary>
	public static void RegisterAll()
	{
		Host.Register("PreLoad", () => Make<PreLoad>("PreLoad"));
		Host.Register("MainMenu", MainMenuScene);
		Host.Register("MainMenu_Pad", MainMenuScene);
		foreach (string level in Levels)
		{
			string name = level;
			Host.Register(name, () => Battle(false));
			Host.Register(name + "_Survival", () => Battle(true));
		}
		Host.Register("EndMenu", EndMenuScene);
	}

	/// <summary>
	/// The parent is set before the position, and position is in world space, so x, y and z are not
	/// offsets. Obj("TubeSlot", cannon, 0, 6, 0) sits at y 6, not at the cannon's 5 plus 6.
	/// </summary>
	public static GameObject Obj(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, y, z);
		return go;
	}

	public static T Make<T>(string name, GameObject parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	static UIStateToggleBtn Toggle(string name, GameObject parent, params string[] states)
	{
		var t = Make<UIStateToggleBtn>(name, parent);
		t.states = states;
		return t;
	}

	/// <summary>
	/// cy lifts the centre. The corsair's box, 4 high with cy 2, spans local y 0 to 4.
	/// </summary>
	static Collider Box(GameObject go, float sx, float sy, float sz, float cy = 0)
	{
		var c = go.AddComponent<Collider>();
		c.size = new Vector3(sx, sy, sz);
		c.center = new Vector3(0, cy, 0);
		return c;
	}

	// A track marker: seen in the editor, hidden in the game.
	static GameObject Marker(GameObject point)
	{
		point.AddComponent<MeshRenderer>();
		point.AddComponent<MonstersTrack>();
		return point;
	}

	// A caption line: its font and colour, set for the screen.
	static void Caption(GameObject line)
	{
		var adjust = line.AddComponent<UIAdjust>();
		adjust.fontNormal = new Font();
		adjust.fontSmall = new Font();
		adjust.fontColor = FontColor.Yellow;
	}

	/// <summary>
	/// Only the children start hidden. The root stays active, so EndMenuScene can find it by the
	/// name "Loading".
	/// </summary>
	static LoadingMenu Loading()
	{
		var loading = Make<LoadingMenu>("Loading");
		loading.loadingBackGround = new[] { Obj("LoadingBackGround1", loading.gameObject), Obj("LoadingBackGround2", loading.gameObject) };
		loading.frontCenter = Obj("LoadingFront", loading.gameObject);
		foreach (GameObject g in loading.loadingBackGround) g.active = false;
		loading.frontCenter.active = false;
		return loading;
	}

	/// <summary>
	/// Each name gets "Button" appended, so "Start" becomes "StartButton", the name the console's
	/// method calls use.
	/// </summary>
	static UIButton[] Buttons(GameObject parent, params string[] names)
	{
		var result = new UIButton[names.Length];
		for (int i = 0; i < names.Length; i++) result[i] = Make<UIButton>(names[i] + "Button", parent);
		return result;
	}

	/// <summary>
	/// Serves both the main menu and the pause menu. Its slider is named "Sensitive", the name the
	/// console's slide command looks up.
	/// </summary>
	static Options OptionsPanel(GameObject parent)
	{
		var options = Make<Options>("Options", parent);
		options.music = Toggle("Music", options.gameObject, "On", "Off");
		options.sound = Toggle("Sound", options.gameObject, "On", "Off");
		options.trajectory = Toggle("Trajectory", options.gameObject, "On", "Off");
		options.sensitive = Make<UISlider>("Sensitive", options.gameObject);
		return options;
	}

	/// <summary>
	/// The first menu stays shown. Every other panel is built, wired to MainMenu and hidden at the
	/// end.
	/// </summary>
	public static void MainMenuScene()
	{
		var levelManager = Make<LevelManager>("LevelManager");
		Loading();
		var menu = Make<MainMenu>("MainMenu");
		GameObject m = menu.gameObject;
		menu.ptrLevelManager = levelManager;
		menu.firstMenu = Obj("FirstMenu", m);
		Buttons(menu.firstMenu, "Start", "Options", "MoreGames", "Review", "Quit");
		menu.secondMenu = Obj("SecondMenu", m);
		UIButton[] second = Buttons(menu.secondMenu, "NewGame", "Resume", "Survival", "SecondBack");
		menu.resume = second[1];
		menu.survivalButton = second[2];
		menu.moregamesMenu = Obj("MoreGamesMenu", m);
		Buttons(menu.moregamesMenu, "FaceBook", "Twitter", "CrazyFist", "MiniFighters", "DodgeTalent");
		menu.newGameNotice = Obj("NewGameNotice", m);
		menu.requireReview = Obj("ReviewPanel", m);
		menu.Reward = Obj("RewardPanel", m);
		menu.options = OptionsPanel(m).gameObject;

		var survival = Make<Survival>("Survival", m);
		GameObject s = survival.gameObject;
		s.AddComponent<AudioSource>();
		s.AddComponent<AudioResouceManager>();
		survival.selectAudio = new AudioClip();
		UIButton[] stages = Buttons(s, "Stage1", "Stage2", "Stage3");
		survival.survival1 = stages[0]; survival.survival2 = stages[1]; survival.survival3 = stages[2];
		// Places the stage buttons at x -300, 0 and 300.
		for (int i = 0; i < 3; i++) stages[i].transform.position = new Vector3(-300 + 300 * i, 0, 0);
		survival.survival1_Lock = Obj("Stage1Lock", s);
		survival.survival2_Lock = Obj("Stage2Lock", s);
		survival.survival3_Lock = Obj("Stage3Lock", s);
		survival.selectCircle = Obj("SelectCircle", s);
		menu.survival = s;

		Make<TapjoyController>("TapjoyObj");
		var shop = Make<Shop>("Shop");
		shop.Desc_01 = Make<SpriteText>("ShopText1", shop.gameObject);
		shop.Desc_02 = Make<SpriteText>("ShopText2", shop.gameObject);
		shop.Desc_03 = Make<SpriteText>("ShopText3", shop.gameObject);
		shop.BuyYes = Obj("BuyYes", shop.gameObject);
		shop.BuyNo = Obj("BuyNo", shop.gameObject);
		shop.CantBuyYes = Obj("CantBuyOK", shop.gameObject);
		shop.BG_Level_normal = Obj("ShopBackground", shop.gameObject);
		shop.BG_Level_02 = Obj("ShopBackground2", shop.gameObject);
		shop.BG_Level_03 = Obj("ShopBackground3", shop.gameObject);

		Make<AdjustBackground>("MenuBackground");
		var sound = Make<SoundManager>("SoundManager");
		sound.backGround = sound.gameObject.AddComponent<AudioSource>();
		// s.audio is the AudioSource added to the Survival object above, so this line must come
		// after that AddComponent.
		sound.sound = new[] { s.audio };

		// Runs last, once every child exists, so the children are hidden along with their panels.
		// FirstMenu, the shop and the sound manager stay active.
		foreach (GameObject g in new[] { menu.secondMenu, menu.moregamesMenu, menu.newGameNotice, menu.requireReview, menu.Reward, menu.options, s })
			g.SetActiveRecursively(false);
	}

	public static void EndMenuScene()
	{
		// Built first so that the Find below, which sees only active objects, can reach it.
		Loading();
		var end = Make<EndMenu>("EndMenu");
		end.text = new[] { Obj("EndText1", end.gameObject), Obj("EndText2", end.gameObject) };
		end.endMenu = Obj("EndMenuButtons", end.gameObject);
		end.loadingMenu = GameObject.Find("Loading").GetComponent<LoadingMenu>();
	}

	// A prefab: an object outside the scene that Instantiate copies.
	static GameObject Prefab(string name, string tag = "Untagged")
	{
		GameObject p = Host.Prefab(name);
		p.tag = tag;
		return p;
	}

	/// <summary>
	/// Each call makes a new shot prefab, so changing one monster's shot leaves the others'
	/// untouched. The shot flies in a line at speed 20.
	/// </summary>
	static Transform MonsterShot()
	{
		GameObject shot = Prefab("MonsterShot", "MonsterBullet");
		var bullet = shot.AddComponent<MonsterBullet>();
		bullet.speed = 20;
		bullet.orbit = Orbit.Line;
		shot.AddComponent<AudioSource>();
		Box(shot, 2, 2, 2);
		Host.Prefab("ShotMesh", shot.transform).AddComponent<MeshRenderer>();
		return shot.transform;
	}

	// The ocean's shot: a piranha that swims under the water for its birth time, then leaps and
	// flies straight at the cannon.
	static Transform PiranhaShot()
	{
		GameObject fish = Prefab("Piranha", "MonsterBullet");
		var piranha = fish.AddComponent<Piranha>();
		fish.AddComponent<MonsterBullet>();
		Host.Prefab("Body", fish.transform).AddComponent<SkinnedMeshRenderer>();
		piranha.birthTime = 1;
		piranha.destroyEffectTime = 1.5f;
		piranha.damage = 15;
		piranha.preAppearPrefab = Prefab("Ripple").transform;
		piranha.appearPrefab = Prefab("Splash").transform;
		piranha.explosionPrefab = Prefab("Burst").transform;
		return fish.transform;
	}

	/// <summary>
	/// Each call builds a whole new prefab with its own shot, so later changes, such as the
	/// raider's attack or the ocean goblin's piranha, touch only that prefab. FirePoint sits 2
	/// above the origin and BulletPoint at (0, 1, 1).
	/// </summary>
	static Transform MonsterPrefab(string name)
	{
		Transform shot = MonsterShot();

		GameObject p = Prefab(name, "Monster");
		var monster = p.AddComponent<Monsters>();
		var controller = p.AddComponent<CharacterController>();
		controller.center = new Vector3(0, 1, 0);
		GameObject blood = Prefab("Blood");
		blood.AddComponent<Blood>();
		blood.AddComponent<MeshRenderer>();
		var dead = p.AddComponent<MonsterDead>();
		dead.bloodPrefab = blood.transform;
		dead.knockSound = new AudioClip[0];
		var debuff = p.AddComponent<DeBuff>();
		debuff.fireDebuffPrefab = Prefab("FireDebuff");
		debuff.iceDebuffPrefab = Prefab("IceDebuff");
		debuff.iceExploPrefab = Prefab("IceBurst");
		debuff.flashDebuffPrefab = Prefab("FlashDebuff");
		Host.Prefab("FirePoint", p.transform).transform.localPosition = new Vector3(0, 2, 0);
		p.AddComponent<Animation>();
		p.AddComponent<AudioSource>();
		Host.Prefab("Body", p.transform).AddComponent<SkinnedMeshRenderer>();
		Host.Prefab("BulletPoint", p.transform).transform.localPosition = new Vector3(0, 1, 1);
		monster.bulletPrefab = shot;
		monster.birthEffectPrefab = Prefab("BirthEffect").transform;
		monster.attackedSound = new AudioClip[0];
		monster.score = 1;
		monster.speed = 4;
		monster.birthTime = 1;
		monster.destroyEffectTime = 1.5f;
		monster.attackInterval = 3;
		return p.transform;
	}

	/// <summary>
	/// The plain explosion gets a sprite child carrying FrameAnimation and DestroyWhenPlayed. The
	/// double and ocean explosions are bare prefabs.
	/// </summary>
	static Transform Shell(string name, Property property, bool missile)
	{
		GameObject p = Prefab(name);
		var bullet = p.AddComponent<Bullet>();
		bullet.property = property;
		bullet.missile = missile;
		bullet.explosionPrefab = Prefab("Explosion").transform;
		GameObject sprite = Host.Prefab("ExplosionSprite", bullet.explosionPrefab);
		sprite.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		var frames = sprite.AddComponent<FrameAnimation>();
		frames.hang = 2; frames.lie = 2; frames.changeTimer = 0.1f;
		sprite.AddComponent<DestroyWhenPlayed>();
		bullet.explosionPrefab_Double = Prefab("ExplosionDouble").transform;
		bullet.explosionOnOceanPrefab = Prefab("OceanSplash").transform;
		bullet.explosionOnOceanPrefab_Double = Prefab("OceanSplashDouble").transform;
		return p.transform;
	}

	/// <summary>
	/// Builds two points, Start and End, with End 20 nearer on z. BossTrack("BullKingTrack", 0, 60)
	/// runs from (0, 0, 60) to (0, 0, 40).
	/// </summary>
	static GameObject BossTrack(string name, float x, float z, float y = 0)
	{
		var track = Make<Track>(name);
		track.monsterTrack = new[] { Obj("Start", track.gameObject, x, y, z), Obj("End", track.gameObject, x, y, z - 20) };
		return track.gameObject;
	}

	/// <summary>
	/// The parts take the bar's name plus "Fill", "Point" and "Back"; "GemProgress" gives
	/// "GemProgressFill".
	/// </summary>
	static MonsterProgress BossBar(string name, GameObject hud)
	{
		var bar = Make<MonsterProgress>(name, hud);
		bar.fill = Make<UIProgressBar>(name + "Fill", bar.gameObject);
		bar.point = Make<UIProgressBar>(name + "Point", bar.gameObject);
		bar.background = Make<UIProgressBar>(name + "Back", bar.gameObject);
		return bar;
	}

	// A boss's body: controller, animation, sound, a "Bone02" for its weapon and a shadow.
	static GameObject BossBody(string name, string tag, params Vector3[] wanderPoints)
	{
		// The main wander points are the boss's own. The two secondary points at height 25 are the
		// same for every boss, and the weapon is a separate prefab named after the boss plus
		// "Weapon".
		GameObject p = Prefab(name, tag);
		var wander = p.AddComponent<WanderManager>();
		wander.mainTracks = wanderPoints;
		wander.secondaryTracks = new[] { new Vector3(-10, 25, 30), new Vector3(10, 25, 30) };
		Host.Prefab("BulletPoint", p.transform).transform.localPosition = new Vector3(0, 2, 2);
		var controller = p.AddComponent<CharacterController>();
		controller.center = new Vector3(0, 1, 0);
		controller.radius = 2; controller.height = 4;
		p.AddComponent<Animation>();
		p.AddComponent<AudioSource>();
		Host.Prefab("Body", p.transform).AddComponent<SkinnedMeshRenderer>();
		Host.Prefab("Bone02", p.transform).transform.localPosition = new Vector3(0, 2, 1);
		GameObject weapon = Prefab(name + "Weapon");
		weapon.AddComponent<MeshRenderer>();
		p.AddComponent<Weapon>().weaponPrefab = weapon.transform;
		return p;
	}

	/// <summary>
	/// The Bull King wanders between three points at z 25 to 30, has 1000 HP and gets a shot prefab
	/// built fresh for him.
	/// </summary>
	static Transform BullKingPrefab()
	{
		GameObject p = BossBody("BullKing", "BullKing", new Vector3(-10, 0, 30), new Vector3(10, 0, 30), new Vector3(0, 0, 25));
		var boss = p.AddComponent<BullKing>();
		boss.bulletPrefab = MonsterShot();
		boss.smiteEffect = Host.Prefab("SmiteEffect", p.transform).transform;
		boss.shadow = Host.Prefab("Shadow", p.transform);
		boss.birthEffectPrefab = Prefab("BirthEffect").transform;
		GameObject blink = Prefab("BlinkEffect");
		blink.AddComponent<BlinkEffect>();
		blink.AddComponent<AudioSource>();
		boss.blinkEffect = blink.transform;
		boss.roarSound = new AudioClip(); boss.attackedSound = new AudioClip(); boss.deadSound = new AudioClip();
		boss.standTimeMin = 1; boss.standTimeMax = 2;
		boss.speed = 4;
		boss.HP = 1000;
		return p.transform;
	}

	/// <summary>
	/// Each point turns to face the cannon's position, (0, 5, 0), so the start at (0, 20, 100)
	/// looks down and back towards it. The empty fight-manager names and the empty thunder list are
	/// defaults that TravelCamera overrides for some bosses.
	/// </summary>
	static CameraTrack TrackPoint(string name, GameObject parent, float x, float y, float z, GameObject[] managers, params string[] asides)
	{
		var point = Make<CameraTrack>(name, parent);
		point.transform.position = new Vector3(x, y, z);
		point.transform.rotation = Quaternion.LookRotation(new Vector3(0, 5, 0) - point.transform.position);
		point.gameObject.AddComponent<MeshRenderer>();
		point.monsterManagers = managers;
		point.asides = asides;
		point.StartFightManagerName = point.StartFightManagerName2 = "";
		point.thunderPos = new Vector3[0];
		return point;
	}

	// A travel camera with one track, its masks and a skip button, which the sublevel turns on. It
	// brings a boss, or for level one's lesson (a manager that fights when called) its pupils at once.
	static GameObject TravelCamera(SubLevel sub, MonsterManager boss, MonsterManagerFather father)
	{
		GameObject travel = Obj("Travel Camera"), bossManager = boss.gameObject;
		// Only Lesson sets startFightOnCameraTrack, so this is true only for level one's pupils.
		bool lesson = boss.startFightOnCameraTrack;
		var control = travel.AddComponent<CameraTrackControl>();
		// The first caption uses the name of the boss's first prefab: "BullKing is coming!", or
		// "Goblin is coming!" for the lesson's pupils.
		CameraTrack start = TrackPoint("TrackStart", sub.gameObject, 0, 20, 100, new[] { bossManager }, boss.monsterPrefab[0].name + " is coming!", "Hold the village!");
		CameraTrack end = TrackPoint("TrackEnd", sub.gameObject, 0, 15, 50, new GameObject[0]);
		start.swordMasterAppear = boss.isSwordMaster;
		if (boss.isSwordMaster)
		{
			// Thunder strikes where he appears and the energy wall rises.
			GameObject thunder = Prefab("Thunder");
			GameObject bolt = Host.Prefab("ThunderBolt", thunder.transform);
			bolt.AddComponent<Animation>();
			bolt.AddComponent<ThunderItem>();
			start.thunderPrefab = thunder;
			start.thunderPos = new[] { new Vector3(-5, 0, 55), new Vector3(5, 0, 55) };
			start.energyWall = Obj("EnergyWall");
			start.energyWall.active = false;
		}
		// The queen's end point names "BullKingManager", the Bull King's manager, which is built
		// in the same level.
		if (boss.isSeaLionQueen) end.StartFightManagerName = "BullKingManager";
		control.trackStarts = new[] { start.transform };
		control.trackEnds = new[] { end.transform };
		control.cameraTrackMask = Obj("CameraTrackMask");
		control.cameraTrackMask.AddComponent<GUITexture>();
		control.cameraTrackMask.AddComponent<gui_CameraTrackMask>();
		control.line1Mask = AsideMask("AsideMask1");
		control.line2Mask = AsideMask("AsideMask2");
		var skip = Make<gui_Skip>("Skip");
		skip.curSubLevel = sub.gameObject;
		// The skip button holds either the boss's manager or, for the lesson, the pupils' manager
		// in its list, never both.
		skip.boss = !lesson;
		skip.stage1 = lesson;
		skip.bossManager = lesson ? null : bossManager;
		skip.monsterManagers = lesson ? new[] { bossManager } : new GameObject[0];
		skip.ptrMonsterManagerFather = father;
		sub.travelGui = new[] { skip.gameObject };
		// All five parts start hidden, and the sublevel reaches the travel camera and the skip
		// button through its fields.
		foreach (GameObject g in new[] { travel, control.cameraTrackMask, control.line1Mask, control.line2Mask, skip.gameObject }) g.active = false;
		return travel;
	}

	// A caption's mask, laid out for 480x320 and scaled to the screen.
	static GameObject AsideMask(string name)
	{
		GameObject mask = Obj(name);
		mask.AddComponent<GUITexture>().pixelInset = new Rect(0, 240, 480, 20);
		mask.AddComponent<UIAdjust>();
		return mask;
	}

	// Level one's lesson around its first sublevel: its groups, tips and buttons, and five pupils on
	// the first tracks, which the opening's camera track brings.
	static Teach Lesson(MonsterManagerFather father, Transform monster, TrackGroup group, SkillManager skills, Cannon_Player player, GameObject mainCamera, GameObject acceleration)
	{
		var teach = Make<Teach>("Teach");
		GameObject t = teach.gameObject;
		// Each name is assigned by reflection to Teach's public field of the same name, and the
		// object takes that name too. A name with no matching field makes GetField return null,
		// and SetValue then throws.
		foreach (string name in new[] { "ItemGroup", "moveGroup", "fireGroup", "InjectionGroup", "shieldGroup", "TimeStopGroup", "DoubleGroup", "AtomicBombGroup", "PropertyEntranceGroup", "energyGroup", "tips", "nextTip", "injectionDesc_CN", "shieldDesc_CN" })
			typeof(Teach).GetField(name).SetValue(teach, Obj(name, t));
		foreach (string name in new[] { "tipAside", "injectionDesc", "energyDesc", "shieldDesc", "MoveTips" })
			typeof(Teach).GetField(name).SetValue(teach, Make<SpriteText>(name, t));
		teach.NextStepButton = Make<UIButton>("NextStepButton", t);
		teach.nextTip.AddComponent<MeshRenderer>();
		teach.nextTip.AddComponent<UITips>();
		teach.ControlMode_Joystick = Make<UIRadioBtn>("JoystickMode", t);
		teach.ControlMode_Acceleration = Make<UIRadioBtn>("TiltMode", t);
		// The pupils' manager creates exactly its listed prefabs on its listed tracks, so it needs
		// no counts.
		var pupils = Make<MonsterManager>("TeachMonsterManager", father.gameObject);
		pupils.specifiedCreate = true;
		pupils.startFightOnCameraTrack = true;
		pupils.monsterNum = new int[0];
		pupils.monsterPrefab = new[] { monster, monster, monster, monster, monster };
		pupils.specifiedTrack = new GameObject[5];
		// The five pupils take the first five of the group's six tracks, one each. The copy needs
		// at least five tracks.
		System.Array.Copy(group.tracks, pupils.specifiedTrack, 5);
		teach.ptrTeachMonsterManager = pupils;
		teach.ptrSkillManager = skills;
		teach.ptrCannon = player;
		teach.GO_MainCamera = mainCamera;
		teach.Acceleration = acceleration;
		// Setting active on a parent does not recurse the way SetActiveRecursively does. The
		// groups left out here, such as ItemGroup, keep their own state while the whole Teach
		// object starts off.
		foreach (GameObject g in new[] { teach.moveGroup, teach.fireGroup, teach.InjectionGroup, teach.shieldGroup, teach.energyGroup, teach.nextTip }) g.active = false;
		t.active = false;
		return teach;
	}

	static Transform SeaLionQueenPrefab()
	{
		// Her wander points hover at height 10 over z 35, above the mountain level one builds
		// there.
		GameObject p = BossBody("SeaLionQueen", "Untagged", new Vector3(-8, 10, 35), new Vector3(8, 10, 35));
		var queen = p.AddComponent<SeaLionQueen>();
		queen.bulletPrefab = MonsterShot();
		queen.attackModeMat = new Material();
		queen.iceExplo = Prefab("IceBurst").transform;
		queen.reviveCirclePrefab = Prefab("ReviveCircle").transform;
		queen.revivedPrefab = Prefab("Revived").transform;
		queen.healPrefab = Prefab("Heal").transform;
		// The chained assignment gives all four sounds one shared clip.
		queen.attackedSound = queen.deadSound = queen.groundSound = queen.changeStateSound = new AudioClip();
		queen.standTimeMin = 1; queen.standTimeMax = 2;
		queen.HP = 600; queen.speed = 8;
		return p.transform;
	}

	static Transform IceDragonPrefab()
	{
		GameObject p = BossBody("IceDragon", "Untagged", new Vector3(-10, 0, 35), new Vector3(10, 0, 35));
		var dragon = p.AddComponent<IceDragon>();
		dragon.bulletPrefab = MonsterShot();
		// The dragon's shot is its own fresh prefab, so marking it as ice leaves other monsters'
		// shots plain.
		dragon.bulletPrefab.GetComponent<MonsterBullet>().ice = true;
		// Eggs are tagged "Egg", have 100 hp and move at speed 5.
		GameObject egg = Prefab("Egg", "Egg");
		var eggScript = egg.AddComponent<Egg>();
		eggScript.hp = 100; eggScript.speed = 5;
		eggScript.explosionPrefab = Prefab("EggBurst").transform;
		egg.AddComponent<Animation>();
		Box(egg, 2, 2, 2);
		dragon.eggPrefab = egg.transform;
		dragon.shadow = Host.Prefab("Shadow", p.transform);
		dragon.blowSound = new[] { new AudioClip(), new AudioClip() };
		dragon.roarSound = dragon.deadSound = new AudioClip();
		dragon.standTimeMin = 1; dragon.standTimeMax = 2;
		dragon.HP = 1000; dragon.speed = 5;
		return p.transform;
	}

	static Transform SwordMasterPrefab()
	{
		GameObject p = BossBody("SwordMaster", "SwordMaster", new Vector3(-10, 0, 30), new Vector3(10, 0, 30));
		var master = p.AddComponent<SwordMaster>();
		master.bulletPrefab = MonsterShot();
		GameObject sword = Prefab("Sword");
		sword.AddComponent<Sword>().speed = 40;
		master.swordPrefab = sword.transform;
		master.flashPrefab = Prefab("Flash").transform;
		master.shadow = Host.Prefab("Shadow", p.transform);
		master.attackedSound = master.mirrorSound = master.deadSound = new AudioClip();
		master.standTimeMin = 1; master.standTimeMax = 2;
		master.HP = 1000; master.speed = 4; master.moveSpeed = 8; master.attack = 5;
		return p.transform;
	}

	/// <summary>
	/// The corsair skips BossBody and gets its own wander points, a 6 by 4 by 12 box and eight side
	/// guns.
	/// </summary>
	static Transform CorsairPrefab()
	{
		GameObject p = Prefab("Corsair", "Corsair");
		var ship = p.AddComponent<Corsair>();
		var wander = p.AddComponent<WanderManager>();
		wander.mainTracks = new Vector3[8];
		// The eight points form a zigzag. x runs from -20 to 15 in steps of 5 and z alternates
		// between 40 and 45, all at height 5; i = 1 gives (-15, 5, 45).
		for (int i = 0; i < 8; i++) wander.mainTracks[i] = new Vector3(-20 + 5 * i, 5, 40 + (i % 2) * 5);
		p.AddComponent<AudioSource>();
		Box(p, 6, 4, 12, 2);
		// The front and side guns share one shot prefab.
		ship.fontBulletPrefab = ship.sideBulletPrefab = MonsterShot();
		ship.sparkPrefab = Prefab("Spark").transform;
		ship.frontCannon = Host.Prefab("FrontCannon", p.transform).transform;
		ship.leftCannons = new Transform[4];
		ship.rightCannons = new Transform[4];
		for (int i = 0; i < 4; i++)
		{
			ship.leftCannons[i] = Host.Prefab("LeftCannon" + i, p.transform).transform;
			ship.rightCannons[i] = Host.Prefab("RightCannon" + i, p.transform).transform;
		}
		ship.HP = 1000;
		return p.transform;
	}

	/// <summary>
	/// A grade prefab goes into the survival manager's monster prefab list. It holds one monster,
	/// with its own clock and maximum count.
	/// </summary>
	static Transform Grade(string name, Transform monster, float clock, int maxNum)
	{
		var grade = Prefab(name).AddComponent<MonsterGrade>();
		grade.gradeIndex = new[] { monster };
		grade.clock = clock;
		grade.maxNum = maxNum;
		return grade.transform;
	}

	/// <summary>
	/// Creates a manager that makes exactly one given prefab on one given track. Callers that need
	/// two monsters replace both arrays afterwards.
	/// </summary>
	static MonsterManager BossManager(string name, GameObject father, Transform prefab, GameObject track)
	{
		var manager = Make<MonsterManager>(name, father);
		manager.specifiedCreate = true;
		manager.monsterNum = new int[0];
		manager.monsterPrefab = new[] { prefab };
		manager.specifiedTrack = new[] { track };
		return manager;
	}

	// One battle scene serves every level; a "_Survival" level gets an infinite monster manager.
	public static void Battle(bool survivalMode)
	{
		// The cannon and the talents first: their Start takes the stats and levels before
		// SubLevelManager's Start reads the save.
		GameObject cannon = Obj("Cannon", null, 0, 5, 0);
		var player = cannon.AddComponent<Cannon_Player>();
		var talentData = Make<TalnetData>("TalnetData");
		var father = Make<MonsterManagerFather>("MonsterManagerFather");
		var subLevels = Make<SubLevelManager>("SubLevelManager");
		var dest = Make<DestManager>("DestManager");
		var tracks = Make<TrackManager>("TrackManager");
		GameObject attackPoint = Obj("AttackPoint_Cannon", cannon, 0, 3, 0);
		Box(attackPoint, 6, 6, 6);
		var score = Make<Score>("Score");
		score.ptrText = Make<SpriteText>("ScoreText", score.gameObject);
		GameObject energyDest = Obj("EnergyDest", null, 0, 5, 2);
		var sceneStyle = Make<ChangeSceneStyle>("ChangeSceneStyle");
		sceneStyle.grassScene = Obj("GrassScene", sceneStyle.gameObject);
		sceneStyle.iceScene = Obj("IceScene", sceneStyle.gameObject);
		sceneStyle.iceScene.active = false;
		GameObject snow = Obj("IceDragonSnow");
		snow.AddComponent<ParticleEmitter>().enabled = false;
		var hpText = Make<HPTextControl>("HPText");
		hpText.textPrefab = Host.Prefab("HPNumber").AddComponent<TextMesh>();
		hpText.textPrefab.gameObject.AddComponent<MeshRenderer>().sharedMaterial = new Material();
		hpText.upSpeed = 2; hpText.upTime = 1;
		GameObject energyLeft = Obj("EnergyLeft", null, -10, 5, 0);
		GameObject energyRight = Obj("EnergyRight", null, 10, 5, 0);
		GameObject village = Obj("Village", null, 0, 0, -10);
		var villageHP = Make<VillageHP>("VillageHP");
		var villageDest = Make<DestManager>("VillageDestManager");

		var story = Make<StoryManager>("StoryManager");
		story.guiAsideLine1 = Obj("AsideLine1", story.gameObject);
		story.guiAsideLine1.AddComponent<GUIText>();
		Caption(story.guiAsideLine1);
		story.guiAsideLine2 = Obj("AsideLine2", story.gameObject);
		story.guiAsideLine2.AddComponent<GUIText>();
		Caption(story.guiAsideLine2);
		var gobal = Make<GobalGameObjects>("GobalGameObjects");
		// Most entries name objects this method builds. The three SwordMasterTrack names exist
		// only in level two's scene.
		gobal.objectName = new[] { "MonsterManagerFather", "SubLevelManager", "DestManager", "TrackManager", "Cannon",
			"AttackPoint_Cannon", "Score", "EnergyDest", "IceDragonSnow", "HPText", "EnergyLeft", "EnergyRight",
			"Village", "VillageHP", "ChangeSceneStyle", "VillageDestManager", "", "SwordMasterTrack1", "SwordMasterTrack2", "SwordMasterTrack3" };

		// The ground the monsters walk on and the shells fall on.
		bool ocean = Application.loadedLevelName.StartsWith(Levels[2]);
		// StartsWith also matches "3. ocean_Survival". The 400 by 400 box is 1 thick and centred
		// at y -0.5, so its top lies at y 0, the height the tracks and destinations use. The ocean
		// names it "dixing".
		Collider ground = Box(Obj(ocean ? "dixing" : "Ground", null, 0, -0.5f, 50), 400, 1, 400);
		if (ocean)
		{
			// The waves: a strip along the shore, fitted to the seabed's collider.
			var wave = Obj("Wave").AddComponent<MeshFilter>();
			var vertices = new Vector3[114];
			// Two rows of 51 points, x from -25 to 25, at z -160 and z -165. They fill indices 0
			// to 50 and 51 to 101.
			for (int i = 0; i < 51; i++) { vertices[i] = new Vector3(i - 25, -0.5f, -160); vertices[51 + i] = new Vector3(i - 25, -0.5f, -165); }
			wave.mesh.vertices = vertices;
			wave.gameObject.AddComponent<WaveMeshAdjustment>().col = ground;
		}
		Make<SkyBox>("Sky").gameObject.AddComponent<Animation>();
		Make<ScrollImage>("Clouds").gameObject.AddComponent<MeshRenderer>();
		Make<FPS>("FPS");

		// Destinations near the cannon and the village.
		dest.destPoints = new Transform[4];
		// Places four points at x -9, -3, 3 and 9, all at z 12. Each destination list gets a
		// record array of its own length.
		for (int i = 0; i < 4; i++) dest.destPoints[i] = Obj("Dest" + i, dest.gameObject, -9 + 6 * i, 0, 12).transform;
		dest.record = new Transform[4];
		villageDest.destPoints = new[] { Obj("VillageDest", villageDest.gameObject, 0, 0, -4).transform };
		villageDest.record = new Transform[1];

		// One group of tracks from far off towards the cannon.
		var group = Make<TrackGroup>("TrackGroup", tracks.gameObject);
		group.tracks = new GameObject[6];
		for (int i = 0; i < group.tracks.Length; i++)
		{
			var track = Make<Track>("Track" + i, group.gameObject);
			// Track i runs from (5+5i, 0, 65) to (-5+4i, 0, 40). Track 0 goes from (5, 0, 65) to
			// (-5, 0, 40), and track 5 from (30, 0, 65) to (15, 0, 40).
			track.monsterTrack = new[] { Marker(Obj("Start", track.gameObject, 5 + 5 * i, 0, 65)), Marker(Obj("Middle", track.gameObject, -5 + 4 * i, 0, 40)) };
			group.tracks[i] = track.gameObject;
		}
		tracks.trackGroups = new[] { group.gameObject };

		// The cannon: its HP and energy bars, stones, and the tube that fires.
		player.HPFill = Make<UIProgressBar>("HPFill", cannon); player.HPBack = Make<UIProgressBar>("HPBack", cannon);
		player.MPFill = Make<UIProgressBar>("MPFill", cannon); player.MPBack = Make<UIProgressBar>("MPBack", cannon);
		player.energy = Obj("EnergyGlow", cannon);
		player.energy.AddComponent<ParticleEmitter>();
		player.energy.AddComponent<MeshRenderer>();
		player.getEnergy = Obj("GetEnergy", cannon);
		player.fireStone = Obj("FireStone", cannon); player.windStone = Obj("WindStone", cannon);
		player.iceStone = Obj("IceStone", cannon); player.flashStone = Obj("FlashStone", cannon);
		player.heavyMat = new Material(); player.fireMat = new Material(); player.windMat = new Material();
		player.iceMat = new Material(); player.flashMat = new Material();
		player.attackedEffect = Obj("AttackedEffect", cannon);
		villageHP.player = player;
		villageHP.gameObject.AddComponent<AudioSource>();
		villageHP.HP = 100;
		villageHP.fill = Make<UIProgressBar>("VillageFill", villageHP.gameObject);
		villageHP.point = Make<UIProgressBar>("VillagePoint", villageHP.gameObject);
		villageHP.background = Make<UIProgressBar>("VillageBack", villageHP.gameObject);

		// The slot and the tube both sit at y 6. Shoot takes the slot as its tubeTransform, while
		// the camera's cannonTube is the tube itself.
		GameObject tubeSlot = Obj("TubeSlot", cannon, 0, 6, 0);
		GameObject tube = Obj("CannonTube", cannon, 0, 6, 0);
		var shoot = tube.AddComponent<Shoot>();
		tube.AddComponent<LineRenderer>();
		tube.AddComponent<AudioSource>();
		// Five shells: a plain one and one per stone. Only the wind shell is a missile.
		shoot.bulletPrefab = Shell("HeavyShell", Property.None, false);
		shoot.fireBulletPrefab = Shell("FireShell", Property.Fire, false);
		shoot.windBulletPrefab = Shell("WindShell", Property.Wind, true);
		shoot.iceBulletPrefab = Shell("IceShell", Property.Ice, false);
		shoot.flashBulletPrefab = Shell("FlashShell", Property.Flash, false);
		shoot.dropPointPrefab = Prefab("DropPoint").transform;
		shoot.aim = Obj("Aim", tube);
		shoot.aim.AddComponent<MeshRenderer>();
		shoot.tubeTransform = tubeSlot.transform;
		shoot.animDistance = 1; shoot.a = 10; shoot.originalSpeed = 10; shoot.recoverySpeed = 6;

		// The cameras: the main one behind the cannon with the touch pad, and the tilt object.
		var acceleration = Make<AccelerationScript>("Acceleration");
		acceleration.gameObject.AddComponent<MeshRenderer>();
		acceleration.GO_Bullet = Prefab("Bullet_PositionSetting");
		acceleration.GO_Bullet.AddComponent<Bullet_PositionSetting>();
		GameObject mainCamera = Obj("Main Camera", null, 0, 12, -10);
		// "MainCamera" is the tag Unity's Camera.main looks for.
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		var view = mainCamera.AddComponent<MainCamera>();
		// The console's stick command moves every Joystick, this one included.
		view.moveTouchPad = Make<Joystick>("Joystick");
		var touchZone = Make<TouchArea>("TouchZone", view.moveTouchPad.gameObject);
		touchZone.backGround = new Material();
		touchZone.text = touchZone.gameObject.AddComponent<SpriteText>();
		view.cannon = cannon.transform;
		view.cannonTube = new[] { tube.transform };
		view.firstPersonTrans = Obj("FirstPerson", cannon, 0, 7, 1).transform;
		view.Acceleration = acceleration.gameObject;
		view.iceModel = Obj("IceModel", mainCamera);
		view.iceModel.active = false;

		// The HUD.
		GameObject hud = Obj("AttackGUI");
		var fireButton = Make<UIButton>("FireButton", hud);
		fireButton.gameObject.AddComponent<MeshRenderer>();
		var progress = Make<MonsterProgress>("MonsterProgress", hud);
		progress.fill = Make<UIProgressBar>("ProgressFill", progress.gameObject);
		progress.point = Make<UIProgressBar>("ProgressPoint", progress.gameObject);
		progress.background = Make<UIProgressBar>("ProgressBack", progress.gameObject);
		var points = Make<TalentPointsLeft>("FreshPoint", hud);
		points.ptrPointLeft = Make<SpriteText>("PointsText", points.gameObject);

		// Skills: Injection, Double, Time Stop, Shield, Atomic Bomb, and the HP and MP items.
		var skills = Make<SkillManager>("SkillManager", hud);
		// The three arrays run parallel by index, from 0 for InjectEnergy to 6 for ItemMP. The
		// lesson reads indices 0 and 3, and index 2's effect calls SkillManager's "TimeStop".
		string[] skillNames = { "InjectEnergy", "Double", "TimeStop", "Shield", "AtomicBomb", "ItemHP", "ItemMP" };
		skills.skills = new UIButton[7]; skills.masks = new UIProgressBar[7]; skills.effects = new GameObject[7];
		for (int i = 0; i < 7; i++)
		{
			skills.skills[i] = Make<UIButton>(skillNames[i] + "Button", skills.gameObject);
			skills.masks[i] = Make<UIProgressBar>(skillNames[i] + "Mask", skills.gameObject);
			var effect = Make<AnimController>(skillNames[i] + "Effect", skills.gameObject);
			effect.gameObject.AddComponent<Animation>();
			effect.animName = "";
			effect.unLastEffects = new GameObject[0];
			effect.lastEffect = new GameObject[0];
			skills.effects[i] = effect.gameObject;
			if (i == 2) { effect.scriptWithMethodToInvoke = skills; effect.methodToInvoke = "TimeStop"; }
			// Only the two items, at indices 5 and 6, get a price label.
			if (i >= 5) Make<Item_Price>(skillNames[i] + "Price", skills.skills[i].gameObject).gameObject.AddComponent<SpriteText>();
		}
		skills.ptrPointLeft = points.ptrPointLeft;
		skills.cannonData = player;
		skills.shoot = shoot;
		GameObject bomb = Prefab("AtomicBomb");
		// The bomb points down along (0.3, -1, 0), slanted slightly in x.
		bomb.transform.rotation = Quaternion.LookRotation(new Vector3(0.3f, -1, 0));
		bomb.AddComponent<MeshRenderer>();
		var atomic = bomb.AddComponent<AtomicBomb>();
		atomic.explosionPrefab = Prefab("AtomicExplosion").transform;
		atomic.orginalSpeed = 20;
		skills.bombPrefab = bomb.transform;
		Obj("ShillEffect_AtmoicTarget", hud);
		player.skillManager = skills;

		// Energy stones: four toggles, the entrance and the fires.
		var property = Make<PropertyManager>("PropertyManager", hud);
		string[] stoneNames = { "Fire", "Wind", "Ice", "Flash" };
		property.energys = new UIStateToggleBtn[4];
		// Four stone toggles with the states Normal and Selected. The entrance below has four
		// states.
		for (int i = 0; i < 4; i++) property.energys[i] = Toggle(stoneNames[i] + "Stone", property.gameObject, "Normal", "Selected");
		property.backGround = Obj("StonePanel", property.gameObject);
		property.entrance = Toggle("StoneEntrance", property.gameObject, "Closed", "Open", "Selected", "Disabled");
		property.fires = new GameObject[5];
		GameObject fires = Obj("Fires", hud);
		for (int i = 0; i < 5; i++) { property.fires[i] = Obj("Fire" + i, fires); property.fires[i].AddComponent<UIButton>(); }
		property.data = player;
		property.ptrShoot = shoot;
		property.ptrCamera = view;
		player.propManager = property;

		var gain = Make<GainStones>("GainStones");
		gain.gameObject.AddComponent<AudioSource>();
		gain.stones = new GameObject[4]; gain.description = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			gain.stones[i] = Obj("GainedStone" + i, gain.gameObject);
			gain.stones[i].AddComponent<Animation>();
			gain.description[i] = Obj("StoneDescription" + i, gain.gameObject);
			gain.description[i].AddComponent<SpriteText>();
			gain.stones[i].active = false; gain.description[i].active = false;
		}
		gain.ptrProperty = property;

		// Talents: the panel with its twelve toggles and texts, and the data behind it.
		var talents = Make<TalnetStateManager>("TalnetStateManager");
		// Twelve talent toggles with level texts go into TalnetContent. TalnetData,
		// TalnetStateManager and SkillManager are linked to one another below.
		GameObject t = talents.gameObject;
		t.AddComponent<AudioSource>();
		talents.sounds = new[] { new AudioClip(), new AudioClip(), new AudioClip() };
		talents.ptrPointLeft = points.ptrPointLeft;
		talents.content = Obj("TalnetContent", t);
		talents.button_NextLevel = Obj("NextLevelButton", t);
		talents.button_Menu = Obj("MenuButton", t);
		talents.button_Back = Obj("BackButton", t);
		talents.button_Upgrade = Make<UIButton>("UpgradeButton", t);
		talents.TapjoyButton = Obj("TapjoyButton", t);
		talents.requireReview = Obj("TalnetReview", t);
		talents.descriptionTitle = Make<SpriteText>("TalnetTitle", t);
		talents.description = Make<SpriteText>("TalnetDescription", t);
		talents.pointLeft = Make<SpriteText>("TalnetPoints", t);
		talents.selectCircle = Make<UIProgressBar>("TalnetSelect", t);
		talents.skillsManager = skills;
		talents.talnetUI = new UIStateToggleBtn[12];
		talents.talnetLevelTexts = new SpriteText[12];
		for (int i = 0; i < 12; i++)
		{
			talents.talnetUI[i] = Toggle("Talnet" + i, talents.content, "Open", "Locked");
			talents.talnetLevelTexts[i] = Make<SpriteText>("TalnetLevel" + i, talents.content);
		}
		talentData.talnetManager = talents;
		talents.talnet = talentData;
		skills.talnetManager = talents;
		GameObject freePoint = Obj("GetFreePoint", t);
		freePoint.AddComponent<MeshRenderer>();
		freePoint.AddComponent<BlingScript>();
		GameObject backUp = Obj("TalnetBackUp");
		backUp.AddComponent<Animation>();
		GameObject backDown = Obj("TalnetBackDown");
		backDown.AddComponent<Animation>();
		backDown.AddComponent<AudioSource>();
		var background = backDown.AddComponent<TalnetBackground>();
		background.openSound = new AudioClip(); background.closeSound = new AudioClip();
		background.ptrSubLevelManager = subLevels;

		// The pause menu with its options, stones and control modes.
		var pause = Make<PauseMenu>("PauseMenu");
		GameObject pm = pause.gameObject;
		pm.AddComponent<UIButton>();
		pause.options = OptionsPanel(pm).gameObject;
		// Only the pause menu's options get the Shoot; the main menu's copy has none.
		pause.options.GetComponent<Options>().ptrShoot = shoot;
		var stones = Make<MagicStonesManager>("MagicStones", pm);
		stones.energys = new UIStateToggleBtn[4];
		for (int i = 0; i < 4; i++) stones.energys[i] = Toggle("MagicStone" + i, stones.gameObject, "Normal", "Selected");
		stones.title = Make<SpriteText>("MagicStoneTitle", stones.gameObject);
		stones.description = Make<SpriteText>("MagicStoneDescription", stones.gameObject);
		pause.magicStones = stones.gameObject;
		pause.magicStonesButton = Obj("MagicStonesButton", pm);
		pause.options.GetComponent<Options>().magicStones = pause.magicStonesButton;
		pause.talnetBackUp = backUp; pause.talnetBackDown = backDown;
		pause.talnetBackUpNoAnim = Obj("TalnetBackUpNoAnim", pm);
		pause.talnetBackDownNoAnim = Obj("TalnetBackDownNoAnim", pm);
		pause.ptrSubLevelManager = subLevels;
		pause.ptrTalnetManager = talents;
		pause.Acceleration = acceleration.gameObject;
		pause.GO_MainCamera = mainCamera;
		pause.ControlModeUIs = Obj("ControlModeUIs", pm);
		pause.JoystickButton = Make<UIRadioBtn>("JoystickRadio", pause.ControlModeUIs);
		pause.Position_01Button = Make<UIRadioBtn>("Position01Radio", pause.ControlModeUIs);
		pause.Position_02Button = Make<UIRadioBtn>("Position02Radio", pause.ControlModeUIs);

		// The end of a round or of the game.
		var clear = Make<LevelClear>("LevelClear");
		clear.gameObject.AddComponent<SpriteText>();
		clear.gameObject.AddComponent<Animation>();
		clear.gameObject.AddComponent<AudioSource>();
		clear.praise = new[] { "Well done!", "Great!", "Excellent!" };
		// One LoadingMenu is shared by the game-over screen, the pause menu and the sublevels.
		LoadingMenu loading = Loading();
		var gameOver = Make<GameOverGUI>("GameOverGUI");
		GameObject go = gameOver.gameObject;
		gameOver.background = Obj("GameOverBack", go);
		gameOver.gameOver = Obj("GameOverText", go);
		gameOver.level1 = Buttons(go, "Retry", "Quit");
		gameOver.level2 = new[] { Obj("QuitYesButton", go), Obj("QuitNoButton", go) };
		gameOver.yourScore_Font = Obj("YourScoreFont", go);
		gameOver.yourScore = Make<SpriteText>("YourScore", go);
		gameOver.bestScore_Font = Obj("BestScoreFont", go);
		gameOver.bestScore = Make<SpriteText>("BestScore", go);
		gameOver.score = score.ptrText;
		gameOver.newRecord = Obj("NewRecord", go);
		gameOver.reportState = Make<SpriteText>("ReportState", go);
		gameOver.ptrSubLevelManager = subLevels;
		gameOver.loadingMenu = loading;
		pause.loadingMenu = loading;
		gameOver.ptrScore = score;
		// The "_Survival" suffix is stripped before the lookup. "2. save the village_Survival"
		// gives index 1 and stage 2, and in survival the board id "stage2".
		gameOver.stageNum = System.Array.IndexOf(Levels, Application.loadedLevelName.Replace("_Survival", "")) + 1;
		if (survivalMode)
		{
			Make<GameCenterReportScore>("GameCenterReportScore");
			gameOver.leadBoardId = "stage" + gameOver.stageNum;
		}

		// The monsters: a normal manager per sublevel (an infinite one in survival), fed by the tracks.
		Transform monster = MonsterPrefab("Goblin");
		// Ocean goblins shoot piranhas in place of the plain shot.
		if (ocean) monster.GetComponent<Monsters>().bulletPrefab = PiranhaShot();
		Teach teach = null;
		Transform gemGoblin = null, raider = null;
		// Each story level's bosses, with the helpers their code finds by name, and the
		// sublevels where a camera track brings them in.
		var bosses = new System.Collections.Generic.Dictionary<int, MonsterManager>();
		// The keys are sublevel indices: 5 and 13 in level one, 7 and 16 in level two, 9 in level
		// three. All lie below those levels' counts of 15, 17 and 11.
		GameObject f = father.gameObject;
		// All five boss bars exist in every battle, whichever bosses it has.
		subLevels.ptrBullKingProgress = BossBar("BullKingProgress", hud);
		subLevels.ptrSealionQueenProgress = BossBar("SeaLionQueenProgress", hud);
		subLevels.ptrIceDragonProgress = BossBar("IceDragonProgress", hud);
		subLevels.ptrSowrdMasterProgress = BossBar("SwordMasterProgress", hud);
		subLevels.ptrCorsairProgress = BossBar("CorsairProgress", hud);
		if (!survivalMode && Application.loadedLevelName == Levels[0])
		{
			teach = Lesson(father, monster, group, skills, player, mainCamera, acceleration.gameObject);
			// The HUD's own controls, which the lesson hides and shows step by step.
			teach.fire = fireButton;
			teach.injection = skills.skills[0];
			teach.shield = skills.skills[3];
			teach.pause = pm.GetComponent<UIButton>();
			teach.progress = progress.gameObject;
			shoot.ptrTeach = skills.ptrTeach = teach;
			// The gem sublevel's monsters drop energy that flies to the gems.
			gemGoblin = MonsterPrefab("GemGoblin");
			var towerEnergy = Prefab("TowerEnergy").AddComponent<TowerEnergy>();
			towerEnergy.speed = 20;
			gemGoblin.GetComponent<Monsters>().towerEnergyPrefab = towerEnergy.transform;
			// A fire line along the last track's path, where its monsters walk once they have turned
			// from its start towards its middle.
			Obj("FireLine", null, 28.6f, 1, 63.2f).AddComponent<FireLine>().transform.rotation = Quaternion.LookRotation(new Vector3(-3, 0, -4));
			// The Bull King's track runs from (0, 0, 60) to (0, 0, 40).
			var bullKing = bosses[5] = BossManager("BullKingManager", f, BullKingPrefab(), BossTrack("BullKingTrack", 0, 60));
			bullKing.isBullKing = true;
			bosses[13] = BossManager("SeaLionQueenManager", f, SeaLionQueenPrefab(), BossTrack("SeaLionQueenTrack", 20, 80));
			bosses[13].isSeaLionQueen = true;
			// The mountain under where the sea lion queen stands: her fall stops on it.
			Box(Obj("mountain", null, 0, 7, 35), 20, 2, 4);
			// Builds three helper managers with two goblins each. One goblin uses track "a" at x
			// -10 and the other track "b" at x 10, both from z 50 to 30. None of them gets a
			// sublevel of its own.
			for (int i = 1; i <= 3; i++)
			{
				var jays = BossManager("BullJayManager" + i, f, monster, BossTrack("JayTrack" + i + "a", -10, 50));
				jays.isBullJay = true;
				jays.monsterPrefab = new[] { monster, monster };
				jays.specifiedTrack = new[] { jays.specifiedTrack[0], BossTrack("JayTrack" + i + "b", 10, 50) };
			}
		}
		if (!survivalMode && Application.loadedLevelName == Levels[1])
		{
			raider = MonsterPrefab("VillageRaider");
			// The raider attacks the village with attack 25, and it joins every normal wave below.
			raider.GetComponent<Monsters>().attackVillage = true;
			raider.GetComponent<Monsters>().attack = 25;
			bosses[7] = BossManager("IceDragonManager", f, IceDragonPrefab(), BossTrack("IceDragonTrack", 0, 80));
			bosses[7].isIceDragon = true;
			Obj("IceDragonSecStateTrack", null, 0, 30, 60);
			var eggs = Make<EggDragonIndex>("EggDragonIndex");
			eggs.eggDragonMangers = new GameObject[4];
			eggs.tracks = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				// Egg tracks sit at x -15, -5, 5 and 15, each with a manager of one goblin.
				eggs.tracks[i] = BossTrack("EggTrack" + i, -15 + 10 * i, 45);
				eggs.eggDragonMangers[i] = BossManager("EggDragonManager" + i, f, monster, eggs.tracks[i]).gameObject;
			}
			bosses[16] = BossManager("SwordMasterManager", f, SwordMasterPrefab(), BossTrack("SwordMasterTrack", 0, 60));
			bosses[16].isSwordMaster = true;
			Transform mirror = MonsterPrefab("SwordMasterMirror");
			mirror.GetComponent<Monsters>().isMirror = true;
			var mirrors = BossManager("SwordMasterMirrorManager", f, mirror, BossTrack("SwordMasterTrack1", -20, 50));
			mirrors.monsterPrefab = new[] { mirror, mirror };
			// The mirrors' three tracks, at x -20, 0 and 20, carry the SwordMasterTrack names
			// listed in GobalGameObjects.
			mirrors.specifiedTrack = new[] { mirrors.specifiedTrack[0], BossTrack("SwordMasterTrack2", 0, 55), BossTrack("SwordMasterTrack3", 20, 50) };
		}
		if (!survivalMode && Application.loadedLevelName == Levels[2])
		{
			// The corsair's track floats at y 5 and runs from z 90 to 70.
			bosses[9] = BossManager("CorsairManager", f, CorsairPrefab(), BossTrack("CorsairTrack", 0, 90, 5));
			bosses[9].isCorsair = true;
			var jays = Make<MonsterManager>("CorsairJayManager", f);
			jays.monsterPrefab = new[] { monster };
			jays.monsterNum = new[] { 4 };
			jays.monsterGrade = new[] { 0 };
			// Four goblins, at most two at a time; the manager starts disabled.
			jays.maxNum = 2; jays.clock = 1; jays.appearLag = 0;
			jays.enabled = false;
		}

		subLevels.survivalMode = survivalMode;
		// Survival always has one sublevel. The conditional evaluates only one branch, so a
		// survival name, which is absent from Levels, never reaches the lookup. The story levels
		// get 15, 17 and 11 sublevels.
		int count = survivalMode ? 1 : new[] { 15, 17, 11 }[System.Array.IndexOf(Levels, Application.loadedLevelName)];
		subLevels.level = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			var sub = Make<SubLevel>("SubLevel" + i, subLevels.gameObject);
			sub.enabled = false;
			sub.travelGui = new GameObject[0];
			sub.cannonTube = tube;
			subLevels.level[i] = sub.gameObject;
			MonsterManager boss;
			// A boss sublevel takes the travel camera and uses the boss's manager as its fight
			// start. It then skips the normal wave, so its monsterNum and countdownTime keep their
			// defaults.
			if (bosses.TryGetValue(i, out boss))
			{
				sub.travelCamera = TravelCamera(sub, boss, father);
				sub.mainCamera = mainCamera;
				sub.startFight = boss.gameObject;
				continue;
			}
			// A normal wave is three goblins, at most three at once.
			var manager = Make<MonsterManager>("MonsterManager" + i, father.gameObject);
			manager.monsterPrefab = new[] { monster };
			manager.monsterNum = new[] { 3 };
			manager.monsterGrade = new[] { 0 };
			manager.maxNum = 3;
			manager.clock = 0.5f;
			manager.appearLag = 0;
			// In level two each wave is two goblins plus one raider, with grades 0 and 1.
			if (raider != null)
			{
				// Two goblins at the cannon, then one at the village.
				manager.monsterPrefab = new[] { monster, raider };
				manager.monsterNum = new[] { 2, 1 };
				manager.monsterGrade = new[] { 0, 1 };
			}
			// Level one's sublevel 3 is the gem round: six gem goblins and an energyNeed of 2. Its
			// grade list stays {0}.
			if (gemGoblin != null && i == 3)
			{
				// More monsters than gems: the gems end the round.
				manager.monsterPrefab = new[] { gemGoblin };
				manager.monsterNum = new[] { 6 };
				sub.energyNeed = 2;
			}
			// Survival replaces whatever prefabs and counts were set above.
			if (survivalMode)
			{
				// Two grades, each lasting its monsterNum seconds: the second comes faster and more.
				manager.infinite = true;
				manager.monsterPrefab = new[] { Grade("Grade1", monster, 3, 3), Grade("Grade2", monster, 1, 5) };
				manager.monsterNum = new[] { 20, 600 };
			}
			manager.gameObject.active = false;
			// In level one, sublevel 0 hands its wave to the lesson instead of to the sublevel.
			if (teach != null && i == 0)
			{
				// The lesson: the opening brings its pupils, and its last step sends this wave.
				sub.travelCamera = TravelCamera(sub, teach.ptrTeachMonsterManager, father);
				sub.mainCamera = mainCamera;
				sub.ptrTeach = teach;
				teach.monsterManager = manager.gameObject;
			}
			else sub.monsterManager = manager.gameObject;
			// Gives the number of monsters to clear: 3 normally, 2 + 1 in level two, 6 in the gem
			// round and 0 in survival.
			sub.monsterNum = survivalMode ? 0 : System.Linq.Enumerable.Sum(manager.monsterNum);
			// Only sublevel 1 has a 90-second countdown. Survival, with its single sublevel, never
			// gets one.
			sub.countdownTime = i == 1 ? 90 : 0;
		}
		subLevels.attackGUI = hud;
		subLevels.skillsGUI = skills.gameObject;
		subLevels.pause = pm;
		subLevels.fires = fires;
		subLevels.entrance = property.entrance.gameObject;
		subLevels.talnetBackUp = backUp;
		subLevels.talnetBackDown = backDown;
		subLevels.ptrTalnetManager = talents;
		subLevels.levelClear = clear;
		subLevels.cannonData = player;
		subLevels.talnetData = talentData;
		subLevels.ptrMonsterProgress = progress;
		subLevels.ptrGemProgress = BossBar("GemProgress", hud);
		// A single gem at (0, 10, 20), with its effect hidden.
		GameObject gem = Obj("Gem", null, 0, 10, 20);
		gem.AddComponent<AudioSource>();
		subLevels.gemObjects = new[] { gem.transform };
		subLevels.getEnergy = new[] { Obj("GetGemEffect", gem) };
		subLevels.getEnergy[0].active = false;
		var stoneLesson = Make<SwitchStoneTeach>("SwitchStoneTeach");
		stoneLesson.clickEntranceHit = Obj("ClickEntranceHint", stoneLesson.gameObject);
		stoneLesson.selectWindHit = Obj("SelectWindHint", stoneLesson.gameObject);
		stoneLesson.clickEntranceHit.active = stoneLesson.selectWindHit.active = false;
		stoneLesson.attackGUI = hud;
		stoneLesson.entrance = property.entrance.gameObject;
		stoneLesson.ptrPropertyManager = property;
		// One SwitchStoneTeach is shared by the property manager and the sublevels.
		property.ptrSwitchStoneTeach = subLevels.ptrSwitchStoneTeach = stoneLesson;
		subLevels.ptrCountDown = Make<SpriteText>("CountDown", hud);
		subLevels.ptrVillageHP = villageHP;
		subLevels.ptrProperty = property;
		subLevels.ptrGameOverGUI = gameOver;
		subLevels.loadingMenu = loading;
		subLevels.ptrGainStones = gain;
		subLevels.unlockSurvival = Obj("UnlockSurvival");
		subLevels.unlockSurvival.active = false;

		// Hidden last, once every child exists, so each panel goes dark with all its parts.
		foreach (GameObject g in new[] { talents.content, talents.requireReview, talents.button_NextLevel, talents.button_Menu,
			talents.button_Back, talents.TapjoyButton, talents.selectCircle.gameObject, pause.options, stones.gameObject,
			pause.ControlModeUIs, clear.gameObject })
			g.SetActiveRecursively(false);
		// Every part under GameOverGUI is hidden, while its root stays active.
		foreach (Transform part in gameOver.gameObject.GetComponentsInChildren<Transform>())
			if (part != gameOver.transform) part.gameObject.active = false;
	}
}
