/*
 * Holds an armor talent with six levels: Init loads per-level point costs from PlayerData and
 * fixed damage-reduction percentages, Require gives the cost of the next level, Value gives the
 * reduction at the current one, and Description joins them into display text.
 */
using UnityEngine;

[System.Serializable]
public class Armor {

	public string title;
	public int level;
	public int levelMax;
	public int[] requires;
	/// <summary>

	/// 	Is damage reduce value.(%)
	/// </summary>
	int[] values;
	public Armor ()
	{
		title = "Mars Armor";
		levelMax = 6;
		requires = new int[6];
		values = new int[6];
	}

	public virtual void Init ()
	{
		requires[0] = PlayerData.ArmorRequire[0];
		requires[1] = PlayerData.ArmorRequire[1];
		requires[2] = PlayerData.ArmorRequire[2];
		requires[3] = PlayerData.ArmorRequire[3];
		requires[4] = PlayerData.ArmorRequire[4];
		requires[5] = PlayerData.ArmorRequire[5];

		values[0] = 10;
		values[1] = 15;
		values[2] = 20;
		values[3] = 25;
		values[4] = 30;
		values[5] = 35;
	}

	/// <summary>
	/// Indexes by level, so it gives the next level's cost rather than the current one; at or past
	/// levelMax it uses the last entry, e.g. level 6 returns requires[5].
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

	/// <summary>
	/// Level 3 reads values[2], a 20% reduction.
	/// </summary>
	public virtual int Value ()
	{
		int value = 0;
		if (level < levelMax)
			value = values[level - 1];
		else
			value = values[levelMax - 1];

		return value;
	}

	public virtual string Description (bool bShowRequireDes)
	{
		string description = string.Empty;
		if (level < levelMax) {
			if (bShowRequireDes == true)
				description = Color.green + "Requires " + Require () + " points\n";
		}

		if (level == 0) 
			description += Color.white + "Ares's armor forged by Hephaestus.\nReduces all damage taken.";
		else
			description += Color.white + "Ares's armor forged by Hephaestus.\nReduces all damage taken by " + Value () + "%.";

		return description;
	}

}
