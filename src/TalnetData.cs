/*
 * A MonoBehaviour that on Start loads each talent's level from PlayerData, has each talent load
 * its costs, gathers all twelve in talnetArray, and then hands off to talnetManager.InitTalnet.
 * SaveData writes the levels back to PlayerData, so level changes made on these talent objects
 * between the two calls are what gets stored.
 */
using UnityEngine;

[System.Serializable]
public class TalnetData : MonoBehaviour
{
	public int InjectionRequire = 10;

	private InjectionEnergy injectionEnergy = new InjectionEnergy();
	private BaseAttack baseAttack = new BaseAttack();
	private MaxHP maxHP = new MaxHP();
	private Double doubled = new Double();
	private CriticalStrike criticalStrike = new CriticalStrike();
	private AttackRange attackRange = new AttackRange();
	private MaxEnergy maxEnergy = new MaxEnergy();
	private Armor armor = new Armor();
	private TimeStop timeStop = new TimeStop();
	private Shield shield = new Shield();
	private ReduceEngConsume reduceEngConsume = new ReduceEngConsume();
	private Atomic atomicBomb = new Atomic();
	
	public TalnetStateManager talnetManager;
	public UnityScript.Lang.Array talnetArray;
	
	public GameObject[] ChineseDesc;
	public GameObject ChineseDescs;
	
	public virtual void InitData()
	{
		injectionEnergy.level = PlayerData.Talnet_InjectionEnergy;
		baseAttack.level = PlayerData.Talnet_BaseAttack;
		maxHP.level = PlayerData.Talnet_MaxHP;
		// The doubled talent maps to PlayerData.Talnet_Dobule, here and in SaveData.
		doubled.level = PlayerData.Talnet_Dobule;
		criticalStrike.level = PlayerData.Talnet_CriticalStrike;
		attackRange.level = PlayerData.Talnet_AttackRange;
		maxEnergy.level = PlayerData.Talnet_MaxEnergy;
		armor.level = PlayerData.Talnet_Armor;
		timeStop.level = PlayerData.Talnet_TimeStop;
		shield.level = PlayerData.Talnet_Shield;
		reduceEngConsume.level = PlayerData.Talnet_ReduceEngConsume;
		atomicBomb.level = PlayerData.Talnet_AtomicBomb;

		injectionEnergy.Init();
		baseAttack.Init();
		maxHP.Init();
		doubled.Init();
		criticalStrike.Init();
		attackRange.Init();
		maxEnergy.Init();
		armor.Init();
		timeStop.Init();
		shield.Init();
		reduceEngConsume.Init();
		atomicBomb.Init();
		
		// The Add order fixes each talent's index in this array; it is rebuilt on every InitData
		// call, and for class talents such as Armor it holds the very objects the fields point to,
		// so SaveData sees changes made through it.
		talnetArray = new UnityScript.Lang.Array();
		talnetArray.Add(injectionEnergy);
		talnetArray.Add(baseAttack);
		talnetArray.Add(maxHP);
		talnetArray.Add(doubled);
		talnetArray.Add(criticalStrike);
		talnetArray.Add(attackRange);
		talnetArray.Add(maxEnergy);
		talnetArray.Add(armor);
		talnetArray.Add(timeStop);
		talnetArray.Add(shield);
		talnetArray.Add(reduceEngConsume);
		talnetArray.Add(atomicBomb);
	}
	
	public virtual void SaveData()
	{
		// Mirrors InitData field by field; only levels are stored, since costs and values are
		// reloaded by Init.
		PlayerData.Talnet_InjectionEnergy = injectionEnergy.level;
		PlayerData.Talnet_BaseAttack = baseAttack.level;
		PlayerData.Talnet_MaxHP = maxHP.level;
		PlayerData.Talnet_Dobule = doubled.level;
		PlayerData.Talnet_CriticalStrike = criticalStrike.level;
		PlayerData.Talnet_AttackRange = attackRange.level;
		PlayerData.Talnet_MaxEnergy = maxEnergy.level;
		PlayerData.Talnet_Armor = armor.level;
		PlayerData.Talnet_TimeStop = timeStop.level;
		PlayerData.Talnet_Shield = shield.level;
		PlayerData.Talnet_ReduceEngConsume = reduceEngConsume.level;
		PlayerData.Talnet_AtomicBomb = atomicBomb.level;
	}
	
	public virtual void Start()
	{
		// InitData must come first so levels, costs and talnetArray are in place when InitTalnet
		// runs.
		InitData();
		talnetManager.InitTalnet();
	}
}
