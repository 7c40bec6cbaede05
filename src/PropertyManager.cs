/*
 * Runs the in-battle energy stone panel, with the parity of state telling whether it is open.
 * Toggle opens it, pausing monsters and setting Time.timeScale to 0, and closes it again. Picking
 * a stone resumes the game, makes it current in Shoot and Cannon_Player, lights its fires marker,
 * and bumps state back to even. Start must run before Toggle or a pick, and Init before
 * UpdateStone, since they set the monster manager and the propGets array. Two tutorial flags
 * restrict or react to taps during the stone lesson.
 */
using UnityEngine;

[System.Serializable]
public class PropertyManager : MonoBehaviour 
{

    public Cannon_Player data;
    public UIStateToggleBtn[] energys;
    public GameObject backGround;
    public UIStateToggleBtn entrance;
    public Shoot ptrShoot;
    public MainCamera ptrCamera;
    public GameObject[] fires;
    public SwitchStoneTeach ptrSwitchStoneTeach;

    private int state;
    private int[] propGets;
    private int curStoneIndex;
    /// <summary>
    /// Set by TeachEtrance; the next Toggle asks ptrSwitchStoneTeach to show the wind hint and
    /// clears it.
    /// </summary>
    private bool teachTapEntrance = false;
    /// <summary>
    /// While set, Toggle and Fire return at once; Wind clears it after reporting the pick to
    /// ptrSwitchStoneTeach.
    /// </summary>
    private bool teachTapWind = false;
    private MonsterManagerFather ptrMonsterManagerFather;

    public virtual void Start()
    {
        ptrMonsterManagerFather = (MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
    }

    public virtual void TeachEtrance()
    {
        teachTapEntrance = true;
    }
    public virtual void TeachWind()
    {
        teachTapWind = true;
    }

    public virtual void Init(int propGet, int propUse, float energy)
    {
        // 关闭UI
        for (int i = 0; i < energys.Length; ++i)
            energys[i].gameObject.active = false;
        backGround.active = false;

        // Four slots, one per stone; Display reads one slot per energys button, so energys must
        // hold no more than four.
        propGets = new int[4];

        UpdateStone(propGet, propUse);
    }

    public virtual int GetState()
    {
        return state;
    }
    public virtual void Toggle()
    {
        // 新手引导
        if (teachTapWind == true)
            return;

        state++;
        // Odd state means the panel is open. Example: from 0, one Toggle gives 1 and pauses, and a
        // second gives 2 and resumes.
        if ((state % 2) == 1)
        {
            // 暂停
            ptrMonsterManagerFather.Pause(true);
            Time.timeScale = 0;
            Display(true);
        }
        else
        {
            ptrMonsterManagerFather.Pause(false);
            Time.timeScale = 1;
            Display(false);
        }

        //新手引导
        if (teachTapEntrance == true)
        {
            if (ptrSwitchStoneTeach != null)
                ptrSwitchStoneTeach.ShowSelectWindHit();
            teachTapEntrance = false;
        }
    }

    public virtual void Fire()
    {
        // 新手引导
        if (teachTapWind == true)
            return;

        ptrMonsterManagerFather.Pause(false);
        Time.timeScale = 1;
        // UseEnergyStone always returns true, so the entrance flips and state goes up by one,
        // turning an odd (open) state back to even.
        if (UseEnergyStone(1) == true)
        {
            entrance.ToggleState();
            state++;
        }
    }
    public virtual void Wind()
    {
        ptrMonsterManagerFather.Pause(false);
        Time.timeScale = 1;

        if (UseEnergyStone(2) == true)
        {
            entrance.ToggleState();
            state++;
        }

        // 新手引导
        if (teachTapWind == true)
        {
            if (ptrSwitchStoneTeach != null)
                ptrSwitchStoneTeach.SelectWindBullet();
            teachTapWind = false;
        }
    }
    public virtual void Ice()
    {
        ptrMonsterManagerFather.Pause(false);
        Time.timeScale = 1;
        if (UseEnergyStone(3) == true)
        {
            entrance.ToggleState();
            state++;
        }
    }
    public virtual void Flash()
    {
        ptrMonsterManagerFather.Pause(false);
        Time.timeScale = 1;
        if (UseEnergyStone(4) == true)
        {
            entrance.ToggleState();
            state++;
        }
    }
    private void Cancel()
    {
        // Leaving stone 2 undoes the camera mode switch made when it was chosen.
        if (curStoneIndex == 2)
            ptrCamera.SwitchCameraMode();

        curStoneIndex = 0;
        ptrShoot.SwitchEnergyStone(curStoneIndex);
        data.SetCurUseProp(curStoneIndex);
    }

    /// <summary>
    /// 更新能量宝石
    /// </summary>
    public virtual void UpdateStone(int propGet, int propUse)
    {
        // 隐藏能量宝石入口
        if (propGet == 0 || propGet == 1)
            entrance.gameObject.active = false;
        else
            entrance.gameObject.active = true;

        // 更新显示
        for (int i = 0; i < propGet; ++i)
        {
            // Marks the first propGet stones as held; a propGet above four would run past the
            // array.
            propGets[i] = 1;
        }
        // Re-applies the stone in use, which also resets the fires markers and the camera mode.
        UseEnergyStone(propUse);
    }
    private void Display(bool @bool)
    {
        for (int i = 0; i < energys.Length; ++i)
            if (@bool == true && propGets[i] == 1)
                energys[i].gameObject.active = true;
            else
                energys[i].gameObject.active = false;
        backGround.active = @bool;
    }
    /// <summary>
    /// Index 0 means no stone and goes through Cancel; 1 to 4 select a stone, so fires needs at
    /// least five entries. The camera flips only when the selection enters or leaves stone 2: going
    /// from 2 to 3 flips it, while 1 to 3 does not.
    /// </summary>
    private bool UseEnergyStone(int index)
    {
        // init fires
        for (int i = 0; i < fires.Length; ++i)
            fires[i].active = false;

        if (index == 0)
        {
            fires[0].active = true;
            Cancel();
        }
        else
        {
            fires[index].active = true;
            // 视角变换
            if (curStoneIndex == 2 && index != 2 ||
                curStoneIndex != 2 && index == 2)
                ptrCamera.SwitchCameraMode();

            curStoneIndex = index;
            ptrShoot.SwitchEnergyStone(curStoneIndex);
            Display(false);
            //记录
            data.SetCurUseProp(curStoneIndex);
        }
        return true;
    }

}
