/*
 * Defines six upgradeable skills that share one pattern. Each keeps a level, six point costs
 * copied from PlayerData by Init and six hard-coded effect values. Require gives the cost of the
 * next level, Value or LastTime gives the effect at the current level, and Description builds the
 * tooltip text. Init must run before the other calls because the arrays start zeroed, and each
 * PlayerData array needs at least six entries.
 */
using System;
using UnityEngine;

[Serializable]
public class BaseAttack
{
    public string title;
    /// <summary>
    /// Starts at 0 because the constructor does not set it, unlike InjectionEnergy, which starts at
    /// 1.
    /// </summary>
    public int level;
    public int levelMax;
    public int[] requires;
    private int[] values;
    public BaseAttack()
    {
        title = "Titan's Fist";
        levelMax = 6;
        requires = new int[6];
        values = new int[6];
    }

    /// <summary>
    /// Copies the first six PlayerData costs; later changes to PlayerData are not seen until Init
    /// runs again.
    /// </summary>
    public virtual void Init()
    {
        requires[0] = PlayerData.BaseAttackRequire[0];
        requires[1] = PlayerData.BaseAttackRequire[1];
        requires[2] = PlayerData.BaseAttackRequire[2];
        requires[3] = PlayerData.BaseAttackRequire[3];
        requires[4] = PlayerData.BaseAttackRequire[4];
        requires[5] = PlayerData.BaseAttackRequire[5];

        values[0] = 10;
        values[1] = 20;
        values[2] = 30;
        values[3] = 40;
        values[4] = 60;
        values[5] = 80;
    }

    /// <summary>
    /// Level 0 reads requires[0], the cost of the first level, and level n reads the cost of level
    /// n plus one; at levelMax the last cost is repeated.
    /// </summary>
    public virtual int Require()
    {
        int require = 0;
        if (level < levelMax)
            require = requires[level];
        else
            require = requires[levelMax - 1];
        return require;
    }

    /// <summary>
    /// Reads values[level - 1], so level 1 gives 10 and level 5 gives 60, while levelMax and above
    /// give 80. Level must be at least 1, since level 0 would index -1.
    /// </summary>
    public virtual int Value()
    {
        int value = 0;
        if (level < levelMax)
            value = values[level - 1];
        else
            value = values[levelMax - 1];
        return value;
    }

    public virtual string Description(bool bShowRequireDes)
    {
        string strRes = string.Empty;
        // At or above levelMax no cost line is added, so the tooltip shows only the effect.
        if (level < levelMax)
        {
            // A cost of exactly 1 uses the singular word point.
            if (bShowRequireDes)
                if (Require() == 1)
                    strRes = UnityEngine.Color.green + "Requires " + Require() + " point\n";
                else
                    strRes = UnityEngine.Color.green + "Requires " + Require() + " points\n";
        }
        string strDes = null;
        // At level 0 the text leaves out the number, which also keeps Value from reading index -1.
        if (level == 0)
            strDes = strRes + UnityEngine.Color.white + "Acient Titan's Fist is a symbol of\nstrength.Increases attack damage.";
        else
            strDes = strRes + UnityEngine.Color.white + "Acient Titan's Fist is a symbol of\nstrength.Increases attack damage \n" + "by " + Value() + "%.";
        return strDes;
    }
}

/// <summary>
/// Maximum health skill whose effect is a percentage, from 10 at level 1 to 55 at level 6.
/// </summary>
[Serializable]
public class MaxHP
{
    public string title;
    public int level;
    public int levelMax;
    public int[] requires;
    private int[] values;
    public MaxHP()
    {
        title = "Blood Grail";
        levelMax = 6;
        requires = new int[6];
        values = new int[6];
    }

    public virtual void Init()
    {
        requires[0] = PlayerData.MaxHPRequire[0];
        requires[1] = PlayerData.MaxHPRequire[1];
        requires[2] = PlayerData.MaxHPRequire[2];
        requires[3] = PlayerData.MaxHPRequire[3];
        requires[4] = PlayerData.MaxHPRequire[4];
        requires[5] = PlayerData.MaxHPRequire[5];

        values[0] = 10;
        values[1] = 15;
        values[2] = 20;
        values[3] = 30;
        values[4] = 40;
        values[5] = 55;
    }

    public virtual int Require()
    {
        int require = 0;
        if (level < levelMax)
            require = requires[level];
        else
            require = requires[levelMax - 1];
        return require;
    }

    /// <summary>
    /// Uses the same indexing as BaseAttack.Value, so level 4 reads values[3] and gives 30 percent.
    /// </summary>
    public virtual int Value()
    {
        int value = 0;
        if (level < levelMax)
            value = values[level - 1];
        else
            value = values[levelMax - 1];
        return value;
    }

    public virtual string Description(bool bShowRequireDes)
    {
        string strRes = string.Empty;
        if (level < levelMax)
        {
            if (bShowRequireDes)
                if (Require() == 1)
                    strRes = UnityEngine.Color.green + "Requires " + Require() + " point\n";
                else
                    strRes = UnityEngine.Color.green + "Requires " + Require() + " points\n";
        }
        string strDes = null;
        // Level 0 shows the text without a number, so Value is never read there.
        if (level == 0)
            strDes = strRes + UnityEngine.Color.white + "Since ancient times, only the most \npowerful vampire can hold it.\nIncreases health up-limit.";
        else
            strDes = strRes + UnityEngine.Color.white + "Since ancient times, only the most \npowerful vampire can hold it.\nIncreases health up-limit by " + Value() + "%.";
        return strDes;
    }
}

/// <summary>
/// Timed double damage skill with a fixed cost of 30 energy per use; its effect is a duration in
/// seconds.
/// </summary>
[Serializable]
public class Double
{
    public string title;
    public int level;
    public int levelMax;
    public float consume;
    public int[] requires;
    private float[] lastTimes;
    public Double()
    {
        title = "Brute Force";
        levelMax = 6;
        consume = 30.0f;
        requires = new int[6];
        lastTimes = new float[6];
    }

    public virtual void Init()
    {
        requires[0] = PlayerData.DoubleRequire[0];
        requires[1] = PlayerData.DoubleRequire[1];
        requires[2] = PlayerData.DoubleRequire[2];
        requires[3] = PlayerData.DoubleRequire[3];
        requires[4] = PlayerData.DoubleRequire[4];
        requires[5] = PlayerData.DoubleRequire[5];

        lastTimes[0] = 5;
        lastTimes[1] = 5.5f;
        lastTimes[2] = 6;
        lastTimes[3] = 7;
        lastTimes[4] = 8;
        lastTimes[5] = 9;
    }

    public virtual int Require()
    {
        int require = 0;
        if (level < levelMax)
            require = requires[level];
        else
            require = requires[levelMax - 1];
        return require;
    }

    /// <summary>
    /// Level n reads lastTimes[n - 1], so level 4 gives 7 seconds and levelMax gives 9; a level of
    /// at least 1 is required.
    /// </summary>
    public virtual float LastTime()
    {
        float lastTime = 0;
        if (level < levelMax)
            lastTime = lastTimes[level - 1];
        else
            lastTime = lastTimes[levelMax - 1];
        return lastTime;
    }

    public virtual string Description(bool bShowRequireDes)
    {
        string strRes = string.Empty;
        if (level < levelMax)
        {
            // This skill and the three after it always write points, even for a cost of 1.
            if (bShowRequireDes)
                strRes = UnityEngine.Color.green + "Requires " + Require() + " points\n";
        }
        string strDes = null;
        // LastTime is read only above level 0.
        if (level == 0)
            strDes = strRes + UnityEngine.Color.white + "Borrow brute force from god.\nDeal double damage on each attack.";
        else
            strDes = strRes + UnityEngine.Color.white + "Borrow brute force from god.\nDeal double damage on each \n" + "attack for " + LastTime() + " sec. Costs " + consume + " energy.";
        return strDes;
    }
}

/// <summary>
/// Critical hit skill whose values are damage multipliers rather than percentages.
/// </summary>
[Serializable]
public class CriticalStrike
{
    public string title;
    public int level;
    public int levelMax;
    public int[] requires;
    /// <summary>
    /// Floats, because multipliers such as 1.5 are fractional.
    /// </summary>
    private float[] values;
    public CriticalStrike()
    {
        title = "Outbreak";
        levelMax = 6;
        requires = new int[6];
        values = new float[6];
    }

    public virtual void Init()
    {
        requires[0] = PlayerData.CriticalStrikeRequire[0];
        requires[1] = PlayerData.CriticalStrikeRequire[1];
        requires[2] = PlayerData.CriticalStrikeRequire[2];
        requires[3] = PlayerData.CriticalStrikeRequire[3];
        requires[4] = PlayerData.CriticalStrikeRequire[4];
        requires[5] = PlayerData.CriticalStrikeRequire[5];

        values[0] = 1.5f;
        values[1] = 2;
        values[2] = 2.5f;
        values[3] = 3;
        values[4] = 3.5f;
        values[5] = 4;
    }

    public virtual int Require()
    {
        int require = 0;
        if (level < levelMax)
            require = requires[level];
        else
            require = requires[levelMax - 1];
        return require;
    }

    /// <summary>
    /// Returns the multiplier for the current level, from 1.5 at level 1 to 4 at level 6 and above;
    /// level must be 1 or more.
    /// </summary>
    public virtual float Value()
    {
        float value = 0;
        if (level < levelMax)
            value = values[level - 1];
        else
            value = values[levelMax - 1];
        return value;
    }

    public virtual string Description(bool bShowRequireDes)
    {
        string strRes = string.Empty;
        if (level < levelMax)
        {
            if (bShowRequireDes)
                strRes = UnityEngine.Color.green + "Requires " + Require() + " points\n";
        }
        string strDes = null;
        if (level == 0)
            strDes = strRes + UnityEngine.Color.white + "Cannon outbreaks.\nRefining her power to a high degree.";
        else
            strDes = strRes + UnityEngine.Color.white + "Cannon outbreaks.\nRefining her power to a high degree.\n"
                + "10% chance to " + Value() + "x critical.";
        return strDes;
    }
}

/// <summary>
/// Attack range skill whose values are extra meters, one more per level, from 5 to 10.
/// </summary>
[Serializable]
public class AttackRange
{
    public string title;
    public int level;
    public int levelMax;
    public int[] requires;
    private int[] values;
    public AttackRange()
    {
        title = "Stimulation";
        levelMax = 6;
        requires = new int[6];
        values = new int[6];
    }

    public virtual void Init()
    {
        requires[0] = PlayerData.AttackRangeRequire[0];
        requires[1] = PlayerData.AttackRangeRequire[1];
        requires[2] = PlayerData.AttackRangeRequire[2];
        requires[3] = PlayerData.AttackRangeRequire[3];
        requires[4] = PlayerData.AttackRangeRequire[4];
        requires[5] = PlayerData.AttackRangeRequire[5];

        values[0] = 5;
        values[1] = 6;
        values[2] = 7;
        values[3] = 8;
        values[4] = 9;
        values[5] = 10;
    }

    public virtual int Require()
    {
        int require = 0;
        if (level < levelMax)
            require = requires[level];
        else
            require = requires[levelMax - 1];
        return require;
    }

    /// <summary>
    /// Level 2 reads values[1] and yields 6 meters; level 0 must not reach here.
    /// </summary>
    public virtual int Value()
    {
        int value = 0;
        if (level < levelMax)
            value = values[level - 1];
        else
            value = values[levelMax - 1];
        return value;
    }

    public virtual string Description(bool bShowRequireDes)
    {
        string strRes = string.Empty;
        if (level < levelMax)
        {
            if (bShowRequireDes)
                strRes = UnityEngine.Color.green + "Requires " + Require() + " points\n";
        }
        string strDes = null;
        // Level 0 omits the distance, so Value is not read at index -1.
        if (level == 0)
            strDes = strRes + UnityEngine.Color.white + "Stimulate cannon's potential.\nIncreases attack range.";
        else
            strDes = strRes + UnityEngine.Color.white + "Stimulate cannon's potential.\nIncreases attack range " + "by " + Value() + " meters.";
        return strDes;
    }
}

/// <summary>
/// Maximum energy skill whose effect is a percentage, from 10 at level 1 to 50 at level 6.
/// </summary>
[Serializable]
public class MaxEnergy
{
    public string title;
    public int level;
    public int levelMax;
    public int[] requires;
    private int[] values;
    public MaxEnergy()
    {
        title = "Compression";
        levelMax = 6;
        requires = new int[6];
        values = new int[6];
    }

    public virtual void Init()
    {
        requires[0] = PlayerData.MaxEnergyRequire[0];
        requires[1] = PlayerData.MaxEnergyRequire[1];
        requires[2] = PlayerData.MaxEnergyRequire[2];
        requires[3] = PlayerData.MaxEnergyRequire[3];
        requires[4] = PlayerData.MaxEnergyRequire[4];
        requires[5] = PlayerData.MaxEnergyRequire[5];

        values[0] = 10;
        values[1] = 15;
        values[2] = 20;
        values[3] = 30;
        values[4] = 40;
        values[5] = 50;
    }

    public virtual int Require()
    {
        int require = 0;
        if (level < levelMax)
            require = requires[level];
        else
            require = requires[levelMax - 1];
        return require;
    }

    /// <summary>
    /// Follows the same level-minus-one indexing, so level 5 gives 40 percent.
    /// </summary>
    public virtual int Value()
    {
        int value = 0;
        if (level < levelMax)
            value = values[level - 1];
        else
            value = values[levelMax - 1];
        return value;
    }

    public virtual string Description(bool bShowRequireDes)
    {
        string strRes = string.Empty;
        if (level < levelMax)
        {
            if (bShowRequireDes)
                strRes = UnityEngine.Color.green + "Requires " + Require() + " points\n";
        }
        string strDes = null;
        // The level 0 text omits the percentage, so Value is not read at index -1.
        if (level == 0)
            strDes = strRes + UnityEngine.Color.white + "New compression technology \nmakes it real to gather more energy.\nIncrease energy up-limit.";
        else
            strDes = strRes + UnityEngine.Color.white + "New compression technology \nmakes it real to gather more energy.\nIncrease energy up-limit by " + Value() + "%.";
        return strDes;
    }
}
