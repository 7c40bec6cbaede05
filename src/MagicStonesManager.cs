/*
 * Drives an info panel for the collected energy stones. Init shows one button per stone the player
 * holds. Each selection method enlarges its button, shrinks the previous one, and fills in the
 * title and description. lastSelect holds the selected index, with -1 meaning none.
 */
using UnityEngine;

[System.Serializable]
public class MagicStonesManager : MonoBehaviour {

    public UIStateToggleBtn[] energys;
    public SpriteText title;
    public SpriteText description;
    private int lastSelect;

    public virtual void Init()
    {
        // Reset to -1 so the first selection shrinks nothing and no tap is ignored as a repeat.
        lastSelect = -1;
        title.Text = string.Empty;
        description.Text = string.Empty;
        for (int i = 0; i < energys.Length; ++i )
        {
            // Buttons at or beyond PlayerData.Prop_Get are deactivated; the rest start at the
            // unselected 0.9 scale.
            if (i < PlayerData.Prop_Get)
                energys[i].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
            else
                energys[i].gameObject.active = false;
        }
    }

    public virtual void Fire()
    {
        // Tapping the stone that is already shown does nothing.
        if (lastSelect == 0)
            return;
        Anim(0);
        title.Text = "[#DD1919]Hephaestus's Forging Rock";
        description.Text = "Causes his victim to burst into flames.\nMakes 20 damage per sec for 5 sec.";
        lastSelect = 0;
    }
    public virtual void Wind()
    {
        if (lastSelect == 1)
            return;
        Anim(1);
        title.Text = Color.green + "Goblin's Wisdom";
        description.Text = "Equips the cannon with missile.\nIt's good at striking air units.";
        lastSelect = 1;
    }
    public virtual void Ice()
    {
        if (lastSelect == 2)
            return;
        Anim(2);
        title.Text = "[#3366FF]Frozen Stone";
        description.Text = "Freezes his victim for 2 sec, but less\ndamge";
        lastSelect = 2;
    }
    public virtual void Flash()
    {
        if (lastSelect == 3)
            return;
        Anim(3);
        title.Text = "[#9900CC]Zeus's Power";
        description.Text = "Summons a bolt of lightning from the\nheavens to strike a huge range, but\nless damage.";
        lastSelect = 3;
    }

    /// <summary>
    /// Must run before lastSelect is updated, since it reads the previous selection to restore it
    /// to 0.9; the range check skips that step on the first pick.
    /// </summary>
    private void Anim(int curSelect)
    {
        energys[curSelect].transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
        if( lastSelect >= 0 && lastSelect <= 3)
            energys[lastSelect].transform.localScale = new Vector3(0.9f, 0.9f, 0.9f);
    }
}
