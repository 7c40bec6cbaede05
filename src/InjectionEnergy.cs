/*
 * Describes the Injection skill: its level, per-level point costs taken from PlayerData, per-level
 * durations and a fixed energy cost, and builds its tooltip text. Init must be called before use,
 * since both tables start as zeros and the PlayerData array needs six entries.
 */
using System;

[Serializable]
public class InjectionEnergy
{
    public string title;
    public int level;
    public int levelMax;
    public float consume;
    public int[] requires;
    private float[] lastTimes;
    public InjectionEnergy()
    {
        title = "Injection";
        level = 1;
        levelMax = 6;
        consume = 35.0f;
        requires = new int[6];
        lastTimes = new float[6];
    }

    public virtual void Init()
    {
        requires[0] = PlayerData.InjectionEnergyRequire[0];
        requires[1] = PlayerData.InjectionEnergyRequire[1];
        requires[2] = PlayerData.InjectionEnergyRequire[2];
        requires[3] = PlayerData.InjectionEnergyRequire[3];
        requires[4] = PlayerData.InjectionEnergyRequire[4];
        requires[5] = PlayerData.InjectionEnergyRequire[5];

        lastTimes[0] = 3;
        lastTimes[1] = 3.5f;
        lastTimes[2] = 4;
        lastTimes[3] = 4.5f;
        lastTimes[4] = 5;
        lastTimes[5] = 6;
    }

    /// <summary>
    /// Returns the cost of the next level: level 2 reads requires[2], the third entry, and at the
    /// top level the last cost is repeated.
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
    /// Level 1 maps to lastTimes[0], so level 3 lasts 4 seconds; a level below 1 falls back to the
    /// first entry and the top level uses the last.
    /// </summary>
    public virtual float LastTime()
    {
        float lastTime = 0;
        if (level < levelMax)
            if (level - 1 < 0)
                lastTime = lastTimes[0];
            else
                lastTime = lastTimes[level - 1];
        else
            lastTime = lastTimes[levelMax - 1];
        return lastTime;
    }

    public virtual string Description(bool bShowRequireDes)
    {
        string strRes = string.Empty;
        // The green cost line appears only below the top level; the colours enter the text through
        // their string form.
        if (level < levelMax)
        {
            if (bShowRequireDes)
                strRes = UnityEngine.Color.green + "Requires " + Require() + " points\n";
        }
        return strRes + UnityEngine.Color.white + "Inject energy into cannon.\n100% increased attack speed \n"
                       + "for " + LastTime() + " sec. Costs " + consume + " energy.";
    }
}
