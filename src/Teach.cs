/*
 * Step-by-step tutorial driven by the static stage counter. Init sets stage 0 and hides the
 * gameplay UI, and each NextStep call raises stage and shows or hides the groups for that step;
 * stage 11 restores normal play. Update advances steps on timers: a tip stays up for lag seconds,
 * then a tap or touch release calls NextStep. The move step cycles through control modes through
 * ToTechMove_B, and the fire step waits lag seconds after the fire tap. Other classes call in
 * through hooks such as TapFireButton, TeachInjection and TeachShield, and Shoot reads stage.
 */
using UnityEngine;
using System;

//新手引导
[System.Serializable]
public class Teach : MonoBehaviour {
	/// <summary>
	/// Static, so other classes such as Shoot can read the current step; it stays -1 until Init
	/// sets it to 0.
	/// </summary>
	public static int stage = -1;	// 当前步骤
	
	public GameObject ItemGroup;	
	public GameObject moveGroup;	// 移动引导组
	public GameObject fireGroup;
	public GameObject InjectionGroup;	// 注射引导组
	public GameObject shieldGroup;	// 无敌引导组
	public GameObject TimeStopGroup;	// 怪物暂停移动引导组
	public GameObject DoubleGroup;	// 双倍炮弹引导组
	public GameObject AtomicBombGroup;	// 全屏炸弹引导组
	
	public GameObject PropertyEntranceGroup;	// 道具入口引导组
	
	public GameObject energyGroup;
	
	
	public GameObject tips;	// 说明框文字
	public GameObject nextTip;
	public SpriteText tipAside;

	public MonsterManager ptrTeachMonsterManager;
	public SkillManager ptrSkillManager;
	public Cannon_Player ptrCannon;
	
	public GameObject monsterManager;
	
	public GameObject progress;
	public UIButton fire;
	public UIButton NextStepButton;
	
	public UIButton injection;
	public UIButton shield;
	
	public UIButton pause;
	
	public SpriteText injectionDesc;
	public SpriteText energyDesc;
	public GameObject injectionDesc_CN;	// 注射技能中文描述
	public GameObject shieldDesc_CN;	// 无敌技能中文描述
	public SpriteText shieldDesc;
	
	private string firstAside = "You just got this powerful cannon and surely\nneed some practice to control it.";	// 提示语
	private string secAside = "Let's start with MOVE!";					// 提示语
	private string thirdAside = "Good job! Now control the cannon to fire\nat the mosnter.";	// 提示语
	private string forthAside = "Excellent! Now you have a skill. It's great\nfor killing large amount monsters.";	// 提示语
	private string fifthAside = "Nice! Now you have a second skill. It can\nprotect you from monsters' attack.";	// 提示语
	private string sixthAside = "Now kill the Scourge army which wants\nto destory our home.";						// 提示语
	
	private bool waitTap = false;
	
	/// <summary>
	/// Seconds a tip shows before a tap is accepted; it is also how long the fire step waits after
	/// the fire tap.
	/// </summary>
	private float lag = 2;	// 话语间隔时间
	private bool showTip;	// 是否显示说明框
	
	private bool moveTeach;	// 移动引导
	private bool fireTeach;	// 射击引导
	private bool energyTeach;	// 能量引导
	
	private float timer;	// 计时器
	/// <summary>
	/// Kills left in the injection step; TeachInjection advances the tutorial when this reaches
	/// zero.
	/// </summary>
	private int injectionMonsterNum;	// 小怪数目
	
	/// <summary>
	/// Sub-step of the move lesson: 0 is tap mode, 1 is tilt mode, 2 is choosing a mode, and 3
	/// finishes; ToTechMove_B raises it.
	/// </summary>
	private int bToTechMove_B=0;
	
	/// <summary>
	/// Time the current move sub-step began; the next-step button appears NextStepButtonLag seconds
	/// after it.
	/// </summary>
	private float NextStepButtonTimer;
	private float NextStepButtonLag =1;
	
	public GameObject GO_MainCamera;
	private MainCamera MainCameraScript;
	public GameObject Acceleration;
	private AccelerationScript kScript;
	public SpriteText MoveTips;
	
	public UIRadioBtn ControlMode_Joystick; 
	public UIRadioBtn ControlMode_Acceleration;
	
	public virtual void Init() {
		stage = 0;		
		bToTechMove_B = 0;
		progress.SetActiveRecursively(false);
		injection.gameObject.active = false;
		NextStepButton.gameObject.active = false;
		shield.gameObject.active = false;
		pause.gameObject.active = false;
		fire.gameObject.active = false;
		
		ItemGroup.SetActiveRecursively(false);
		TimeStopGroup.SetActiveRecursively(false);
		DoubleGroup.SetActiveRecursively(false);
		AtomicBombGroup.SetActiveRecursively(false);
		PropertyEntranceGroup.gameObject.active = false;
		
		tips.SetActiveRecursively(true);
		tipAside.Text = firstAside;
		showTip = true;
		injectionMonsterNum = 3;
		ptrSkillManager.TeachInjection();
		ptrSkillManager.TeachShield();
		
		// Components are looked up by name; either reference may stay null, and later calls check
		// before using them.
		if (Acceleration) kScript = (AccelerationScript)Acceleration.GetComponent("AccelerationScript");
		if (GO_MainCamera) {
			MainCameraScript = (MainCamera)GO_MainCamera.GetComponent("MainCamera");
			Joystick();
		}
	}
	
	public virtual void NextStep() {
		// stage is raised before the switch, so case n holds the setup for entering step n; values
		// past 11 match no case and change nothing.
		stage ++;
		
		switch(stage) {
			case 1:
				SubLevelManager subLevel = GobalGameObjects.GetAt((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent<SubLevelManager>();
				// The first step saves through the sublevel manager.
				subLevel.Save();
				lag = 1;
				tipAside.Text = secAside;
				nextTip.active = false;
				showTip = true;
				return;
				
			case 2:
				tips.SetActiveRecursively(false);
				nextTip.active = false;
				// The move lesson begins here; Update drives it once TouchMoveZone sets moveTeach.
				moveGroup.SetActiveRecursively(true);
				NextStepButton.gameObject.active = false;
				NextStepButtonTimer = Time.time;
				break;
				
			case 3:
				moveGroup.SetActiveRecursively(false);
				fireGroup.SetActiveRecursively(true);
				fire.gameObject.active = true;
				break;
				
			case 4:
				fireGroup.SetActiveRecursively(false);
				tips.SetActiveRecursively(true);
				lag = 2;
				tipAside.Text = thirdAside;
				nextTip.active = false;
				showTip = true;
				break;
			case 5:
				tips.SetActiveRecursively(false);
				nextTip.active = false;
				ptrTeachMonsterManager.Teach_Shoot();
				break;
				
			case 6:
				tips.SetActiveRecursively(true);
				lag = 2;
				tipAside.Text = forthAside;
				nextTip.active = false;
				showTip = true;
				break;
				
			case 7:
				tips.SetActiveRecursively(false);
				nextTip.active = false;
				injection.gameObject.active = true;
				InjectionGroup.SetActiveRecursively(true);
				injectionDesc.Text = UnityEngine.Color.green + "Injection\n" + UnityEngine.Color.white + "100% increased attack\nspeed for 4 sec.\nCosts 30 energy.";
				ptrTeachMonsterManager.Teach_Injection();
				// Fire stays disabled during the injection step until TapInjectionButton
				// re-enables it.
				fire.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				break;
			case 8:
				tips.SetActiveRecursively(true);
				lag = 2;
				tipAside.Text = fifthAside;
				nextTip.active = false;
				showTip = true;
				// Calls InitHpMp on the cannon before the shield step.
				ptrCannon.InitHpMp();
				energyGroup.SetActiveRecursively(false);
				break;
			case 9:
				tips.SetActiveRecursively(false);
				nextTip.active = false;
				shield.gameObject.active = true;
				injection.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				shield.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				ptrTeachMonsterManager.Teach_Shield();
				// All three buttons stay disabled until TeachShield enables the shield button.
				fire.SetControlState(UIButton.CONTROL_STATE.DISABLED);
				break;
			case 10:
				tips.SetActiveRecursively(true);
				lag = 2;
				tipAside.Text = sixthAside;
				nextTip.active = false;
				showTip = true;
				break;
			case 11:	// 结束新手引导
				tips.SetActiveRecursively(false);
				tips.SetActiveRecursively(false);
				nextTip.active = false;
				ptrCannon.InitHpMp();
				injection.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				fire.SetControlState(UIButton.CONTROL_STATE.NORMAL);
				// Step 11 ends the tutorial: it restores the buttons, shows progress, pause and
				// the monster manager, and shows the item groups whose PlayerData counters are at
				// least 1.
				progress.SetActiveRecursively(true);
				pause.gameObject.active = true;
				monsterManager.active = true;
				
				ItemGroup.SetActiveRecursively(true);
				if (PlayerData.Talnet_TimeStop >= 1) TimeStopGroup.SetActiveRecursively(true);
				if (PlayerData.Talnet_Dobule >= 1) DoubleGroup.SetActiveRecursively(true);
				if (PlayerData.Talnet_AtomicBomb >= 1) AtomicBombGroup.SetActiveRecursively(true);
				if (PlayerData.Prop_Get >= 1) PropertyEntranceGroup.gameObject.active = true; 
				break;
		}
	}
	
	public virtual void TouchMoveZone() {
		moveTeach = true;
		// This lag of 4 carries into the fire step, where Update waits that long after the fire
		// tap, until step 4 sets lag back to 2.
		lag = 4;
	}
	
	public virtual void TapFireButton() {
		fireTeach = true;
	}
	
	public virtual void TeachFireEnd() {
		NextStep();
	}
	
	public virtual void TapInjectionButton() {
		fire.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		InjectionGroup.SetActiveRecursively(false);
		
		energyTeach = true;
		energyGroup.SetActiveRecursively(true);
		energyDesc.Text = "Skills cost energy.\nYou can get it\nfrom monsters\nwhen they dead.";
	}
	
	public virtual void TeachInjection() {
		injectionMonsterNum --;
		// Each call counts one kill; starting from 3, the third call calls NextStep.
		if (injectionMonsterNum == 0) NextStep();
	}
	
	
	public virtual void TapShieldButton() {
		MonsterManagerFather ptrMonsterManger = GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent<MonsterManagerFather>();
		ptrMonsterManger.Pause(false);
		// Restores the time scale that TeachShield froze, then advances one step.
		Time.timeScale=1;
		shieldGroup.SetActiveRecursively(false);
		NextStep();
	}
	
	public virtual void TeachShield() {
		shield.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		shieldGroup.SetActiveRecursively(true);
		shieldDesc.Text = UnityEngine.Color.green + "Cloak Clock\n" + UnityEngine.Color.white + "Ancient Chinese Kung Fu.\nMakes you invincible\nfor 5 sec.\nCosts 40 energy.";
		MonsterManagerFather ptrMonsterManger = GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent<MonsterManagerFather>();
		ptrMonsterManger.Pause(true);
		// A time scale of 0 makes Time.deltaTime zero, so the timers in Update stop until
		// TapShieldButton restores it.
		Time.timeScale=0;
	}
	
	public virtual void Update() {
		// timer still counts here, but ToTechMove_B moves the sub-steps forward, not timer.
		if (moveTeach) {	// 开始计数移动时间
			timer += Time.deltaTime;
		if(bToTechMove_B==0)
		{
				// The next-step button appears only after NextStepButtonLag seconds since the
				// sub-step began.
				if (Time.time>(NextStepButtonTimer+NextStepButtonLag)) NextStepButton.gameObject.active = true;
				MoveTips.Text = "\t\t\t\tControl Mode I:\nTap DARK ZONE in a DIRECTION to move";
		}
			
		if(bToTechMove_B==1)
		{
				moveGroup.SetActiveRecursively(false);
				
				MoveTips.gameObject.active = true;
				NextStepButton.gameObject.active = false;
		
				if (Time.time>(NextStepButtonTimer+NextStepButtonLag)) NextStepButton.gameObject.active = true;
				MoveTips.Text = "Control Mode II:\nTilt to move";
		}
		if(bToTechMove_B==2)
		{
				NextStepButton.gameObject.active = false;				
				ControlMode_Joystick.gameObject.active = true;
				ControlMode_Acceleration.gameObject.active = true;
		
				if (Time.time>(NextStepButtonTimer+NextStepButtonLag)) NextStepButton.gameObject.active = true;
				MoveTips.Text = "Select your favourite mode";
		}
		if(bToTechMove_B==3)
		{
				ControlMode_Joystick.gameObject.active = false;
				ControlMode_Acceleration.gameObject.active = false;
				
				// Sub-step 3 ends the move lesson and calls NextStep, moving from step 2 to step
				// 3.
				moveTeach = false;
				NextStep();
				timer = 0;
				NextStepButton.gameObject.active = false;
		}

		}
		
		// Set by TapFireButton, which Shoot calls during stage 3; after lag seconds it advances to
		// step 4.
		if (fireTeach) {
			timer += Time.deltaTime;
			if (timer > lag) {
				fireTeach = false;
				NextStep();
				timer = 0;
			}
		}
		
		if (energyTeach) {
			timer += Time.deltaTime;
			// The energy hint hides itself after 5 seconds without changing the stage.
			if (timer > 5) {
				energyTeach = false;
				timer = 0;
				energyGroup.SetActiveRecursively(false);
			}
		}
		
		// timer is shared by every branch here; if more than one flag is set, each adds deltaTime
		// in the same frame.
		if (showTip) {
			timer += Time.deltaTime;
			if (timer > lag) {
				waitTap = true;
				showTip = false;
				timer = 0;
				// After lag seconds the next-tip marker shows, and waitTap starts accepting a tap.
				nextTip.active = true;
			}
		}
		
		
		if (waitTap) {
			if (Application.isEditor) {
				// In the editor a mouse press advances; on a device, a touch that ends or is
				// canceled does, at most once per frame.
				if (Input.GetButtonDown("Fire1")) {
					waitTap = false;
					NextStep();
				}
			}
			
			else {
				int nCount = Input.touchCount;
				Touch touch;
				
				for(var i=0;i<nCount;i++)
				{
					touch=Input.GetTouch (i);
					if(touch.phase==TouchPhase.Ended ||
			   				touch.phase==TouchPhase.Canceled)
					{
						waitTap = false;
						NextStep();	
						break;
					}
				}
			}
		}
		
		
	}
	
	// 引导模式退出
	public virtual void Retry() {
		// Calls Retry on the monster manager, then deactivates its object.
		MonsterManager mm = monsterManager.GetComponent<MonsterManager>();
		mm.Retry();
		monsterManager.active = false;
	}
	
	public virtual void ToTechMove_B() {
		// Each call moves the move lesson one sub-step and restarts the button delay; sub-step 1
		// switches to tilt control and sub-step 2 back to joystick.
		bToTechMove_B++;
		NextStepButtonTimer = Time.time;
		if (bToTechMove_B==1)
		{
			Position_01();
		}
		if (bToTechMove_B==2)
		{
			Joystick();
		}
	}
	
	public virtual void Position_01() {
		 // Saves the tilt position under the Position preference key, then applies it through the
		 // accelerometer script and camera if Init found them.
		 PlayerPrefs.SetInt("Position",1);
		 if (kScript) kScript.SetAccelerationPosition(1); 
		 if (MainCameraScript) MainCameraScript.SetControlMode("Acceleration");
		 return;
	}
	
	public virtual void Position_02() {
		PlayerPrefs.SetInt("Position",2);
		 if (kScript) kScript.SetAccelerationPosition(2); 
		 if (MainCameraScript) MainCameraScript.SetControlMode("Acceleration");
		 return;
	}
	
	public virtual void Joystick() {
		 if (MainCameraScript) MainCameraScript.SetControlMode("Joystick");
	}	
}
