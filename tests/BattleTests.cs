/*
 * Loads the game's scenes, runs them frame by frame with Host.RunFrames and checks the battle
 * through its public members, private fields read with Field and PlayerPrefs: aiming, firing and
 * shell damage, spawning, monster walking, attacks and deaths, debuffs, and the cannon's and
 * village's health. A test sets its inputs (PlayerPrefs keys, Input fields, the joystick position,
 * Time.timeScale, the Random generator) before or between runs of frames. Several tests write
 * PlayerPrefs and load MainMenu before the level, so the saved values are in place when the battle
 * starts. Time in every test is counted in frames, not seconds.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests : World
{
	// A roll that always comes out lowest: the 10 % critical chance always hits.
	class Lucky : System.Random
	{
		public override int Next(int min, int max) { return min; }
		public override double NextDouble() { return 0; }
	}

	/// <summary>
	/// Quaternion.Angle from identity gives the size of a turn in degrees, whatever its axis. The
	/// asserts built on it check how far a part turned, not which way.
	/// </summary>
	static float Angle(Quaternion q) { return Quaternion.Angle(Quaternion.identity, q); }

	[Fact]
	public void TheStickTurnsCannonAndTubeWithinTheirLimits()
	{
		Load("2. save the village");
		Transform cannon = GameObject.Find("Cannon").transform, tube = GameObject.Find("CannonTube").transform;
		// The stick is held at (0.5, 0.2) through both runs. After 10 frames the cannon is at 25
		// degrees and the tube at 10; after 40 frames in all they are at 45 and 30.
		Find<Joystick>("Joystick").position = new Vector2(0.5f, 0.2f);
		Host.RunFrames(10);
		Assert.Equal(25f, Angle(cannon.rotation), 1);
		Assert.Equal(10f, Angle(tube.localRotation), 1);
		Transform camera = GameObject.Find("Main Camera").transform;
		// The camera is above the cannon and farther from the point one unit ahead of the cannon
		// than from the cannon itself, so it sits behind the cannon.
		Assert.True(camera.position.y > cannon.position.y && Vector3.Distance(camera.position, cannon.position + cannon.forward) > Vector3.Distance(camera.position, cannon.position));
		Host.RunFrames(30);
		Assert.Equal(45f, Angle(cannon.rotation), 1);
		Assert.Equal(30f, Angle(tube.localRotation), 1);
		// With time scaled to zero, a full push for 5 frames must leave the cannon at 45 degrees.
		// The scale stays zero for the rest of this test.
		Time.timeScale = 0;
		Find<Joystick>("Joystick").position = new Vector2(-1, 0);
		Host.RunFrames(5);
		Assert.Equal(45f, Angle(cannon.rotation), 1);
	}

	[Fact]
	public void TiltAndTheEditorMouseAimToo()
	{
		Load("2. save the village");
		var view = Find<MainCamera>("Main Camera");
		view.SetControlMode("Acceleration");
		Assert.Equal(1, PlayerPrefs.GetInt("ControlMode"));
		// A tilt of -0.8 on x for 4 frames drives Horizontal to 1 and turns the cannon 10 degrees.
		Input.acceleration = new Vector3(-0.8f, -0.2f, -0.5f);
		Host.RunFrames(4);
		Assert.Equal(1f, Find<AccelerationScript>("Acceleration").Horizontal, 3);
		Assert.Equal(10f, Angle(GameObject.Find("Cannon").transform.rotation), 1);
		// With isEditor set and the tilt back at zero, a Mouse X of -1 for 2 frames must turn the
		// cannon back to 0 degrees.
		Application.isEditor = true;
		Input.acceleration = Vector3.zero;
		Host.Axis("Mouse X", -1);
		Host.RunFrames(2);
		Assert.Equal(0f, Angle(GameObject.Find("Cannon").transform.rotation), 1);
	}

	[Fact]
	public void CameraModesShakeAndIceHoldFireAndComeBack()
	{
		Load("2. save the village");
		var view = Find<MainCamera>("Main Camera");
		var shoot = Find<Shoot>("CannonTube");
		view.SwitchCameraMode();
		// Firing one frame after the camera switch must spawn no shell, because fire is held while
		// the switch runs.
		Host.RunFrames(1);
		shoot.Fire();
		Assert.Null(GameObject.Find("HeavyShell(Clone)"));
		// 60 frames finish the switch: the mode is first person and the camera sits exactly on
		// firstPersonTrans.
		Host.RunFrames(60);
		Assert.Equal(CameraMode.FirstPerson, view.GetCurMode());
		Assert.Equal(view.firstPersonTrans.position, view.transform.position);
		float x = view.transform.localPosition.x;
		// Shake must move the local x within 2 frames and return it to the exact starting value by
		// frame 32.
		view.StartCoroutine(view.Shake());
		Host.RunFrames(2);
		Assert.NotEqual(x, view.transform.localPosition.x);
		Host.RunFrames(30);
		Assert.Equal(x, view.transform.localPosition.x);
		// Ice shows the ice model at once and hides it within 31 frames. Firing afterwards spawns
		// a shell again.
		view.Ice();
		Assert.True(view.iceModel.active);
		Host.RunFrames(31);
		Assert.False(view.iceModel.active);
		shoot.Fire();
		Assert.NotNull(GameObject.Find("HeavyShell(Clone)"));
	}

	[Fact]
	public void FireSpawnsTheStoneShellBeforeTheMuzzleAndRecoils()
	{
		// A save whose cannon has the critical strike's luck, read at the main menu.
		PlayerPrefs.SetInt("Level", 1);
		PlayerPrefs.SetFloat("Cannon_Lucky", 2);
		Load("MainMenu");
		Load("2. save the village");
		var shoot = Find<Shoot>("CannonTube");
		// The shell is expected exactly 5 units along the tube's forward from the tube's position.
		Vector3 muzzle = shoot.transform.position + shoot.transform.forward * 5;
		shoot.Fire();
		var shell = GameObject.Find("HeavyShell(Clone)").GetComponent<Bullet>();
		Assert.Equal(muzzle, shell.transform.position);
		// Field reads the shell's private damage. 100 with the Normal type is the baseline that
		// the later 400 is measured against.
		Assert.Equal(100f, Field<float>(shell, "damage"));
		Assert.Equal(AttackType.Normal, Shoot.attackType);
		Assert.Equal(1, shoot.GetComponent<AudioSource>().plays);
		// Recoil: 2 frames after firing, the tube is more than 0.1 away from tubeTransform, and 30
		// frames later it is back on it exactly.
		Host.RunFrames(2);
		Assert.True(Vector3.Distance(shoot.transform.position, shoot.tubeTransform.position) > 0.1f);
		Host.RunFrames(30);
		Assert.Equal(shoot.tubeTransform.position, shoot.transform.position);

		// From here StartDouble is on and every roll comes out lowest. The next shot must be
		// Critical, with 400 damage, four times the 100 above.
		shoot.StartDouble();
		UnityEngine.Random.generator = new Lucky();
		shoot.Fire();
		Assert.Equal(AttackType.Critical, Shoot.attackType);
		Assert.Equal(400f, Field<float>(GameObject.Find("HeavyShell(Clone)").GetComponent<Bullet>(), "damage"));
	}

	[Fact]
	public void TheTrajectoryLineAndDropPointFollowTheAim()
	{
		Load("2. save the village");
		Find<Joystick>("Joystick").position = new Vector2(0.5f, 0.2f);
		Host.RunFrames(10);
		// The stick is centred after aiming, so the line and the drop point are read while the aim
		// is still.
		Find<Joystick>("Joystick").position = Vector2.zero;
		Host.RunFrames(1);
		var line = GameObject.Find("CannonTube").GetComponent<LineRenderer>();
		Assert.True(line.enabled);
		// The line has 15 points, and the drop point lies on the ground at y 0, x 26.428, z
		// 56.674.
		Assert.Equal(15, line.points.Count);
		Vector3 drop = GameObject.Find("DropPoint(Clone)").transform.position;
		Assert.Equal(26.428f, drop.x, 3);
		Assert.Equal(0f, drop.y, 2);
		Assert.Equal(56.674f, drop.z, 3);
		// Turning the Trajectory setting off hides the line on the next frame.
		PlayerData.Trajectory = 0;
		Host.RunFrames(1);
		Assert.False(line.enabled);
		// Energy stone 2 shows no drop point. Its WindShell deals 50.
		Find<Shoot>("CannonTube").SwitchEnergyStone(2);
		Host.RunFrames(1);
		Assert.False(GameObject.Find("DropPoint(Clone)"));
		Find<Joystick>("Joystick").position = new Vector2(0, -1);
		Host.RunFrames(10);
		Find<Joystick>("Joystick").position = Vector2.zero;
		Host.RunFrames(1);
		Find<Shoot>("CannonTube").Fire();
		var missile = GameObject.Find("WindShell(Clone)").transform;
		Assert.Equal(50f, Field<float>(missile.GetComponent<Bullet>(), "damage"));
		Vector3 start = missile.position;
		Host.RunFrames(1);
		// After one frame, the missile's step points exactly along the tube's forward.
		Assert.Equal(GameObject.Find("CannonTube").transform.forward, (missile.position - start).normalized);
		Host.RunFrames(10);
		// Within 11 frames the missile is destroyed, and a destroyed Unity object tests false. Its
		// explosion must lie within 0.1 of (14.4, 0.5, 30.8).
		Assert.False(missile);
		Assert.InRange(Vector3.Distance(new Vector3(14.4f, 0.5f, 30.8f), GameObject.Find("Explosion(Clone)").transform.position), 0, 0.1f);
	}

	// A shell dropped onto the first monster, frozen in place.
	static Bullet DropShell(Monsters monster, Transform prefab, float attack)
	{
		// The time stop comes before the shell is made, so the target cannot step out from under
		// the shell while it falls the 4 units.
		Find<MonsterManagerFather>("MonsterManagerFather").TimeStop(true);
		var shell = Object.Instantiate(prefab, monster.transform.position + new Vector3(0, 4, 0), Quaternion.identity).GetComponent<Bullet>();
		// The attack goes in as the first Init argument. The other four are the same for every
		// shell this helper drops.
		shell.Init(attack, 30, 0, 0, 0);
		return shell;
	}

	[Fact]
	public void AShellDamagesTheMonsterItHitsAndThoseAroundIt()
	{
		Monsters[] monsters = Battle();
		Assert.Equal(3, monsters.Length);
		Monsters target = monsters[0], near = monsters[1];
		// The second monster is moved 15 units to the side of the target, close enough to be
		// caught by the blast.
		near.transform.position = target.transform.position + new Vector3(15, 0, 0);
		DropShell(target, Find<Shoot>("CannonTube").bulletPrefab, 60);
		Host.RunFrames(30);
		// 40 left on the target and 69 to 71 on the neighbour fit 100 HP each, losing the full 60
		// and about half of it.
		Assert.Equal(40f, Field<float>(target, "curHP"), 1);
		Assert.InRange(Field<float>(near, "curHP"), 69f, 71f);
		Assert.NotNull(GameObject.Find("Explosion(Clone)"));
	}

	[Fact]
	public void IceShellsFreezeWithSeventyPercentDamageAndFlashShellsHitHalf()
	{
		Monsters[] monsters = Battle();
		Monsters target = monsters[0];
		DropShell(target, Find<Shoot>("CannonTube").iceBulletPrefab, 50);
		Host.RunFrames(30);
		// 65 left is 35 taken, seventy percent of the 50 attack out of 100 HP. The freeze outlasts
		// 30 frames but is over by 90, when the IceBurst appears.
		Assert.Equal(65f, Field<float>(target, "curHP"), 1);
		Assert.True(Field<bool>(target, "isIced"));
		Assert.NotNull(GameObject.Find("IceDebuff(Clone)"));
		Host.RunFrames(60);
		Assert.False(Field<bool>(target, "isIced"));
		Assert.NotNull(GameObject.Find("IceBurst(Clone)"));

		float hp = Field<float>(monsters[1], "curHP");
		DropShell(monsters[1], Find<Shoot>("CannonTube").flashBulletPrefab, 50);
		Host.RunFrames(30);
		// The flash shell's 50 attack takes exactly 25, half, counted from the HP read before the
		// drop.
		Assert.Equal(hp - 25, Field<float>(monsters[1], "curHP"), 1);
	}

	[Fact]
	public void HittingAnEnemyShotDestroysItForEnergy()
	{
		Battle();
		var cannon = Find<Cannon_Player>("Cannon");
		// The cut makes room under the energy cap, so the gain for destroying the shot can show in
		// curEnergy.
		cannon.ChangeEnergy(-50);
		var prefab = Find<Shoot>("CannonTube").bulletPrefab;
		// The goblin's shot is placed at height 1 and the cannon's shell 3 units above it at the
		// same x and z, so the shell comes down onto the shot.
		var shot = Object.Instantiate(GameObject.Find("Goblin(Clone)").GetComponent<Monsters>().bulletPrefab, new Vector3(0, 1, 40), Quaternion.identity);
		var shell = Object.Instantiate(prefab, new Vector3(0, 4, 40), Quaternion.identity).GetComponent<Bullet>();
		shell.Init(100, 30, 0, 0, 0);
		Host.RunFrames(20);
		Assert.False(shot);
		Assert.Equal(70, cannon.GetData().curEnergy);
	}

	[Fact]
	public void AClockedManagerSpawnsItsWaveAndTheRoundEndsWhenItDies()
	{
		PlayerPrefs.SetInt("Level", 1);
		Load("2. save the village");
		// With Level at 1, one monster is up after a frame, with the progress bar at two thirds,
		// and three are up after 80 frames.
		Host.RunFrames(1);
		Assert.Single(Host.All<Monsters>());
		Assert.Equal(2f / 3, Find<MonsterProgress>("MonsterProgress").fill.Value, 3);
		Host.RunFrames(79);
		Monsters[] monsters = Host.All<Monsters>();
		var father = Find<MonsterManagerFather>("MonsterManagerFather");
		Assert.Equal(3, monsters.Length);
		Assert.Equal(1, father.GetLength());
		// 500 damage at each monster's own position kills all three, and the father's length drops
		// from 1 to 0.
		foreach (Monsters m in monsters) father.CalcDamage(m.transform.position, 500, 1, Buff.None, m.transform);
		Assert.Equal(0, father.GetLength());
		Assert.True(Find<SubLevelManager>("SubLevelManager").LevelClear());
		// Clearing saves SubLevel 1. 43 talent points fit 40 for the stage plus one per kill, and
		// the score of 30 is three kills at 10 each.
		Assert.Equal(1, PlayerPrefs.GetInt("SubLevel"));
		Assert.Equal(43, PlayerData.Talnet_PointsLeft);
		Assert.Equal("3", Find<TalentPointsLeft>("FreshPoint").ptrPointLeft.Text);
		Assert.Equal(30, Find<Score>("Score").GetScore());
		Host.RunFrames(200);
		Assert.Empty(Host.All<Monsters>());
	}

	[Fact]
	public void ASurvivalManagerKeepsSpawning()
	{
		Load("1. burning village_Survival");
		// In the survival stage, monsters are up within 45 frames. Killing them all does not clear
		// the stage, and new ones come within 200 frames.
		Host.RunFrames(45);
		Monsters[] first = Host.All<Monsters>();
		Assert.NotEmpty(first);
		foreach (Monsters m in first) Find<MonsterManagerFather>("MonsterManagerFather").CalcDamage(m.transform.position, 500, 1, Buff.None, m.transform);
		Host.RunFrames(200);
		Assert.Contains(Host.All<Monsters>(), m => !first.Contains(m));
		Assert.False(Find<SubLevelManager>("SubLevelManager").LevelClear());
		// After 400 more frames the count holds at the manager's maxNum of 5.
		Host.RunFrames(400);
		Assert.Equal(5, Find<MonsterManager>("MonsterManager0").maxNum);
		Assert.Equal(5, Host.All<Monsters>().Length);
		// Asked for more than its six tracks at once, the group hands out each, then starts again.
		var tracks = Find<TrackManager>("TrackManager");
		// The calls run on a task with a five-second wait, so a seventh call that blocked fails
		// the test instead of hanging it.
		var asked = System.Threading.Tasks.Task.Run(() => Enumerable.Range(0, 7).Select(i => tracks.GetTrack(0)).ToArray());
		Assert.True(asked.Wait(5000));
		Assert.Equal(6, asked.Result.Take(6).Distinct().Count());
	}

	[Fact]
	public void MonstersWalkToFreePointsAttackOnTheirClockAndDie()
	{
		Monsters[] monsters = Battle();
		Monsters monster = monsters[0];
		Vector3 born = monster.transform.position;
		// Ten frames in, the monster has walked toward smaller z, plays walk and stays on the
		// ground at y 0.
		Host.RunFrames(10);
		Assert.True(monster.transform.position.z < born.z);
		Assert.Equal("walk", monster.animation.Playing);
		Assert.Equal(0f, monster.transform.position.y, 2);
		// By frame 180 the first two monsters have taken destination points 2 and 3 of the
		// DestManager.
		Host.RunFrames(170);
		var dest = Find<DestManager>("DestManager");
		Assert.Same(dest.destPoints[2], Field<Transform>(monster, "destination"));
		Assert.Same(dest.destPoints[3], Field<Transform>(monsters[1], "destination"));
		// By frame 380 the first monster is attacking with atk playing. Sending Attack by hand
		// spawns its shot at once.
		Host.RunFrames(200);
		Assert.Equal(State.Attack, Field<State>(monster, "state"));
		Assert.Equal("atk", monster.animation.Playing);
		monster.gameObject.SendMessage("Attack");
		Assert.NotNull(GameObject.Find("MonsterShot(Clone)"));
		// A deep wound neither sends off a monster that never runs nor frees its point.
		Assert.False(monster.Attacked(85));
		Assert.Same(monster.transform, dest.record[2]);

		var cannon = Find<Cannon_Player>("Cannon");
		// The cut leaves room for the kill's 10 energy. The critical type makes the hit number
		// read 100!. The kill also gives 10 score and 1 talent point, and frees point 2.
		cannon.ChangeEnergy(-50);
		Shoot.attackType = AttackType.Critical;
		Assert.True(monster.Attacked(100));
		Assert.Equal("100!", GameObject.Find("HPNumber(Clone)").GetComponent<TextMesh>().text);
		Assert.Equal(State.Dead, Field<State>(monster, "state"));
		Assert.Equal(60, cannon.GetData().curEnergy);
		Assert.Equal(10, Find<Score>("Score").GetScore());
		Assert.Equal(1, PlayerData.Talnet_PointsLeft);
		Assert.Null(dest.record[2]);
		Assert.NotNull(GameObject.Find("Blood(Clone)"));
		// 5 frames after death, the body is farther from the cannon and its CharacterController is
		// gone.
		float distance = Vector3.Distance(cannon.transform.position, monster.transform.position);
		Host.RunFrames(5);
		Assert.True(Vector3.Distance(cannon.transform.position, monster.transform.position) > distance);
		Assert.Null(monster.GetComponent<CharacterController>());
		// The blood fades from its fourth second.
		var blood = GameObject.Find("Blood(Clone)").renderer.material;
		// Alpha is still 1 at 115 frames after the kill and below 1 by 125. By 155 the body, the
		// blood and the hit number are all destroyed.
		Host.RunFrames(110);
		Assert.Equal(1f, blood.color.a);
		Host.RunFrames(10);
		Assert.True(blood.color.a < 1);
		Host.RunFrames(30);
		Assert.False(monster);
		Assert.Null(GameObject.Find("Blood(Clone)"));
		Assert.False(GameObject.Find("HPNumber(Clone)"));
	}

	[Fact]
	public void FireDebuffBurnsFiveTimesAndARepeatRefreshes()
	{
		Monsters monster = Battle()[0];
		var debuff = monster.GetComponent<DeBuff>();
		var manager = Find<MonsterManager>("MonsterManager0");
		// The fire debuff tints the first skinned mesh red (r 1, g 0.2). 62 frames later, 40 HP
		// has burnt away.
		debuff.Buffed(Buff.Fired, manager.gameObject);
		Assert.Equal(1f, monster.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>()[0].material.color.r);
		Assert.Equal(0.2f, monster.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>()[0].material.color.g);
		Host.RunFrames(62);
		Assert.Equal(60f, Field<float>(monster, "curHP"), 1);
		// Fire applied again keeps the burn going until the monster is dead within 160 frames.
		debuff.Buffed(Buff.Fired, manager.gameObject);
		Host.RunFrames(160);
		Assert.Equal(State.Dead, Field<State>(monster, "state"));
	}

	[Fact]
	public void EnemyShotsHurtTheCannonByItsArmorUnlessShielded()
	{
		PlayerPrefs.SetInt("Level", 1);
		// With armor 0.8 saved, a shot with attack 10 leaves the cannon at 92, which is 100 less
		// 10 times 0.8.
		PlayerPrefs.SetFloat("Cannon_Armor", 0.8f);
		Load("MainMenu");
		Load("2. save the village");
		var cannon = Find<Cannon_Player>("Cannon");
		Transform target = GameObject.Find("AttackPoint_Cannon").transform;
		Transform prefab = Find<MonsterManager>("MonsterManager0").monsterPrefab[0].GetComponent<Monsters>().bulletPrefab;
		var shot = Object.Instantiate(prefab, new Vector3(0, 8, 30), Quaternion.identity).GetComponent<MonsterBullet>();
		shot.Init(shot.transform.position, target.position, 10);
		Host.RunFrames(60);
		Assert.Equal(92, cannon.GetData().curHp);
		// The shot's mesh is hidden on impact, and the object itself is destroyed within 30 more
		// frames.
		Assert.False(shot.gameObject.GetComponentsInChildren<MeshRenderer>()[0].enabled);
		Host.RunFrames(30);
		Assert.False(shot);

		// The ice dragon's ice shot, on a shield.
		cannon.inShield = true;
		// With the shield up, the ice dragon's shot costs no HP and leaves no ice model on the
		// camera.
		prefab = Find<MonsterManager>("IceDragonManager").monsterPrefab[0].GetComponent<IceDragon>().bulletPrefab;
		shot = Object.Instantiate(prefab, new Vector3(0, 8, 30), Quaternion.identity).GetComponent<MonsterBullet>();
		shot.Init(shot.transform.position, target.position, 10);
		Host.RunFrames(60);
		Assert.Equal(92, cannon.GetData().curHp);
		Assert.False(Find<MainCamera>("Main Camera").iceModel.active);
	}

	[Fact]
	public void TheOceansMonstersShootPiranhasThatLeapFromTheWaterAtTheCannon()
	{
		PlayerPrefs.SetInt("Level", 2);
		Monsters monster = Battle("3. ocean")[0];
		var father = Find<MonsterManagerFather>("MonsterManagerFather");
		father.TimeStop(true);
		monster.gameObject.SendMessage("Attack");
		// After the time stop, the test expects exactly one piranha: the one this Attack sent.
		Piranha piranha = Host.All<Piranha>().Single();
		var body = piranha.gameObject.GetComponentsInChildren<SkinnedMeshRenderer>()[0];
		// For 29 frames the piranha is hidden, 3.5 to 4.5 below the surface. By frame 31 it is
		// shown and a Splash has been made.
		Host.RunFrames(29);
		Assert.False(body.enabled);
		Assert.InRange(piranha.transform.position.y, -4.5f, -3.5f);
		Host.RunFrames(2);
		Assert.True(body.enabled);
		Assert.NotNull(GameObject.Find("Splash(Clone)"));
		Host.RunFrames(420);
		Assert.Equal(85, Find<Cannon_Player>("Cannon").GetData().curHp);
		// A stage of the third level won gives 60 talent points, besides one a kill.
		foreach (Monsters m in Host.All<Monsters>()) father.CalcDamage(m.transform.position, 500, 1, Buff.None, m.transform);
		Assert.True(Find<SubLevelManager>("SubLevelManager").LevelClear());
		Assert.Equal(63, PlayerData.Talnet_PointsLeft);
	}

	[Fact]
	public void TheCannonsHpAndEnergyBarsClampAndEndTheGame()
	{
		Load("1. burning village");
		var cannon = Find<Cannon_Player>("Cannon");
		cannon.ChangeEnergy(-40);
		// With energy at 60 of 100, the fill is 0.6, the text reads 60/100 and the energy
		// particles' max size is 1.8.
		Assert.Equal(0.6f, cannon.MPFill.Value, 3);
		Assert.Equal("60/100", cannon.MPFill.Text);
		Assert.Equal(1.8f, cannon.energy.particleEmitter.maxSize, 3);
		// Raising a maximum keeps the filled share: 60/100 becomes 90/150, and later HP 70/100
		// becomes 105/150. Energy above the maximum clamps to 150.
		cannon.UpgradeMP(50);
		Assert.Equal("90/150", cannon.MPFill.Text);
		cannon.ChangeEnergy(500);
		Assert.Equal("150/150", cannon.MPFill.Text);
		cannon.ChangeHP(-30);
		Assert.Equal("70/100", cannon.HPFill.Text);
		// The hit effect shows on the frame after the damage and is hidden again within 20 frames.
		Host.RunFrames(1);
		Assert.True(cannon.attackedEffect.active);
		Host.RunFrames(20);
		Assert.False(cannon.attackedEffect.active);
		cannon.UpgradeAttack(20);
		cannon.UpgradeHP(50);
		cannon.UpgradeRange(10);
		cannon.UpgradeArmor(20);
		cannon.UpgradeReduceEnergy(10);
		Cannon data = cannon.GetData();
		float[] expected = { 120f, 150f, 105f, 40f, 0.8f, 0.9f }, actual = { data.attack, data.maxHp, data.curHp, data.attackRange, data.armor, data.reduceEnergy };
		for (int i = 0; i < expected.Length; i++) Assert.Equal(expected[i], actual[i], 3);
		// HP clamps at 0 instead of going negative, and reaching 0 shows the game-over screen.
		cannon.ChangeHP(-1000);
		Assert.Equal(0, cannon.GetData().curHp);
		Assert.True(Find<SubLevelManager>("SubLevelManager").ptrGameOverGUI.gameOver.active);
	}

	[Fact]
	public void VillageRaidersLowerTheVillageAndEndTheGameAtZero()
	{
		// Single throws unless exactly one monster in the battle raids the village.
		Monsters raider = Battle().Single(m => m.attackVillage);
		var village = Find<VillageHP>("VillageHP");
		raider.gameObject.SendMessage("Attack");
		// One raid takes a quarter: fill 0.75 and the marker at local x 55. Three more raids bring
		// it to zero and end the game.
		Assert.Equal(0.75f, village.fill.Value);
		Assert.Equal(55f, village.point.transform.localPosition.x);
		for (int i = 0; i < 3; i++) raider.gameObject.SendMessage("Attack");
		Assert.True(Find<SubLevelManager>("SubLevelManager").ptrGameOverGUI.gameOver.active);
		// Once hit, a raider turns on the cannon.
		raider.Attacked(10);
		Assert.Same(Field<Transform>(raider, "cannon"), Field<Transform>(raider, "attackTarget"));
	}
}
