/*
 * Exercises the in-level powers: skills that spend the cannon's energy, items paid for with talent
 * points, the magic stones and the talent tree, each test in a fresh world from World. Tests load
 * a level, or use Battle, which loads level two and runs 80 frames until its first wave walks.
 * Where a save or a bought talent is needed, they set PlayerData or PlayerPrefs fields directly,
 * then call the managers' handlers and advance Host frames to check timed effects. Field reads
 * private state, such as a monster's state, by reflection. Two checks a few frames apart bracket
 * when an effect ends.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PowerTests : World
{
	[Fact]
	public void ASkillChargesEnergyActsAndRecoversAfterTheSharedCooldown()
	{
		// Level two starts with only the first skill shown and usable.
		Load("2. save the village");
		var skills = Find<SkillManager>("SkillManager");
		var cannon = Find<Cannon_Player>("Cannon");
		var shoot = Find<Shoot>("CannonTube");
		Assert.True(skills.skills[0].gameObject.active);
		Assert.False(skills.skills[1].gameObject.active);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, skills.skills[0].controlState);
		// Injection leaves 65 energy and speeds up the cannon tube: originalSpeed becomes 20 and
		// recoverySpeed 15, against the 10 and 6 they return to 100 frames later.
		skills.InjectEnergy();
		Assert.Equal(65, cannon.GetData().curEnergy);
		Assert.Equal(20f, shoot.originalSpeed);
		Assert.Equal(15f, shoot.recoverySpeed);
		Assert.True(skills.effects[0].active);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, skills.skills[0].controlState);
		// During the shared cooldown the skill is disabled while its mask goes from full to empty.
		// After 40 frames it is usable again, even though the speed boost still lasts.
		Host.RunFrames(20);
		Assert.InRange(skills.masks[0].Value, 0.5f, 1f);
		Host.RunFrames(20);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, skills.skills[0].controlState);
		Assert.Equal(0f, skills.masks[0].Value);
		Host.RunFrames(60);
		Assert.Equal(10f, shoot.originalSpeed);
		Assert.Equal(6f, shoot.recoverySpeed);
		// Taking 40 energy leaves too little for the skill, so it is disabled again with its mask
		// full.
		cannon.ChangeEnergy(-40);
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, skills.skills[0].controlState);
		Assert.Equal(1f, skills.masks[0].Value);
	}

	[Fact]
	public void DoubleTimeStopAndShieldLastTheirTalentsTime()
	{
		// Level-1 talents make these skills usable. Shield leaves 60 energy and Double leaves 30,
		// and after a refill of 100, TimeStop leaves 60.
		PlayerData.Talnet_Dobule = 1;
		PlayerData.Talnet_TimeStop = 1;
		PlayerData.Talnet_Shield = 1;
		Monsters[] monsters = Battle();
		var skills = Find<SkillManager>("SkillManager");
		var cannon = Find<Cannon_Player>("Cannon");
		skills.Shield();
		Assert.True(cannon.inShield);
		Assert.Equal(60, cannon.GetData().curEnergy);
		skills.Double();
		Assert.Equal(30, cannon.GetData().curEnergy);
		// Firing while Double is active sets the static attack type to Double.
		Find<Shoot>("CannonTube").Fire();
		Assert.Equal(AttackType.Double, Shoot.attackType);
		cannon.ChangeEnergy(100);
		skills.PlayTimeStopEffect();
		Assert.Equal(60, cannon.GetData().curEnergy);
		GameObject effect = skills.effects[2];
		Assert.True(effect.active);
		// The effect's animation events are sent by hand: after InvokeMethod every monster is in
		// TimeStop, and after End the effect is hidden on the next frame.
		effect.SendMessage("InvokeMethod");
		effect.SendMessage("End");
		Host.RunFrames(1);
		Assert.False(effect.active);
		Assert.All(monsters, m => Assert.Equal(State.TimeStop, Field<State>(m, "state")));
		// Counted from here, the shield still holds at 87 frames and is gone by 90. The freeze
		// still holds at 147 and is gone by 151, and Double's private flag is off 240 frames after
		// that.
		Host.RunFrames(87);
		Assert.True(cannon.inShield);
		Host.RunFrames(3);
		Assert.False(cannon.inShield);
		Host.RunFrames(57);
		Assert.All(monsters, m => Assert.Equal(State.TimeStop, Field<State>(m, "state")));
		Host.RunFrames(4);
		Assert.DoesNotContain(monsters, m => Field<State>(m, "state") == State.TimeStop);
		Host.RunFrames(240);
		Assert.False(Field<bool>(Find<Shoot>("CannonTube"), "startDouble"));
	}

	[Fact]
	public void TheAtomicBombFallsExplodesAndHitsEveryMonster()
	{
		PlayerData.Talnet_AtomicBomb = 1;
		Monsters[] monsters = Battle();
		var skills = Find<SkillManager>("SkillManager");
		// The bomb takes all the energy, and two frames later its clone exists with its start
		// position. After 60 more frames the explosion has replaced the target marker, and after
		// another 40 the bomb is destroyed and every monster is dead.
		skills.AtomicBomb();
		Assert.Equal(0, Find<Cannon_Player>("Cannon").GetData().curEnergy);
		Host.RunFrames(2);
		var bomb = GameObject.Find("AtomicBomb(Clone)");
		Assert.Equal(new Vector3(-24, 66, 43), Field<Vector3>(bomb.GetComponent<AtomicBomb>(), "originalPosition"));
		Host.RunFrames(60);
		Assert.NotNull(GameObject.Find("AtomicExplosion(Clone)"));
		Assert.Null(GameObject.Find("ShillEffect_AtmoicTarget"));
		Host.RunFrames(40);
		Assert.False(bomb);
		Assert.All(monsters, m => Assert.Equal(State.Dead, Field<State>(m, "state")));
	}

	[Fact]
	public void ItemsRefillForTalentPointsOnlyWhenNeededAndAffordable()
	{
		Load("1. burning village");
		var skills = Find<SkillManager>("SkillManager");
		var cannon = Find<Cannon_Player>("Cannon");
		// With full HP the item is refused and no points are spent. After losing 50 HP it refills
		// HP to 100 for 100 points, taking 150 down to the 50 shown.
		PlayerData.Talnet_PointsLeft = 150;
		skills.ItemHP();
		Assert.Equal(150, PlayerData.Talnet_PointsLeft);
		cannon.ChangeHP(-50);
		cannon.ChangeEnergy(-50);
		skills.ItemHP();
		Assert.Equal(100, cannon.GetData().curHp);
		Assert.Equal("50", skills.ptrPointLeft.Text);
		Host.RunFrames(50);
		skills.ItemMP();
		Assert.Equal(50, cannon.GetData().curEnergy);
	}

	[Fact]
	public void AGainedStoneCanBePickedAndChangesTheShell()
	{
		// A save with one stone: the entrance waits for a second.
		PlayerPrefs.SetInt("Level", 1);
		// GainStone(1) raises Prop_Get to 2, which shows the entrance and plays the stone's appear
		// animation.
		PlayerPrefs.SetInt("Prop_Get", 1);
		Load("MainMenu");
		Load("2. save the village");
		var gain = Find<GainStones>("GainStones");
		var property = Find<PropertyManager>("PropertyManager");
		Assert.False(property.entrance.gameObject.active);
		gain.GainStone(1);
		Assert.Equal(2, PlayerData.Prop_Get);
		Assert.Equal("StoneAppear", gain.stones[1].animation.Playing);
		Assert.True(property.entrance.gameObject.active);
		// The description appears 50 frames on. A tap after 115 frames closes both and starts the
		// talent backdrop's animation.
		Host.RunFrames(50);
		Assert.Contains("Goblin's Wisdom", gain.description[0].GetComponent<SpriteText>().Text);
		Host.RunFrames(65);
		Host.Touch(TouchPhase.Ended);
		Host.RunFrames(1);
		Assert.False(gain.stones[1].active || gain.description[0].active);
		Assert.Equal("TalnetUp1", GameObject.Find("TalnetBackUp").animation.Playing);

		// The stone panel pauses time at timeScale 0. Choosing Wind resumes time, sets Prop_Use to
		// 2, gives the cannon its wind material and starts a camera switch.
		property.Toggle();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(property.energys[1].gameObject.active && !property.energys[2].gameObject.active);
		property.Wind();
		Assert.Equal(1f, Time.timeScale);
		Assert.True(property.fires[2].active && !property.fires[0].active);
		Assert.Equal(2, PlayerData.Prop_Use);
		var cannon = Find<Cannon_Player>("Cannon");
		Assert.True(cannon.windStone.active);
		Assert.Same(cannon.windMat, cannon.energy.renderer.material);
		Assert.True(MainCamera.switchingMode);
		Host.RunFrames(60);
		// Once that switch is done, Fire starts another, and the next shot is a fire shell.
		property.Fire();
		Assert.True(MainCamera.switchingMode);
		Host.RunFrames(60);
		Find<Shoot>("CannonTube").Fire();
		Assert.NotNull(GameObject.Find("FireShell(Clone)"));
	}

	[Fact]
	public void TheStonePanelShowsOwnedStonesAndDescribesThem()
	{
		// With two stones owned, the second energy icon shows at scale 0.9 and the third is
		// hidden. Selecting Wind shows its title and enlarges its icon to 1.2.
		PlayerData.Prop_Get = 2;
		Load("1. burning village");
		var stones = GameObject.Find("PauseMenu").GetComponent<PauseMenu>().magicStones.GetComponent<MagicStonesManager>();
		// The panel and its children are made active before Init runs.
		stones.gameObject.SetActiveRecursively(true);
		stones.Init();
		Assert.Equal(0.9f, stones.energys[1].transform.localScale.x);
		Assert.False(stones.energys[2].gameObject.active);
		stones.Wind();
		Assert.Contains("Goblin's Wisdom", stones.title.Text);
		Assert.Equal(1.2f, stones.energys[1].transform.localScale.x);
	}

	[Fact]
	public void ATalentBoughtWithPointsRaisesTheCannonAndIsKept()
	{
		Load("1. burning village");
		var talents = Find<TalnetStateManager>("TalnetStateManager");
		// With 500 points the first talent shows level 1 of 6 in green. talnetUI[0] is open
		// (StateNum 0) while talnetUI[1] is still closed (1), so BaseAttack gets no upgrade
		// button.
		PlayerData.Talnet_PointsLeft = 500;
		talents.Show(0);
		talents.InitTalnet();
		Assert.True(talents.button_NextLevel.active);
		Assert.Equal("Points: 500", talents.pointLeft.Text);
		Assert.Equal(Color.green + "1/6", talents.talnetLevelTexts[0].Text);
		Assert.Equal(0, talents.talnetUI[0].StateNum);
		Assert.Equal(1, talents.talnetUI[1].StateNum);
		talents.BaseAttack();
		Assert.False(talents.button_Upgrade.gameObject.active);
		talents.InjectionEnergy();
		Assert.Equal("Injection", talents.descriptionTitle.Text);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, talents.button_Upgrade.controlState);
		// Upgrading Injection costs 200 (500 to 300) and opens talnetUI[1], after which
		// BaseAttack's upgrade raises attack to 110.
		talents.UpGradeButton();
		Assert.Equal(300, PlayerData.Talnet_PointsLeft);
		Assert.Equal("300", talents.ptrPointLeft.Text);
		Assert.Equal(0, talents.talnetUI[1].StateNum);
		talents.BaseAttack();
		talents.UpGradeButton();
		var cannon = Find<Cannon_Player>("Cannon");
		Assert.Equal(110f, cannon.GetData().attack, 3);
		// The third tier opens with the second level of a second-tier talent.
		Assert.Equal(1, talents.talnetUI[5].StateNum);
		talents.UpGradeButton();
		Assert.Equal(0, talents.talnetUI[5].StateNum);
		Find<SubLevelManager>("SubLevelManager").Save();
		talents.Hide(0);
		Assert.False(talents.button_NextLevel.active);

		// Level, attack and BaseAttack are reset in memory, so only what Save wrote and GetData
		// reads back can restore attack and BaseAttack level 2 after the reload.
		PlayerPrefs.SetInt("Level", 0);
		PlayerData.Cannon_Attack = 100;
		PlayerData.Talnet_BaseAttack = 0;
		PlayerData.GetData();
		Load("1. burning village");
		Assert.Equal(cannon.GetData().attack, Find<Cannon_Player>("Cannon").GetData().attack, 3);
		Assert.Equal(2, ((BaseAttack)Find<TalnetData>("TalnetData").talnetArray[1]).level);
	}

	[Fact]
	public void UpgradeIsRefusedWithoutSelectionPointsOrRoom()
	{
		Load("1. burning village");
		var talents = Find<TalnetStateManager>("TalnetStateManager");
		// With nothing selected, the upgrade does nothing. With only 10 points, Injection's button
		// is disabled and a tap changes neither the points nor the level. The three handler calls
		// give three sound plays.
		talents.Show(1);
		talents.UpGradeButton();
		PlayerData.Talnet_PointsLeft = 10;
		talents.InjectionEnergy();
		Assert.Equal(UIButton.CONTROL_STATE.DISABLED, talents.button_Upgrade.controlState);
		talents.UpGradeButton();
		Assert.Equal(10, PlayerData.Talnet_PointsLeft);
		Assert.Equal(1, ((InjectionEnergy)Find<TalnetData>("TalnetData").talnetArray[0]).level);
		Assert.Equal(3, talents.audio.plays);
	}

	[Fact]
	public void TheTalentBackdropSoundsAndOpensThePanelWhenClosed()
	{
		Load("1. burning village");
		// The backdrop's animation events are sent by hand, and Closed plays its sound once and
		// shows the talent panel. The free-point marker is hidden at 25 and 31 frames and shown at
		// 33.
		Find<SubLevelManager>("SubLevelManager").AnimTalnetBack(0);
		var backdrop = GameObject.Find("TalnetBackDown");
		backdrop.SendMessage("Open");
		backdrop.SendMessage("Closed");
		Assert.Equal(1, backdrop.audio.plays);
		Assert.True(Find<TalnetStateManager>("TalnetStateManager").content.active);
		Host.RunFrames(25);
		var point = GameObject.Find("GetFreePoint").renderer;
		Assert.False(point.enabled);
		Host.RunFrames(6);
		Assert.False(point.enabled);
		Host.RunFrames(2);
		Assert.True(point.enabled);
	}
}
