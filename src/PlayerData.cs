/*
 * Static game state shared across scenes, stored in PlayerPrefs under keys named after the fields.
 * There are cannon stats, talent levels and points, options, survival unlocks and best scores. The
 * Get methods load values, and the Set methods and SurvivalUnLock write them. No method persists
 * Level, SubLevel, the Prop counters or the BullKing point.
 */
using System;
using UnityEngine;



[Serializable]
public class PlayerData
	: MonoBehaviour
{
	public static bool[] SurvivelReward = new bool[10];
	public static int ItemPrice = 100;
	public static int SubLevel;
	/// <summary>
	/// This initial 2 holds only until GetData runs, which loads 0 when no Level key is saved.
	/// </summary>
	public static int Level = 2;
	public static int Cannon_Attack = 100;
	public static float Cannon_HPMax = 100;
	public static float Cannon_EngMax = 100;
	public static float Cannon_Lucky = 1;
	public static float Cannon_Range = 30;
	public static float Cannon_Armor = 1;
	public static float Cannon_Reduce = 1;
	public static int Talnet_InjectionEnergy = 1;
	public static int Talnet_BaseAttack;
	public static int Talnet_MaxHP;
	public static int Talnet_Dobule;
	public static int Talnet_CriticalStrike;
	public static int Talnet_AttackRange;
	public static int Talnet_MaxEnergy;
	public static int Talnet_Armor;
	public static int Talnet_TimeStop;
	public static int Talnet_Shield;
	public static int Talnet_ReduceEngConsume;
	public static int Talnet_AtomicBomb;
	/// <summary>
	/// PointsLeft and PointsUsed fall back to these starting values when no saved keys exist.
	/// </summary>
	public static int Talnet_PointsLeft = 100;
	public static int Talnet_PointsUsed = 1;
	public static int Prop_Get;
	public static int Prop_Use;
	public static float BullKingDeadPointX;
	public static float BullKingDeadPointY;
	public static float BullKingDeadPointZ;

	public static int Music = 1;
	public static int Audio = 1;
	public static int Trajectory = 1;
	public static float Sensitive = 5;

	/// <summary>
	/// Fixed cost tables with six entries each, except AtomicRequire, which has one.
	/// </summary>
	public static int[] InjectionEnergyRequire = {
		120,200,400,800,1000,1200
	};
	public static int[] ShieldRequire = {
		100,150,300,600,800,1000
	};
	public static int[] BaseAttackRequire = {
		100,150,300,500,700,1000      
	};
	public static int[] MaxHPRequire = {
		80,150,300,400,600,900        
	};
	public static int[] TimeStopRequire = {
		120,150,300,500,700,900       
	};
	public static int[] AttackRangeRequire = {
		100,150,300,500,800,1000      
	};
	public static int[] DoubleRequire = {
		130,200,400,600,800,1100      
	};
	public static int[] MaxEnergyRequire = {
		130,160,300,500,700,900              
	};
	public static int[] ArmorRequire = {
		100,200,400,500,700,1200              
	};
	public static int[] CriticalStrikeRequire = {
		120,250,450,600,800,1300	   
	};	
	public static int[] AtomicRequire = {
		600	   
	};
	public static int[] ReduceEngConsumeRequire = {
		200,300,450,600,800,1200	   
	};
	public static int Stage1UnLock;
	public static int Stage2UnLock;
	public static int Stage3UnLock;
	public static int SurvivalStageClicked;
	/// <summary>
	/// Changes only the in-memory values. Talnet_Shield is raised to 1 if it is zero or negative,
	/// and an existing higher value is kept.
	/// </summary>
	public static void ResetData()
	{
		Level = 0;
		SubLevel = 0;
		if (Talnet_Shield <= 0)
			Talnet_Shield = 1;
		Prop_Get = 0;
		Prop_Use = 0;
	}
	/// <summary>
	/// The current static values are the fallbacks, so anything set before this call survives for
	/// keys that were never saved.
	/// </summary>
	public static void GetData()
	{
		// These reads have no fallback, so a missing key loads 0 and overwrites the field's
		// starting value.
		Level = PlayerPrefs.GetInt("Level");
		SubLevel = PlayerPrefs.GetInt("SubLevel");
		Cannon_Attack = PlayerPrefs.GetInt("Cannon_Attack", Cannon_Attack);
		Cannon_HPMax = PlayerPrefs.GetFloat("Cannon_HPMax", Cannon_HPMax);
		Cannon_EngMax = PlayerPrefs.GetFloat("Cannon_EngMax", Cannon_EngMax);
		Cannon_Armor = PlayerPrefs.GetFloat("Cannon_Armor", Cannon_Armor);
		Cannon_Lucky = PlayerPrefs.GetFloat("Cannon_Lucky", Cannon_Lucky);
		Cannon_Range = PlayerPrefs.GetFloat("Cannon_Range", Cannon_Range);
		Cannon_Reduce = PlayerPrefs.GetFloat("Cannon_Reduce", Cannon_Reduce);
		Talnet_InjectionEnergy = PlayerPrefs.GetInt("Talnet_InjectionEnergy", Talnet_InjectionEnergy);
		Talnet_BaseAttack = PlayerPrefs.GetInt("Talnet_BaseAttack", Talnet_BaseAttack);
		Talnet_MaxHP = PlayerPrefs.GetInt("Talnet_MaxHP", Talnet_MaxHP);
		Talnet_Dobule = PlayerPrefs.GetInt("Talnet_Dobule", Talnet_Dobule);
		Talnet_CriticalStrike = PlayerPrefs.GetInt("Talnet_CriticalStrike", Talnet_CriticalStrike);
		Talnet_AttackRange = PlayerPrefs.GetInt("Talnet_AttackRange", Talnet_AttackRange);
		Talnet_MaxEnergy = PlayerPrefs.GetInt("Talnet_MaxEnergy", Talnet_MaxEnergy);
		Talnet_Armor = PlayerPrefs.GetInt("Talnet_Armor", Talnet_Armor);
		Talnet_TimeStop = PlayerPrefs.GetInt("Talnet_TimeStop", Talnet_TimeStop);
		Talnet_Shield = PlayerPrefs.GetInt("Talnet_Shield", Talnet_Shield);
		Talnet_ReduceEngConsume = PlayerPrefs.GetInt("Talnet_ReduceEngConsume", Talnet_ReduceEngConsume);
		Talnet_AtomicBomb = PlayerPrefs.GetInt("Talnet_AtomicBomb", Talnet_AtomicBomb);
		Talnet_PointsLeft = PlayerPrefs.GetInt("Talnet_PointsLeft", Talnet_PointsLeft);
		Talnet_PointsUsed = PlayerPrefs.GetInt("Talnet_PointsUsed", Talnet_PointsUsed);
		// The Prop and BullKing values read 0 when absent and are never written by this class.
		Prop_Get = PlayerPrefs.GetInt("Prop_Get");
		Prop_Use = PlayerPrefs.GetInt("Prop_Use");
		BullKingDeadPointX = PlayerPrefs.GetFloat("BullKingDeadPointX");
		BullKingDeadPointY = PlayerPrefs.GetFloat("BullKingDeadPointY");
		BullKingDeadPointZ = PlayerPrefs.GetFloat("BullKingDeadPointZ");
	}
	/// <summary>
	/// Writes only the cannon and talent fields. A later GetData restores these, but Level and
	/// SubLevel come back as 0 unless other code saved them.
	/// </summary>
	public static void SetCannonData()
	{
		PlayerPrefs.SetInt("Cannon_Attack", Cannon_Attack);
		PlayerPrefs.SetFloat("Cannon_HPMax", Cannon_HPMax);
		PlayerPrefs.SetFloat("Cannon_EngMax", Cannon_EngMax);
		PlayerPrefs.SetFloat("Cannon_Armor", Cannon_Armor);
		PlayerPrefs.SetFloat("Cannon_Lucky", Cannon_Lucky);
		PlayerPrefs.SetFloat("Cannon_Range", Cannon_Range);
		PlayerPrefs.SetFloat("Cannon_Reduce", Cannon_Reduce);

		PlayerPrefs.SetInt("Talnet_InjectionEnergy", Talnet_InjectionEnergy);
		PlayerPrefs.SetInt("Talnet_BaseAttack", Talnet_BaseAttack);
		PlayerPrefs.SetInt("Talnet_MaxHP", Talnet_MaxHP);
		PlayerPrefs.SetInt("Talnet_Dobule", Talnet_Dobule);
		PlayerPrefs.SetInt("Talnet_CriticalStrike", Talnet_CriticalStrike);
		PlayerPrefs.SetInt("Talnet_AttackRange", Talnet_AttackRange);
		PlayerPrefs.SetInt("Talnet_MaxEnergy", Talnet_MaxEnergy);
		PlayerPrefs.SetInt("Talnet_Armor", Talnet_Armor);
		PlayerPrefs.SetInt("Talnet_TimeStop", Talnet_TimeStop);
		PlayerPrefs.SetInt("Talnet_Shield", Talnet_Shield);
		PlayerPrefs.SetInt("Talnet_ReduceEngConsume", Talnet_ReduceEngConsume);
		PlayerPrefs.SetInt("Talnet_AtomicBomb", Talnet_AtomicBomb);
		PlayerPrefs.SetInt("Talnet_PointsLeft", Talnet_PointsLeft);
		PlayerPrefs.SetInt("Talnet_PointsUsed", Talnet_PointsUsed);
	}
	/// <summary>
	/// Removes only the Level key, so talents, options, unlocks and scores stay saved.
	/// </summary>
	public static void DeleteGameData()
	{
		PlayerPrefs.DeleteKey("Level");
	}
	/// <summary>
	/// Each option is overwritten only when its key exists, so first runs keep Music, Audio and
	/// Trajectory at 1 and Sensitive at 5.
	/// </summary>
	public static void GetOptionData()
	{
		if (PlayerPrefs.HasKey("Music"))
		{
			Music = PlayerPrefs.GetInt("Music");
		}
		if (PlayerPrefs.HasKey("Audio"))
		{
			Audio = PlayerPrefs.GetInt("Audio");
		}
		if (PlayerPrefs.HasKey("Trajectory"))
		{
			Trajectory = PlayerPrefs.GetInt("Trajectory");
		}
		if (PlayerPrefs.HasKey("Sensitive"))
		{
			Sensitive = PlayerPrefs.GetFloat("Sensitive");
		}
	}
	public static void SetOptionData()
	{
		PlayerPrefs.SetInt("Music", Music);
		PlayerPrefs.SetInt("Audio", Audio);
		PlayerPrefs.SetInt("Trajectory", Trajectory);
		PlayerPrefs.SetFloat("Sensitive", Sensitive);
	}
	/// <summary>
	/// Missing keys leave the unlock flags at their current value, which is 0 unless set earlier.
	/// </summary>
	public static void GetSurvivalData()
	{
		if (PlayerPrefs.HasKey("Stage1UnLock"))
		{
			Stage1UnLock = (PlayerPrefs.GetInt("Stage1UnLock"));
		}
		if (PlayerPrefs.HasKey("Stage2UnLock"))
		{
			Stage2UnLock = (PlayerPrefs.GetInt("Stage2UnLock"));
		}
		if (PlayerPrefs.HasKey("Stage3UnLock"))
		{
			Stage3UnLock = (PlayerPrefs.GetInt("Stage3UnLock"));
		}
	}
	/// <summary>
	/// Indices 1 to 3 set the flag and save it at once; any other index does nothing.
	/// </summary>
	public static void SurvivalUnLock(int index)
	{
		switch (index)
		{
			case 1:
			{
				Stage1UnLock = 1;
				PlayerPrefs.SetInt("Stage1UnLock", Stage1UnLock);
				break;
			}	
			case 2:
			{
				Stage2UnLock = 1;
				PlayerPrefs.SetInt("Stage2UnLock", Stage2UnLock);
				break;
			}	
			case 3:
			{
				Stage3UnLock = 1;
				PlayerPrefs.SetInt("Stage3UnLock", Stage3UnLock);
				break;
			}
		}
	}
	/// <summary>
	/// Returns 0 both for an unsaved stage and for an index outside 1 to 3.
	/// </summary>
	public static int GetBestScore(int index)
	{
		int bestScore;
		switch (index)
		{
			case 1:
				{
					if (PlayerPrefs.HasKey("Stage1BestScore"))
					{
						bestScore = PlayerPrefs.GetInt("Stage1BestScore");
					}
					else bestScore = 0;
					break;
				}
			case 2:
				{
					if (PlayerPrefs.HasKey("Stage2BestScore"))
					{
						bestScore = PlayerPrefs.GetInt("Stage2BestScore");
					}
					else bestScore = 0;
					break;
				}
			case 3:
				{
					if (PlayerPrefs.HasKey("Stage3BestScore"))
					{
						bestScore = PlayerPrefs.GetInt("Stage3BestScore");
					}
					else bestScore = 0;
					break;
				}
			default:
				{
					bestScore = 0;
					break;
				}
		}
		return bestScore;
	}
	/// <summary>
	/// Overwrites the saved score without comparing, so callers must check that the new score is
	/// higher; other indices are ignored.
	/// </summary>
	public static void SetBestScore(int index, int bestScore)
	{
		switch (index)
		{
			case 1:
				PlayerPrefs.SetInt("Stage1BestScore", bestScore);
				break;
			case 2:
				PlayerPrefs.SetInt("Stage2BestScore", bestScore);
				break;
			case 3:
				PlayerPrefs.SetInt("Stage3BestScore", bestScore);
				break;
		}
	}
}
