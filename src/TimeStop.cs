/*
 * Holds a six-level talent that freezes enemies, costing 40 energy per use: Init loads per-level
 * point costs from PlayerData and durations in seconds, Require gives the next level's cost,
 * LastTime gives the current duration, and Description formats both.
 */
using UnityEngine;

[System.Serializable]
public class TimeStop {

	public string title;
	public int level;
	public int levelMax;
	public float consume;
	public int[] requires;
	/// <summary>

	/// 	Second of time lasting.
	/// </summary>
	float[] lastTimes;
	public TimeStop ()
	{
		title = "Time Stop";
		levelMax = 6;
		consume = 40;
		requires = new int[6];
		lastTimes = new float[6];
	}

	public virtual void Init ()
	{
		requires[0] = PlayerData.TimeStopRequire[0];
		requires[1] = PlayerData.TimeStopRequire[1];
		requires[2] = PlayerData.TimeStopRequire[2];
		requires[3] = PlayerData.TimeStopRequire[3];
		requires[4] = PlayerData.TimeStopRequire[4];
		requires[5] = PlayerData.TimeStopRequire[5];

		lastTimes[0] = 5;
		lastTimes[1] = 6;
		lastTimes[2] = 7;
		lastTimes[3] = 8;
		lastTimes[4] = 9;
		lastTimes[5] = 10;
	}

	public virtual int Require ()
	{
		int require = 0;
		
		// At level 5, the last one below levelMax, this reads requires[5], the cost of the final
		// level.
		if (level < levelMax)
			require = requires[level];
		else
			require = requires[levelMax - 1];
		
		return require;
	}
	
	public virtual float LastTime ()
	{
		float time = 0;

		// Reads the entry below level, so level 1 gives 5 seconds and level 4 gives 8; level 6 or
		// above stays at 10.
		if (level < levelMax)
			time = lastTimes[level - 1];
		else
			time = lastTimes[levelMax - 1];
		
		return time;
	}
	
	public virtual string Description (bool bShowRequireDes)
	{
		string description = string.Empty;
		if (level < levelMax) {
			if (bShowRequireDes == true)
				description = Color.green + "Requires " + Require () + " points\n";
		}
		
		if (level == 0) 
			description += Color.white + "Magic gadget invented by Goblin.\nFreeze all enemies in time.";
		else
			description += Color.white + "Magic gadget invented by Goblin.\nFreeze all enemies in time for " + LastTime () + " sec.\nCosts " + consume + " energy.";
		
		return description;
	}

}
