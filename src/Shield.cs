/*
 * Holds a six-level invincibility talent costing 40 energy per use: Init loads per-level point
 * costs from PlayerData and durations in seconds, Require gives the next level's cost, LastTime
 * gives the current duration, and Description formats both with the energy cost.
 */
using UnityEngine;

[System.Serializable]
public class Shield {

	public string title;
	public int level;
	public int levelMax;
	public float consume;
	public int[] requires;
	/// <summary>

	/// 	Second of time lasting.
	/// </summary>
	float[] lastTimes;
	public Shield ()
	{
		title = "Cloak Clock";
		levelMax = 6;
		consume = 40;
		requires = new int[6];
		lastTimes = new float[6];
	}

	public virtual void Init ()
	{
		requires[0] = PlayerData.ShieldRequire[0];
		requires[1] = PlayerData.ShieldRequire[1];
		requires[2] = PlayerData.ShieldRequire[2];
		requires[3] = PlayerData.ShieldRequire[3];
		requires[4] = PlayerData.ShieldRequire[4];
		requires[5] = PlayerData.ShieldRequire[5];

		lastTimes[0] = 3;
		lastTimes[1] = 3.5f;
		lastTimes[2] = 4;
		lastTimes[3] = 4.5f;
		lastTimes[4] = 5;
		lastTimes[5] = 6;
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
	
	public virtual float LastTime ()
	{
		float time = 0;
		
		if (level < levelMax) {
			// Level 0 has no entry of its own, so it borrows the level 1 duration of 3 seconds;
			// level 4 reads lastTimes[3], 4.5 seconds.
			if (level - 1 < 0)
				time = lastTimes[0];
			else
				time = lastTimes[level - 1];
		} else {
			// Level 6 or above stays at the longest duration, 6 seconds.
			time = lastTimes[levelMax - 1];
		}


		return time;
	}

	public virtual string Description (bool bShowRequireDes)
	{
		string description = string.Empty;
		if (level < levelMax) {
			if (bShowRequireDes == true)
				description = Color.green + "Requires " + Require () + " points\n";
		}
		
		// At level 0 the text names no duration or energy cost.
		if (level == 0) 
			description += Color.white + "Ancient Chinese Kung Fu.\nMakes you invincible.";
		else
			description += Color.white + "Ancient Chinese Kung Fu.\nMakes you invincible for " + LastTime () + " sec.\nCosts " + consume + " energy.";
		
		return description;
	}

}
