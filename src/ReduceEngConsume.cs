/*
 * Holds a six-level energy-saving talent: Init loads per-level point costs from PlayerData and
 * fixed energy-use reduction percentages, Require gives the next level's cost, Value gives the
 * current reduction, and Description builds display text from both.
 */
using UnityEngine;

[System.Serializable]
public class ReduceEngConsume {
	
	public string title;
	public int level;
	public int levelMax;
	public int[] requires;
	/// <summary>

	/// 	Is energy consume reduce value.(%)
	/// </summary>
	int[] values;
	public ReduceEngConsume ()
	{
		title = "Save Energy";
		// Starts at level 1 here, unlike the other talents shown, until a caller overwrites level,
		// as TalnetData.InitData does from PlayerData.
		level = 1;
		levelMax = 6;
		requires = new int[6];
		values = new int[6];
	}

	public virtual void Init ()
	{
		requires[0] = PlayerData.ReduceEngConsumeRequire[0];
		requires[1] = PlayerData.ReduceEngConsumeRequire[1];
		requires[2] = PlayerData.ReduceEngConsumeRequire[2];
		requires[3] = PlayerData.ReduceEngConsumeRequire[3];
		requires[4] = PlayerData.ReduceEngConsumeRequire[4];
		requires[5] = PlayerData.ReduceEngConsumeRequire[5];

		values[0] = 5;
		values[1] = 10;
		values[2] = 15;
		values[3] = 20;
		values[4] = 25;
		values[5] = 30;
	}
	
	public virtual int Require ()
	{
		int require = 0;
		
		if (level < levelMax)
			require = requires[level];
		else
			require = requires[levelMax - 1];
		
		return require;
	}
	
	public virtual int Value ()
	{
		int value = 0;
		// Level 2 reads values[1], 10%; level 6 or above reads values[5], 30%.
		if (level < levelMax)
			value = values[level - 1];
		else
			value = values[levelMax - 1];
		
		return value;
	}
	
	public virtual string Description (bool bShowRequireDes)
	{
		string description = string.Empty;
		// The cost line is added only while another level remains and the caller asks for it.
		if (level < levelMax) {
			if (bShowRequireDes == true)
				description = Color.green + "Requires " + Require () + " points\n";
		}

		if (level == 0) 
			description += Color.white + "Master the techniques to reduce \nenergy use. Reduces energy use.";
		else
			description += Color.white + "Master the techniques to reduce \nenergy use. Reduces energy use \nby " + Value () + "%.";
		
		return description;
	}
	
}
