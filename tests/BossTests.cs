/*
 * These tests drive each story boss through its fight. Boss loads a level's scene, empties the
 * monster managers and jumps to the boss sublevel. The tests then damage the boss through its own
 * MonsterManager, send it the messages its animations use, and run frames to check animations,
 * health bars, jay waves, eggs, swords, mirrors, saved death points and level clear.
 * PausesAndSkips is shared by most fights to check pausing and the skip button. Private fields
 * such as state are read by name through Field, so renaming those fields breaks the tests.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests : World
{
	static SubLevelManager Manager { get { return Find<SubLevelManager>("SubLevelManager"); } }

	// A story level's boss sublevel, as its camera track starts it (after level one's opening).
	static T Boss<T>(int level, int sublevel) where T : Component
	{
		// The Level pref is written before Load, and Scenes.Levels is indexed by the same number,
		// so index 0 is level one.
		PlayerPrefs.SetInt("Level", level);
		Load(Scenes.Levels[level]);
		if (level == 0) Find<gui_Skip>("Skip").Skip();
		// The managers are cleared before the jump so the sublevel starts without the opening's
		// monsters still around.
		Find<MonsterManagerFather>("MonsterManagerFather").Clear();
		Manager.LoadLevel(sublevel);
		// One frame lets the sublevel spawn its boss. The first T that Host.All lists is taken, so
		// a scene holding two of them gives whichever comes first.
		Host.RunFrames(1);
		return Host.All<T>()[0];
	}

	static void Hit(string manager, Component boss, float damage)
	{
		// The damage lands at the boss's own position with the boss's transform as its target and
		// no buff, so only that boss is hit.
		Find<MonsterManager>(manager).CalcDamage(boss.transform.position, damage, 1, Buff.None, boss.transform);
	}

	/// <summary>
	/// State is a private field, read by name.
	/// </summary>
	static BossState StateOf(Component boss) { return Field<BossState>(boss, "state"); }

	// Pause reaches the boss's animation, and skipping its movie (the skip button) sets it at the
	// end of its track ready to fight.
	static void PausesAndSkips(Component boss, string manager, bool animated = true)
	{
		var m = Find<MonsterManager>(manager);
		// One frame lets the boss start its animation before it is checked.
		Host.RunFrames(1);
		// Pass animated as false for a boss with no Animation clips, as the Corsair test does;
		// otherwise the checks below fail on an empty list.
		if (animated) Assert.NotEmpty(boss.animation.Cast<AnimationState>());
		boss.gameObject.SendMessage("Pause", true);
		if (animated) Assert.All(boss.animation.Cast<AnimationState>(), s => Assert.Equal(0f, s.speed));
		boss.gameObject.SendMessage("Pause", false);
		Find<gui_Skip>("Skip").Skip();
		// After the skip, the boss must stand on the second point (index 1) of its manager's first
		// specified track.
		Assert.Equal(m.specifiedTrack[0].GetComponent<Track>().monsterTrack[1].transform.position, boss.transform.position);
		Assert.Equal(BossState.Attack, StateOf(boss));
	}

	static void KillJays(int i)
	{
		// Forty frames give the wave time to spawn. Then 500 is dealt to each jay not already
		// dead, through the BullJayManager with the same number, 1 to 3.
		Host.RunFrames(40);
		foreach (Monsters jay in Host.All<Monsters>().Where(m => Field<State>(m, "state") != State.Dead))
			Hit("BullJayManager" + i, jay, 500);
	}

	[Fact]
	public void BullKingWalksBlinksAwayForHisJaysAndDies()
	{
		var king = Boss<BullKing>(0, 5);
		// 61 frames into the sublevel, the king is in his roar.
		Host.RunFrames(61);
		Assert.Equal("roar", king.animation.Playing);
		PausesAndSkips(king, "BullKingManager");
		Host.RunFrames(60);
		// StartFurying comes before Attack so the shot is fired in fury, which the blow flag on
		// the spawned MonsterShot shows.
		king.gameObject.SendMessage("StartFurying");
		king.gameObject.SendMessage("Attack");
		Assert.True(GameObject.Find("MonsterShot(Clone)").GetComponent<MonsterBullet>().blow);
		// A furious shot does half as much again and shakes the camera.
		var view = Find<MainCamera>("Main Camera");
		float x = view.transform.localPosition.x;
		Host.RunFrames(44);
		Assert.Equal(88, Find<Cannon_Player>("Cannon").GetData().curHp);
		Assert.NotEqual(x, view.transform.localPosition.x);

		// The first 250 hit sends the king to a far point off the field while the first wave of
		// two jays comes in.
		Hit("BullKingManager", king, 250);
		Assert.Equal(0.75f, Manager.ptrBullKingProgress.fill.Value);
		Assert.Equal(new Vector3(1000, 1000, -200), king.transform.position);
		Assert.Equal(2, Host.All<Monsters>().Length);
		// Once a wave is dead, the king returns near the field (y about -80) ready to attack. Each
		// of the three 200 hits that follow sends in the next numbered wave.
		KillJays(1);
		Assert.Equal(-80, (int)king.transform.position.y);
		Assert.Equal(BossState.Attack, StateOf(king));
		Hit("BullKingManager", king, 200);
		KillJays(2);
		Hit("BullKingManager", king, 200);
		KillJays(3);
		Hit("BullKingManager", king, 200);
		Assert.Equal("roar", king.animation.Playing);

		var cannon = Find<Cannon_Player>("Cannon");
		// Energy is drained first so the check below shows that his death refills it to 100.
		cannon.ChangeEnergy(-100);
		// He is moved to a known point so the saved death point can be checked as X = 1.
		king.transform.position = new Vector3(1, 2, 3);
		Hit("BullKingManager", king, 1000);
		Assert.Equal(BossState.Dead, StateOf(king));
		Assert.Equal(1f, PlayerPrefs.GetFloat("BullKingDeadPointX"));
		Assert.Equal(100, cannon.GetData().curEnergy);
		Assert.True(Manager.LevelClear());
	}

	[Fact]
	public void AResumeFindsTheBullKingFightingAtFiveAndLyingWhereHeFellAtThirteen()
	{
		// Resuming straight at sublevel 5 starts the king with no earlier damage.
		Resume(0, 5);
		var king = Host.All<BullKing>()[0];
		Host.RunFrames(200);
		Assert.NotEqual(BossState.Dead, StateOf(king));
		// One lethal hit: he falls where he stands, with no blink and no jays.
		Vector3 stood = king.transform.position;
		Hit("BullKingManager", king, 1000);
		Assert.Empty(Host.All<Monsters>());
		Assert.True(Manager.LevelClear());
		// The death point is saved as three separate PlayerPrefs floats.
		var fell = new Vector3(PlayerPrefs.GetFloat("BullKingDeadPointX"), PlayerPrefs.GetFloat("BullKingDeadPointY"), PlayerPrefs.GetFloat("BullKingDeadPointZ"));
		Assert.Equal(stood, fell);

		// Resuming at sublevel 13 must rebuild the king as a corpse at the saved point, playing
		// his ground animation.
		Resume(0, 13);
		king = Host.All<BullKing>()[0];
		Assert.Equal(BossState.Dead, StateOf(king));
		Assert.Equal("ground", king.animation.Playing);
		Assert.Equal(fell, king.transform.position);
	}

	[Fact]
	public void TheSeaLionQueenRevivesTheBullKingAndFights()
	{
		var king = Boss<BullKing>(0, 5);
		Host.RunFrames(200);
		// The king is killed by a direct call, with no damage, to set up sublevel 13's revive.
		king.Dead();
		Manager.LoadLevel(13);
		Host.RunFrames(100);
		var queen = Host.All<SeaLionQueen>()[0];
		Assert.Equal("revive", queen.animation.Playing);
		Assert.True(GameObject.Find("Travel Camera").active);
		// The revive is driven by messages in the order BeginRevive, ReviveBullKing, AddHp. The
		// first shows the caption and the circle; the last two bring the king back with his bar at
		// 0.6.
		queen.gameObject.SendMessage("BeginRevive");
		Assert.Equal("Araise!", GameObject.Find("AsideLine1").guiText.text);
		Assert.NotNull(GameObject.Find("ReviveCircle(Clone)"));
		queen.gameObject.SendMessage("ReviveBullKing");
		queen.gameObject.SendMessage("AddHp");
		Assert.True(king.isRevived);
		Assert.Equal(0.6f, Manager.ptrBullKingProgress.fill.Value, 3);
		PausesAndSkips(queen, "SeaLionQueenManager");
		queen.gameObject.SendMessage("Attack");
		Assert.NotNull(GameObject.Find("MonsterShot(Clone)"));
		// The first 300 hit puts her into her attack material and bursts ice. The 150 frames
		// before the second 300 hit let that phase run.
		Hit("SeaLionQueenManager", queen, 300);
		Assert.Same(queen.attackModeMat, queen.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>()[0].material);
		Assert.NotNull(GameObject.Find("IceBurst(Clone)"));
		Host.RunFrames(150);
		Hit("SeaLionQueenManager", queen, 300);
		Assert.Equal(BossState.Dead, StateOf(queen));
		// After Fall, thirty frames bring her down to a height between 6 and 8.
		queen.gameObject.SendMessage("Fall");
		Host.RunFrames(30);
		Assert.Equal("down", queen.animation.Playing);
		Assert.InRange(queen.transform.position.y, 6, 8);
		// The king she revived must die too before the level clears.
		Hit("BullKingManager", king, 1000);
		Assert.True(Manager.LevelClear());
	}

	[Fact]
	public void TheIceDragonBringsIceSendsEggsAndLeavesGrass()
	{
		var dragon = Boss<IceDragon>(1, 7);
		var style = Find<ChangeSceneStyle>("ChangeSceneStyle");
		// The snow emitter is on at once, while the ice scene needs two frames to switch in.
		Assert.True(GameObject.Find("IceDragonSnow").particleEmitter.enabled);
		Host.RunFrames(2);
		Assert.True(style.iceScene.active);
		PausesAndSkips(dragon, "IceDragonManager");
		dragon.gameObject.SendMessage("Attack");
		Assert.NotNull(GameObject.Find("MonsterShot(Clone)"));
		Host.RunFrames(90);
		// Ninety frames let the shot reach the cannon, leaving it at 97 and showing the ice
		// overlay on the camera.
		Assert.Equal(97, Find<Cannon_Player>("Cannon").GetData().curHp);
		Assert.True(Find<MainCamera>("Main Camera").iceModel.active);
		// A 500 hit sends the dragon toward IceDragonSecStateTrack, and 300 frames later he is
		// attacking again from there.
		Hit("IceDragonManager", dragon, 500);
		Assert.Equal(GameObject.Find("IceDragonSecStateTrack").transform, Field<Transform>(dragon, "destination"));
		Host.RunFrames(300);
		Assert.Equal(BossState.Attack, StateOf(dragon));
		// Another 100 makes him lay four eggs.
		Hit("IceDragonManager", dragon, 100);
		Egg[] eggs = Host.All<Egg>();
		Assert.Equal(4, eggs.Length);
		Host.RunFrames(300);
		// A shell on an egg gives 20 energy.
		var cannon = Find<Cannon_Player>("Cannon");
		cannon.ChangeEnergy(-50);
		var energy = cannon.GetData().curEnergy;
		// A real cannon shell is spawned 4 units above the first egg, so the 20 energy comes from
		// the shell's own hit and not from a direct call.
		Object.Instantiate(Find<Shoot>("CannonTube").bulletPrefab, eggs[0].transform.position + new Vector3(0, 4, 0), Quaternion.identity).GetComponent<Bullet>().Init(10, 30, 0, 0, 0);
		Host.RunFrames(30);
		Assert.Equal(energy + 20, cannon.GetData().curEnergy);
		// Poking every egg hatches them into four monsters.
		foreach (Egg egg in eggs) egg.gameObject.SendMessage("Poke");
		Assert.Equal(4, Host.All<Monsters>().Length);
		Hit("IceDragonManager", dragon, 400);
		Assert.Equal(BossState.Dead, StateOf(dragon));
		Assert.True(Manager.LevelClear());
		// After his death, the global snow object is off at once and the grass scene follows two
		// frames later.
		Assert.False(GobalGameObjects.GetAt((int)GobalObjectName.ICEDRAGON_SNOW).active);
		Host.RunFrames(2);
		Assert.True(style.grassScene.active);
	}

	[Fact]
	public void TheSwordMasterMirrorsThrowsSwordsAndDies()
	{
		var master = Boss<SwordMaster>(1, 16);
		Assert.Equal("appear", master.animation.Playing);
		ThunderItem[] thunder = Host.All<ThunderItem>();
		Assert.Equal(2, thunder.Length);
		Assert.NotNull(GameObject.Find("EnergyWall"));
		Host.RunFrames(1);
		// After one frame the thunder animation runs at speed 5. Ending the first thunder leaves
		// one, as checked after the mirrors.
		Assert.Equal(5f, thunder[0].animation["ThunderAnim"].speed);
		thunder[0].gameObject.SendMessage("End");
		PausesAndSkips(master, "SwordMasterManager");
		// The shake starts only once his damage reaches 200: 199 leaves him still, and one more
		// point sets it off.
		Hit("SwordMasterManager", master, 199);
		Assert.NotEqual("shake", master.animation.Playing);
		Hit("SwordMasterManager", master, 1);
		Assert.Equal("shake", master.animation.Playing);
		master.Mirror();
		Monsters[] mirrors = Host.All<Monsters>();
		Assert.Equal(2, mirrors.Length);
		Assert.All(mirrors, m => Assert.True(m.isMirror));
		Host.RunFrames(40);
		// Ten damage leaves the first mirror at 70 hp.
		mirrors[0].Attacked(10);
		Assert.Equal(70f, Field<float>(mirrors[0], "curHP"));
		// After mirroring, the master stands on the first point of one of the three
		// SwordMasterTrack tracks.
		Assert.Contains(new[] { 1, 2, 3 }, i => GameObject.Find("SwordMasterTrack" + i).GetComponent<Track>().monsterTrack[0].transform.position == master.transform.position);
		Assert.Single(Host.All<ThunderItem>());
		master.CreateMillionsSwords();
		Assert.Equal(5, Host.All<Sword>().Length);
		Host.RunFrames(1);
		master.MillionsSwords();
		Host.RunFrames(90);
		Assert.Equal(75, Find<Cannon_Player>("Cannon").GetData().curHp);
		master.FlashDown();
		Assert.NotNull(GameObject.Find("Flash(Clone)"));
		// Talent points are read before the kill so the 200 reward can be checked.
		int points = PlayerData.Talnet_PointsLeft;
		Hit("SwordMasterManager", master, 1000);
		Assert.Equal(BossState.Dead, StateOf(master));
		Assert.True(Manager.LevelClear());
		Assert.Equal(points + 200, PlayerData.Talnet_PointsLeft);
		Assert.Equal(1, PlayerPrefs.GetInt("Stage2UnLock"));
		// After death, GetSword drops his weapon and DestroyModel removes him on the next frame,
		// leaving no monsters.
		master.GetSword();
		Assert.NotNull(GameObject.Find("SwordMasterWeapon(Clone)"));
		master.DestroyModel();
		Host.RunFrames(1);
		Assert.False(master);
		Assert.Empty(Host.All<Monsters>());
	}

	[Fact]
	public void TheSwordMastersGameOverAndDeathBeforeAnyVolleyClearHim()
	{
		var master = Boss<SwordMaster>(1, 16);
		Host.RunFrames(1);
		master.GetSword();
		var cannon = Find<Cannon_Player>("Cannon");
		// He attacks every 30 frames until the cannon's hp reaches zero. The cap of 30 rounds
		// stops the loop even if the attacks stop landing.
		for (int i = 0; i < 30 && cannon.GetData().curHp > 0; i++)
		{
			master.gameObject.SendMessage("Attack");
			Host.RunFrames(30);
		}
		Assert.True(Manager.ptrGameOverGUI.gameOver.active);
		Manager.ptrGameOverGUI.Retry();
		Host.RunFrames(2);
		// Retry rebuilds the boss, so the old reference is replaced before he is hit.
		master = Host.All<SwordMaster>()[0];
		Hit("SwordMasterManager", master, 1000);
		Assert.True(Manager.LevelClear());
	}

	[Fact]
	public void TheCorsairFiresItsCannonsCallsItsJaysAndSinks()
	{
		var ship = Boss<Corsair>(2, 9);
		PausesAndSkips(ship, "CorsairManager", false);
		var cannon = Find<Cannon_Player>("Cannon");
		// The extra 1000 hp keeps his 537 frames of cannon fire from ending the game, so the shots
		// can be counted.
		cannon.UpgradeHP(1000);
		// He sails to his first wander point and fires ahead, then to the second and fires his
		// four left cannons.
		Host.RunFrames(537);
		Assert.Equal(4, Host.All<Transform>().Count(t => t.name == "Spark(Clone)"));
		Assert.Equal(1070, cannon.GetData().curHp);

		// A game over before his jays are called: the retry brings him back, jays still asleep.
		cannon.ChangeHP(-1070);
		Manager.ptrGameOverGUI.Retry();
		Host.RunFrames(1);
		Assert.False(Find<MonsterManager>("CorsairJayManager").enabled);
		ship = Host.All<Corsair>().Single();
		// An 850 hit calls his jays, shown by CorsairJayManager being enabled, and sixty frames
		// later they are out.
		Hit("CorsairManager", ship, 850);
		Assert.True(Find<MonsterManager>("CorsairJayManager").enabled);
		Host.RunFrames(60);
		Assert.NotEmpty(Host.All<Monsters>());
		Hit("CorsairManager", ship, 200);
		Assert.Equal(BossState.Dead, StateOf(ship));
		Assert.True(Manager.LevelClear());
		// His death sets the Music pref to 1, and sixty frames later the ship is gone.
		Assert.Equal(1, PlayerData.Music);
		Host.RunFrames(60);
		Assert.False(ship);
		// SaveAndNext moves the level on to SubLevel10.
		Manager.SaveAndNext();
		Host.RunFrames(2);
		Assert.Equal("SubLevel10", Manager.GetCurSubLevel().name);
	}
}
