/*
 * Steps the player through the sub-levels of the current PlayerData.Level. LoadLevel enables one
 * SubLevel from the level array, sizes the gems, and resets the monster and village bars. When a
 * round is won, RoundOver grants stones, survival unlocks and talent points, advances curLevel and
 * writes progress to PlayerPrefs. SaveAndNext then loads the next sub-level or hands over to
 * LevelManager, while GameOver and Retry cover a loss. Update runs two timers, one for the
 * level-clear display and one for the gem pickup effect.
 */
using UnityEngine;

[System.Serializable]
public class SubLevelManager : MonoBehaviour
{
    /// <summary>
    /// Talent points that RoundOver adds for a cleared round in levels 0, 1 and 2; the _BOSS values
    /// apply on the boss sub-levels tested there.
    /// </summary>
    private int StagePoint_01 = 20;
    private int StagePoint_02 = 40;
    private int StagePoint_03 = 60;
    private int StagePoint_01_BOSS = 100;
    private int StagePoint_02_BOSS = 200;
    private int StagePoint_03_BOSS = 300;
    public bool survivalMode = false;
    public GameObject[] level;
    public GameObject attackGUI;
    public GameObject skillsGUI;
    public GameObject pause;
    public GameObject fires;
    public GameObject entrance;
    public GameObject talnetBackUp;
    public GameObject talnetBackDown;
    public TalnetStateManager ptrTalnetManager;
    public LevelClear levelClear;
    public Cannon_Player cannonData;
    public TalnetData talnetData;
    public MonsterProgress ptrMonsterProgress;
    public MonsterProgress ptrBullKingProgress;
    public MonsterProgress ptrSealionQueenProgress;
    public MonsterProgress ptrIceDragonProgress;
    public MonsterProgress ptrSowrdMasterProgress;
    public MonsterProgress ptrCorsairProgress;
    public MonsterProgress ptrGemProgress;
    public Transform[] gemObjects;
    public GameObject[] getEnergy;
    public SpriteText ptrCountDown;
    public VillageHP ptrVillageHP;
    public PropertyManager ptrProperty;
    public GameOverGUI ptrGameOverGUI;
    public LoadingMenu loadingMenu;
    public GainStones ptrGainStones;
    public SwitchStoneTeach ptrSwitchStoneTeach;
    public GameObject unlockSurvival;
    /// <summary>
    /// -1 until the first LoadLevel, which is how LoadLevel knows there is no earlier sub-level to
    /// disable.
    /// </summary>
    private int curLevel = -1;
    private bool isEnd = false;
    /// <summary>
    /// Counts seconds while isEnd is set; once past clearTime (5), Update hides the level-clear
    /// display and opens the talent backdrop.
    /// </summary>
    private float clearTimer = 0;
    private float clearTime = 5;
    /// <summary>
    /// Held as a float so leftMonsters / totalMonsters gives a fraction rather than integer
    /// division.
    /// </summary>
    private float totalMonsters;
    private int leftMonsters;
    private bool isLevelClear = false;
    private bool isRetry = false;
    private MonsterManagerFather ptrMonsterManagerFather;
    /// <summary>
    /// Set by RoundOver: true when another sub-level follows in this level, false when the list
    /// wrapped and PlayerData.Level advanced.
    /// </summary>
    private bool bSubLevel;
    private bool isGetEnergy = false;
    private float getEnergyTime = 1;
    private float getEnergyTimer;
    
	public virtual void Start ()
    {
        if (talnetBackUp != null)
            talnetBackUp.active = false;
        if (talnetBackDown != null)
            talnetBackDown.active = false;

        // A resumed session skips this call, so only a fresh start loads sub-level 0 here.
        if (!LevelManager.isResume)
            LoadLevel(0);
        
        ptrMonsterManagerFather = (MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
        // Locks the screen orientation and keeps the screen from dimming during play.
        iPhoneKeyboard.autorotateToPortrait = false;
        iPhoneKeyboard.autorotateToPortraitUpsideDown = false;
        iPhoneKeyboard.autorotateToLandscapeLeft = false;
        iPhoneKeyboard.autorotateToLandscapeRight = false;
        iPhoneSettings.screenCanDarken = false;
    }
	
    /// <summary>
    /// 读取关卡入口
    /// </summary>
    /// <param name="num">关卡编号</param>
	public virtual void LoadLevel (int num) 
    {
		// Refreshes PlayerData from PlayerPrefs whenever a save exists; an index past the end of
		// level returns without changing anything.
		if ( PlayerPrefs.HasKey ("Level") )	PlayerData.GetData ();
		if ( num > level.Length - 1 )		return;

        cannonData.InitHpMp();

        // 隐藏上一关卡
        if (curLevel >= 0)
        {
            SubLevel lastLevel = (SubLevel)level[curLevel].GetComponent(typeof(SubLevel));
            lastLevel.enabled = false;
        }

        // 关卡开始
        SubLevel subLevel = (SubLevel)level[num].GetComponent(typeof(SubLevel));
        subLevel.enabled = true;
        subLevel.Init();

        // 宝石比例变化
        float gemScale = num * 0.2f;
        if (gemObjects.Length > 0)
        {
            for (int i = 0; i < gemObjects.Length; ++i)
                gemObjects[i].localScale = new Vector3(gemScale, gemScale, gemScale);
        }
        subLevel.InitGemScale(gemScale);
        
        // Set by Retry and consumed here once, so a normal load never takes the retry path.
        if (isRetry)
        {
            subLevel.Retry();
            isRetry = false;
        }
        // 怪物进度
        if (ptrMonsterProgress != null)
        {
            totalMonsters = subLevel.monsterNum;
            leftMonsters = (int)totalMonsters;
            ptrMonsterProgress.Init((int)totalMonsters);
            // The bar starts full only when the sub-level has monsters.
            if (totalMonsters != 0)
                ptrMonsterProgress.UpdateProgress(1);
        }

        // 村庄HP
        if (ptrVillageHP != null)
        {
            // Sub-levels 7 and 16 hide the village health bar; every other sub-level resets it.
            switch (num)
            {
                case 7: case 16: 
                    ptrVillageHP.Hide();
                    break;
                default:
                    ptrVillageHP.Init();
                    break;
            }
        }
        
        // 读取存档
        if (PlayerData.Level == 0 && LevelManager.isResume && num < 14)
        {
            GameObject obj = GameObject.Find("BullKingManager");
            MonsterManager ptrManager = (MonsterManager)obj.GetComponent(typeof(MonsterManager));
            if (ptrManager != null)
                ptrManager.CreateMonster();
        }
        // Set last so the block above could disable the previous sub-level by its old index.
        this.curLevel = num;
    }

    /// <summary>
    /// Called when a round is won. Rounds that award a stone (level 0 sub-levels 4 and 13, level 1
    /// sub-levels 7 and 16) leave isEnd unset and skip the level-clear display. Level 2 sub-level
    /// 10 sets isEnd but also skips the display.
    /// </summary>
    public virtual void RoundOver()
    {
        
        // 奖励宝石
        if (PlayerData.Level == 0 && curLevel == 4)
        {
            ptrGainStones.GainStone(0);
        }
        else if (PlayerData.Level == 0 && curLevel == 13)
        {
            ptrGainStones.GainStone(1);
        }
        else if (PlayerData.Level == 1 && curLevel == 7)
        {
            ptrGainStones.GainStone(2);
        }
        else if (PlayerData.Level == 1 && curLevel == 16)
        {
            ptrGainStones.GainStone(3);
            if (unlockSurvival != null)
                 unlockSurvival.active = true;
            PlayerData.SurvivalUnLock(2);
        }
        else if (PlayerData.Level == 2 && curLevel == 10)
        {
            if (unlockSurvival != null)
                 unlockSurvival.active = true;
            PlayerData.SurvivalUnLock(3);
            isEnd = true;
        }
        else
        {
            if (PlayerData.Level == 0 && curLevel == 14)
            {
                // The level 0 survival unlock happens only when unlockSurvival is assigned.
                if (unlockSurvival != null)
                {
                    unlockSurvival.active = true;
                    PlayerData.SurvivalUnLock(1);
                }
            }
            isEnd = true;
            if (levelClear != null)
            {
                levelClear.gameObject.active = true;
                levelClear.Init();
            }
        }
        isLevelClear = true;
        // A finished round ends any resumed session, so later loads run as fresh ones.
        LevelManager.isResume = false;
        ptrMonsterManagerFather.Clear();

        if (survivalMode == false)
        {
            // Outside survival mode, both bosses are removed after sub-level 13 of level 0.
            if (curLevel == 13 && PlayerData.Level == 0)
            {
                GameObject obj = GameObject.Find("BullKingManager");
                MonsterManager ptrManager = (MonsterManager)obj.GetComponent(typeof(MonsterManager));
                ptrManager.ClearBullKing();
                GameObject go = GameObject.Find("SeaLionQueenManager");
                MonsterManager ptrMM = (MonsterManager)go.GetComponent(typeof(MonsterManager));
                ptrMM.ClearSeaLionQueen();
            }
        }

        // Slot 2 of GobalGameObjects holds the DestManager; freeing all destinations lets the next
        // round's objects claim points from scratch.
        DestManager ptrDestManager = (DestManager)GobalGameObjects.GetAt(2).GetComponent(typeof(DestManager));
        ptrDestManager.Clear();

        GameObject[] clears = GameObject.FindGameObjectsWithTag("MonsterBullet");
        foreach (GameObject go in clears)
        {
            Destroy(go);
        }
        HideAttackGUI();

        // Example: in level 0, sub-level 5 adds 100 points and sub-level 3 adds 20; in level 1,
        // sub-level 7 adds 200.
        if (PlayerData.Level == 0)
        {
            if (curLevel == 5 || curLevel == 13)
                PlayerData.Talnet_PointsLeft += StagePoint_01_BOSS;
            else
                PlayerData.Talnet_PointsLeft += StagePoint_01;
        }
        if (PlayerData.Level == 1)
        {
            if (curLevel == 7 || curLevel == 16)
                PlayerData.Talnet_PointsLeft += StagePoint_02_BOSS;
            else
                PlayerData.Talnet_PointsLeft += StagePoint_02;
        }
        if (PlayerData.Level == 2)
        {
            if (curLevel == 9)
                PlayerData.Talnet_PointsLeft += StagePoint_03_BOSS;
            else
                PlayerData.Talnet_PointsLeft += StagePoint_03;
        }

        // Moves to the next sub-level. Past the end, the index wraps to 0 and PlayerData.Level
        // goes up, capped at 3. With 17 entries in level, finishing 16 gives curLevel 0 and
        // bSubLevel false.
        curLevel++;
        if (curLevel > (level.Length - 1))
        {
            bSubLevel = false;
            curLevel = 0;
            PlayerData.Level++;
            if (PlayerData.Level > 3)
                PlayerData.Level = 3;
        }
        else
            bSubLevel = true;

        //存档
        PlayerPrefs.SetInt("Level", PlayerData.Level);
        // The saved SubLevel is the one to play next, already advanced above.
        PlayerData.SubLevel = curLevel;
        PlayerPrefs.SetInt("SubLevel", PlayerData.SubLevel);
        PlayerPrefs.SetInt("Prop_Get", PlayerData.Prop_Get);
        PlayerPrefs.SetInt("Prop_Use", PlayerData.Prop_Use);
    }
    public virtual void Save()
    {
        cannonData.SaveData();
        talnetData.SaveData();
        PlayerData.SetCannonData();
    }
    /// <summary>
    /// isLevelClear is cleared first so a later GameOver is not ignored. The talent panel is then
    /// hidden and its backdrop plays the closing animation.
    /// </summary>
    public virtual void SaveAndNext()
    {
        isLevelClear = false;
        Save();
        if (bSubLevel == false)
            NextLevel();
        else
            NextSubLevel();
        ptrTalnetManager.Hide(0);
        AnimTalnetBack(1);
    }
    /// <summary>
    /// Ignored once the round has been won, so a loss reported after RoundOver cannot show the
    /// game-over screen.
    /// </summary>
    public virtual void GameOver()
    {
        if (isLevelClear)
            return;
        ptrMonsterManagerFather.Clear();

        GameObject[] clears = GameObject.FindGameObjectsWithTag("MonsterBullet");
        foreach (GameObject go in clears)
        {
            Destroy(go);
        }
        HideAttackGUI();
        if (survivalMode == false)
        {
            // Outside survival mode, losing level 0 sub-level 0 removes the bull king, and losing
            // sub-level 13 removes both bosses.
            if (curLevel == 0 && PlayerData.Level == 0)
            {
                GameObject obj = GameObject.Find("BullKingManager");
                MonsterManager ptrManager = (MonsterManager)obj.GetComponent(typeof(MonsterManager));
                ptrManager.ClearBullKing();
            }
            if (curLevel == 13 && PlayerData.Level == 0)
            {
                GameObject obj = GameObject.Find("BullKingManager");
                MonsterManager ptrManager = (MonsterManager)obj.GetComponent(typeof(MonsterManager));
                ptrManager.ClearBullKing();
                GameObject obj1 = GameObject.Find("SeaLionQueenManager");
                MonsterManager ptrM = (MonsterManager)obj1.GetComponent(typeof(MonsterManager));
                ptrM.ClearSeaLionQueen();
            }
        }
        ptrGameOverGUI.Show();
    }
    public virtual void Retry()
    {
        // LoadLevel reads isRetry, so it must be set before the same sub-level is reloaded.
        isRetry = true;
        LoadLevel(curLevel);
    }

    public virtual void Update()
    {
        // 关卡成功动画时间
        if (isEnd == true)
        {
            clearTimer += Time.deltaTime;
            if (clearTimer > clearTime)
            {
                AnimTalnetBack(0);
                if (levelClear != null)
                    levelClear.gameObject.active = false;
                isEnd = false;
                clearTimer = 0;
            }
        }
        // 获得宝石动画
        if (isGetEnergy == true)
        {
            // The gem effect stays on until a little over getEnergyTime (1 second) after the last
            // GetGem.
            getEnergyTimer += Time.deltaTime;
            if (getEnergyTimer > getEnergyTime)
            {
                for (int i = 0; i < getEnergy.Length; ++i)
                    getEnergy[i].active = false;
                isGetEnergy = false;
            }
        }
    }

    public virtual bool LevelClear() 
    {
        return isLevelClear;
    }
    

    private void NextLevel()
    {
        GameObject go = GameObject.Find("LevelManager");
        LevelManager ptrLevel = (LevelManager)go.GetComponent(typeof(LevelManager));
        ptrLevel.NextLevel();
    }

    private void NextSubLevel()
    {
        // Level 0 sub-level 14 starts the stone tutorial instead of loading; LoadLevel is not
        // called here in that case.
        if (curLevel == 14 && PlayerData.Level == 0)
        {
            if (ptrSwitchStoneTeach != null)
                ptrSwitchStoneTeach.Init();
        }
        else
        {
            LoadLevel(curLevel);
        }
    }
    /// <summary>
    /// 穿越结束，生成怪物，关卡开始倒计时
    /// </summary>
    public virtual void TravelEnd()
    {
        // The local shadows the field, so this.curLevel is needed to pick the sub-level.
        SubLevel curLevel = (SubLevel)level[this.curLevel].GetComponent(typeof(SubLevel));
        curLevel.TravelEnd();
    }
    
    public virtual void UpdateMonsterProgress(int num)
    {
        if (ptrMonsterProgress == null)
            return;
        // Removes num monsters from the count. Example: with 20 in total, removing 5 leaves 15 and
        // shows 0.75. Going below zero clamps to 0 and skips the bar update for that call.
        leftMonsters -= num;
        if (leftMonsters < 0)
            leftMonsters = 0;
        else
            ptrMonsterProgress.UpdateProgress(leftMonsters / totalMonsters);
    }

    public virtual void AnimTalnetBack(int index)
    {
        // 0 shows both backdrop halves and plays the first animation pair; 1 plays the second
        // pair; any other index does nothing.
        if (index == 0)
        {
            talnetBackUp.active = true;
            talnetBackDown.active = true;
            
            talnetBackUp.animation.Play("TalnetUp1");
            talnetBackDown.animation.Play("TalnetDown1");
        }
        else if (index == 1)
        {
            talnetBackUp.animation.Play("TalnetUp2");
            talnetBackDown.animation.Play("TalnetDown2");
        }
    }

    public virtual void ShowTalnetGUI()
    {
        ptrTalnetManager.Show(0);
        ptrTalnetManager.InitTalnet();
    }

    public virtual SubLevel GetCurSubLevel()
    {
        // Valid only after LoadLevel has set curLevel; at -1 the array index is out of range.
        return (SubLevel)level[curLevel].GetComponent(typeof(SubLevel));
    }

    /// <summary>
    /// 显示攻击用按钮
    /// </summary>
    public virtual void ShowAttackGUI()
    {
        if (attackGUI != null)
        {
            // Re-enables the attack GUI renderers, refreshes skill energy from the cannon, and
            // returns the pause and fire buttons to NORMAL. The stone entrance, if shown, goes to
            // toggle state 0.
            Component[] compenents = attackGUI.GetComponentsInChildren(typeof(MeshRenderer));
            foreach (MeshRenderer com in compenents)
            {
                com.enabled = true;
            }
            SkillManager ptrManager = (SkillManager)skillsGUI.GetComponent(typeof(SkillManager));
            ptrManager.UpdateEnergy(cannonData.GetData().curEnergy);

            UIButton btn = (UIButton)pause.GetComponent(typeof(UIButton));
            btn.SetControlState(UIButton.CONTROL_STATE.NORMAL);

            compenents = fires.GetComponentsInChildren(typeof(UIButton));
            foreach (UIButton ub in compenents)
            {
                ub.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            }
            if (entrance.active == true)
            {
                UIStateToggleBtn ptrEntrance = (UIStateToggleBtn)entrance.GetComponent(typeof(UIStateToggleBtn));
                ptrEntrance.SetToggleState(0);
            }
        }
    }
    /// <summary>
    /// 隐藏攻击用按钮
    /// </summary>
    public virtual void HideAttackGUI()
    {
        if (attackGUI != null)
        {
            // 刷新能量宝石面板
            int state = ptrProperty.GetState();
            if ((state % 2) == 1)
                ptrProperty.Toggle();

            Component[] compenents = attackGUI.GetComponentsInChildren(typeof(MeshRenderer));
            foreach (MeshRenderer com in compenents)
            {
                com.enabled = false;
            }
            compenents = skillsGUI.GetComponentsInChildren(typeof(UIButton));
            foreach (UIButton ub in compenents)
            {
                ub.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
            UIButton btn = (UIButton)pause.GetComponent(typeof(UIButton));
            btn.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            
            compenents = fires.GetComponentsInChildren(typeof(UIButton));
            foreach (UIButton ub in compenents)
            {
                ub.SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
            if (entrance.active == true)
            {
                UIStateToggleBtn ptrEntrance = (UIStateToggleBtn)entrance.GetComponent(typeof(UIStateToggleBtn));
                // ShowAttackGUI returns the entrance from this state 3 back to 0.
                ptrEntrance.SetToggleState(3);
            }
        }
    }

    public virtual void GetGem()
    {
        // Restarts the 1-second timer Update uses to hide the getEnergy objects; the sound plays
        // only when PlayerData.Audio is 1.
        isGetEnergy = true;
        getEnergyTimer = 0;

        if (PlayerData.Audio == 1)
            gemObjects[0].gameObject.audio.Play();
        
        for (int i = 0; i < getEnergy.Length; ++i )
            getEnergy[i].active = true;
    }	
}
