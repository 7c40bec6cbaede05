/*
 * Holds a one-level atomic bomb talent costing 100 energy: Init loads its single point cost from
 * PlayerData, and Require and Description report it.
 */
using UnityEngine;

[System.Serializable]
public class Atomic {
	
	public string title;
	public int level;
	public int levelMax;
	public float consume;
	public int[] requires;
	public Atomic ()
	{
		title = "Atomic Bomb";
		levelMax = 1;
		consume = 100;
		requires = new int[1];
	}
	
	public virtual void Init ()
	{
		requires[0] = PlayerData.AtomicRequire[0];
	}
	
	/// <summary>
	/// With levelMax 1, both branches read requires[0], so the cost is the same at every level.
	/// </summary>
	public virtual int Require ()
	{
		int require = 0;
		
		if (level < levelMax)
			require = requires[level];
		else
			require = requires[levelMax - 1];
		
		return require;
	}
	
	public virtual string Description (bool bShowRequireDes)
	{
		string description = string.Empty;
		if (level < levelMax) {
			if (bShowRequireDes == true)
				description = Color.green + "Requires " + Require () + " points\n";
		}
		
		description += Color.white + "Causes huge range damage!";
		
		return description;
	}
	
}
