/*
 * Holds the player cannon's stats in a Cannon record, which is loaded from and saved to
 * PlayerData. Current HP and energy are mirrored onto progress bars and an energy particle effect.
 * Damage and energy changes go through ChangeHP and ChangeEnergy, which clamp the values and
 * refresh the display; HP reaching zero calls GameOver on the sub-level manager fetched in Start.
 * Upgrade methods recompute single stats from a level value, and ChangeProperty swaps the visible
 * elemental stone and the energy material.
 */
using System;
using UnityEngine;

[Serializable]
public class Cannon_Player : MonoBehaviour
{
	/// <summary>
	/// GetData returns this same instance, so callers read and can change the live stats.
	/// </summary>
	private Cannon cannon = new Cannon();
	
	public UIProgressBar HPFill;
	
	public UIProgressBar HPBack;
	
	public UIProgressBar MPFill;
	
	public UIProgressBar MPBack;
	
	public GameObject energy;
	
	public GameObject getEnergy;
	
	public SkillManager skillManager;
	
	public PropertyManager propManager;
	
	private SubLevelManager ptrSubLevelManager;
	
	private bool hasInitData;
	
	public bool inShield;
	
	private float maxSize = 3f;
	
	public GameObject fireStone;
	
	public GameObject windStone;
	
	public GameObject iceStone;
	
	public GameObject flashStone;
	
	public Material heavyMat;
	
	public Material fireMat;
	
	public Material windMat;
	
	public Material iceMat;
	
	public Material flashMat;
	
	public GameObject attackedEffect;
	
	private bool attacked;
	
	private float attackedCounter;
	
	private float attackedTime = 0.5f;
	
	public virtual void Start ()
	{
		HPBack.Value = 1;
		MPBack.Value = 1;
		attacked = false;
		attackedEffect.active = false;
		InitData ();
		ptrSubLevelManager = (SubLevelManager)GobalGameObjects.GetAt ((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent (typeof(SubLevelManager));
	}
	
	/// <summary>
	/// Does nothing until InitData has loaded the maximums.
	/// </summary>
	public virtual void InitHpMp ()
	{
		if (!hasInitData) {
			return;
		}
		cannon.curHp = (int)cannon.maxHp;
		cannon.curEnergy = (int)cannon.energyMax;
		UpdateHP ();
		UpdateMP ();
	}
	
	public virtual void InitData ()
	{
		cannon.attack = PlayerData.Cannon_Attack;
		cannon.maxHp = PlayerData.Cannon_HPMax;
		cannon.energyMax = PlayerData.Cannon_EngMax;
		cannon.lucky = PlayerData.Cannon_Lucky;
		cannon.attackRange = PlayerData.Cannon_Range;
		cannon.armor = PlayerData.Cannon_Armor;
		cannon.reduceEnergy = PlayerData.Cannon_Reduce;
		cannon.curHp = (int)cannon.maxHp;
		cannon.curEnergy = (int)cannon.energyMax;
		UpdateHP ();
		UpdateMP ();
		skillManager.UpdateEnergy (cannon.curEnergy);
		// The prop manager receives the saved picked and in-use props plus the starting energy.
		propManager.Init (PlayerData.Prop_Get, PlayerData.Prop_Use, cannon.curEnergy);
		hasInitData = true;
	}
	
	public virtual void SaveData ()
	{
		// Attack is truncated when saved, so 112.5 is stored as 112.
		PlayerData.Cannon_Attack = (int)cannon.attack;
		PlayerData.Cannon_HPMax = cannon.maxHp;
		PlayerData.Cannon_EngMax = cannon.energyMax;
		PlayerData.Cannon_Lucky = cannon.lucky;
		PlayerData.Cannon_Range = cannon.attackRange;
		PlayerData.Cannon_Armor = cannon.armor;
		PlayerData.Cannon_Reduce = cannon.reduceEnergy;
	}
	
	public virtual void SetCurUseProp (int index)
	{
		PlayerData.Prop_Use = index;
		ChangeProperty (index);
	}
	
	public virtual void PropGet (int prop)
	{
		PlayerData.Prop_Get = prop;
	}
	
	private void UpdateHP ()
	{
		// curHp is an int but maxHp is a float, so the division is fractional: 45 out of 90 gives
		// 0.5 and the text "45/90".
		HPFill.Value = cannon.curHp / cannon.maxHp;
		HPFill.Text = string.Empty + cannon.curHp + "/" + cannon.maxHp;
	}
	
	private void UpdateMP ()
	{
		MPFill.Value = cannon.curEnergy / cannon.energyMax;
		MPFill.Text = string.Empty + cannon.curEnergy + "/" + cannon.energyMax;
		// Particle size scales with the energy fraction up to maxSize, so half energy gives 1.5.
		float size = MPFill.Value * maxSize;
		energy.particleEmitter.minSize = size;
		energy.particleEmitter.maxSize = size;
		skillManager.UpdateEnergy (cannon.curEnergy);
	}
	
	/// <summary>
	/// Positive values heal and negative values damage. The sum is truncated toward zero, so 50
	/// plus -2.7 gives 47. Every call that leaves HP at zero calls GameOver again.
	/// </summary>
	public virtual void ChangeHP (float hp)
	{
		cannon.curHp = (int)(cannon.curHp + hp);
		if (cannon.curHp <= 0) {
			cannon.curHp = 0;
			attackedEffect.active = false;
			attacked = false;
			ptrSubLevelManager.GameOver ();
		} else if (cannon.curHp > cannon.maxHp) {
			cannon.curHp = (int)cannon.maxHp;
		}
		UpdateHP ();
		// The hit effect starts only for damage that leaves the cannon alive.
		if (hp < 0 && cannon.curHp > 0)
			attacked = true;
	}
	
	public virtual void ChangeEnergy (float value)
	{
		cannon.curEnergy = (int)(cannon.curEnergy + value);
		if (cannon.curEnergy < 0) {
			cannon.curEnergy = 0;
		} else if (cannon.curEnergy > cannon.energyMax) {
			cannon.curEnergy = (int)cannon.energyMax;
		}
		UpdateMP ();
	}
	
	public virtual Cannon GetData ()
	{
		return cannon;
	}
	
	/// <summary>
	/// Index 0 shows no stone and uses the heavy material, and 1 to 4 each show one stone. Any
	/// other index shows no stone and assigns a null material.
	/// </summary>
	private void ChangeProperty (int index)
	{
		fireStone.active = false;
		windStone.active = false;
		iceStone.active = false;
		flashStone.active = false;
		Material material = null;
		if (index == 0) {
			material = heavyMat;
		} else if (index == 1) {
			fireStone.active = true;
			material = fireMat;
		} else if (index == 2) {
			windStone.active = true;
			material = windMat;
		} else if (index == 3) {
			iceStone.active = true;
			material = iceMat;
		} else if (index == 4) {
			flashStone.active = true;
			material = flashMat;
		}
		energy.renderer.material = material;
	}
	
	public virtual void UpgradeAttack (float value)
	{
		// The value sets attack from a base of 100 instead of adding to it, so 20 gives 120.
		cannon.attack = 100 * (1 + value / 100);
	}
	
	public virtual void UpgradeHP (float value)
	{
		// Keeps the same HP fraction: at 45 out of 90 with value 50, the maximum becomes 150 and
		// current HP becomes 75.
		float ratio = cannon.curHp / cannon.maxHp;
		cannon.maxHp = 100 * (1 + value / 100);
		cannon.curHp = (int)(ratio * cannon.maxHp);
		UpdateHP ();
	}
	
	public virtual void UpgradeMP (float value)
	{
		float ratio = cannon.curEnergy / cannon.energyMax;
		cannon.energyMax = 100 * (1 + value / 100);
		cannon.curEnergy = (int)(ratio * cannon.energyMax);
		UpdateMP ();
	}
	
	public virtual void UpgradeRange (float value)
	{
		// The value is added to a base range of 30.
		cannon.attackRange = 30 + value;
	}
	
	public virtual void UpgradeArmor (float value)
	{
		// The value becomes a fraction, so 20 gives 0.8; UpgradeReduceEnergy works the same way.
		cannon.armor = (100 - value) / 100;
	}
	
	public virtual void UpgradeCritical (float value)
	{
		cannon.lucky = value;
	}
	
	public virtual void UpgradeReduceEnergy (float value)
	{
		cannon.reduceEnergy = (100 - value) / 100;
	}
	
	/// <summary>
	/// While attacked is set, the effect shows and the counter runs; after attackedTime it hides.
	/// Hits during that time do not restart the counter.
	/// </summary>
	public virtual void Update ()
	{
		if (attacked) {
			attackedEffect.active = true;
			attackedCounter = attackedCounter + Time.deltaTime;
			if (attackedCounter > attackedTime) {
				attacked = false;
				attackedEffect.active = false;
				attackedCounter = 0;
			}
		}
	}
	
	/// <summary>
	/// Only starts the hit effect; HP is left unchanged.
	/// </summary>
	public virtual void SetAttacked ()
	{
		attacked = true;
	}
}
