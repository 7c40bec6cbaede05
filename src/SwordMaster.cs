/*
 * Drives a boss through a scripted entry, fighting, special skills and death. SetTrack places it
 * on a track and Start picks the next node or the gate as its destination. Fight or SkipMovie
 * switches it to Attack, after which Update alternates between wandering through WanderManager,
 * standing after a throw, and a timed mirror phase. Attacked subtracts damage and, at 80, 60, 40
 * and 20 percent of HP, starts the mirror or wanjian skill once each. DestroyModel removes the
 * mirrors, swords and wander point it created.
 */
using UnityEngine;

[System.Serializable]
public class SwordMaster : MonoBehaviour
{
	public float HP;
	public float speed;					//非追击时的移动速度
	public float moveSpeed;				//追击时的移动速度
	public float gravity = 9.8f;			//引力加速度
	public float attackRange;				//可攻击的距离
	public float attack;					//单次扔剑攻击对城门的伤害值

	//put weapon prefab here
	public Transform bulletPrefab;			//子弹预设
	public Transform swordPrefab;			//超炫剑炸弹
	public Transform flashPrefab;			//镜面技能闪屏特效

	public GameObject shadow;				//阴影（影分身还需要关闭阴影）
	
	//动作音乐AudioClip
	public AudioClip attackedSound;
	public AudioClip mirrorSound;
	public AudioClip deadSound;				//剑圣死亡时播放音效

	//当前路径点，有路径时使用
	private int trackIndex = 0;
	
	//剑圣状态
	private BossState state = BossState.Drama;
	
	//现在的目的地点
	private Transform destination;
	
	//剑圣攻击的目标
	private Transform attackTarget;
	
	//移动方向
	private Vector3 moveDirection;
	
	//track组件
	private Track trackScript;
	
	private GameObject track;			//轨道可坐标
	
	/// <summary>
	/// Set to HP in Start; Attacked reports curHP/HP.
	/// </summary>
	private float curHP;				//BOSS所剩血量
	
	private Transform bulletPoint;		//子弹发射点
	private CharacterController controller;
	private Weapon ptrWeapon;			//剑圣手上的剑
	
	//血量
	private HPTextControl ptrHPText;
	
	//随机游走管理
	private WanderManager ptrWanderManager;

	//镜面技能
	private bool isMirroring = false;
	private GameObject mirrorPoint;
	/// <summary>
	/// Object named SwordMasterMirrorManager; its MonsterManager creates and clears the mirror
	/// copies.
	/// </summary>
	private GameObject bladeMasterMirrorManager;
	
	//攻击计时器，剑圣攻击时重置为0
	private float attackTimer = 0;
	
	//剑圣攻击时间间隔
	private float attackInterval = 5;
	
	//镜面怪物技能计时器
	private float mirrorTimer = 0;
	
	//镜面怪物的存在时间
	private float mirrorLasts = 10;
	
	//超炫剑技能计时器
	private float millionsSwordTimer = 0;
	
	//超炫剑执行时间
	private float millionsSwordTime = 30;
	
	//正在扔剑
	private bool bStand = false;
	
	//扔剑结束后站立最长时间
	public float standTimeMax;
	
	//扔剑结束后站立最短时间
	public float standTimeMin;
	
	//扔剑结束后，站立计时器
	private float standCounter;
	
	//扔剑结束后站立时间
	private float standTime;
	
	//随机游走驻留目的地
	private GameObject wanderDest;
	
	//上一次的状态
	private BossState lastState;
	
	//事件指示器
	private bool eventOn80 = false;
	/// <summary>
	/// Each flag is set once its threshold is crossed, so the event never repeats, even when its
	/// animation was skipped.
	/// </summary>
	private bool eventOn60 = false;
	private bool eventOn40 = false;
	private bool eventOn20 = false;
	
	//用于Clear的Transform数组
	private UnityScript.Lang.Array swords = new UnityScript.Lang.Array();
	
	/// <summary>
	/// Returns early when dead or already stopped, so lastState is never overwritten with TimeStop.
	/// </summary>
	public virtual void TimeStop()
	{
		//此状态下不能被TimeStop
		if(state == BossState.Dead || state == BossState.TimeStop)
		{ return; }
		
		//暂停动画
		lastState = state;
		state = BossState.TimeStop;
		// Speed 0 freezes every clip, and Update returns early in this state, so the boss stands
		// still.
		foreach(AnimationState _state in animation)
			{_state.speed = 0;}
	}
	
	public virtual void TimeResume()
	{
		//继续播放
		if(state != BossState.TimeStop)
		{ return; }
		state = lastState;
		foreach(AnimationState _state in animation)
			{_state.speed = 1;}
	}
	
	/// <summary>
	/// Changes only animation speed, not state. It is ignored during TimeStop so that unpausing
	/// cannot restart clips TimeStop froze.
	/// </summary>
	public virtual void Pause(bool @bool)
	{
		if(state == BossState.TimeStop)
		{ return; }
		float speedValue;
		if(@bool) {speedValue = 0;}
		else {speedValue = 1;}
		foreach(AnimationState _state in animation)
			{_state.speed = speedValue;}
	}
	// Use this for initialization
	public virtual void Start () 
	{
		// 创建随机游走驻留点游戏对象
		wanderDest = new GameObject();

		// SetTrack must run before Start for the track to be used. It has already advanced
		// trackIndex to 1, so destination becomes the second node; with fewer than two nodes or no
		// track, the gate (global object 5) is the destination.
		curHP = HP;
		//获取城门Transform，移动到Start函数，使剑圣启动时即可获取城门位置
		attackTarget = GobalGameObjects.GetAt(5).transform;
		//最终的目的地设置
		if(trackScript != null && trackScript.monsterTrack.Length > 1)
			{destination = trackScript.monsterTrack[trackIndex].transform;}
		else
			{destination = attackTarget;}
		bladeMasterMirrorManager = GameObject.Find("SwordMasterMirrorManager");
		controller = (CharacterController)this.gameObject.GetComponent(typeof(CharacterController));
		
		ptrHPText = (HPTextControl)GobalGameObjects.GetAt(9).GetComponent(typeof(HPTextControl));
		
		//获取子弹发射点
		Component[] comps = this.gameObject.GetComponentsInChildren(typeof(Transform));
		// Searches the whole hierarchy, this object included, and keeps the first match.
		for(int i=0; i<comps.Length; i++)
		{
			if(comps[i].name == "BulletPoint")
				{bulletPoint = (Transform)comps[i]; break;}
		}	
		ptrWanderManager = (WanderManager)GetComponent(typeof(WanderManager));
	}
	
	//移动
	void Move()
	{
		// Returns without moving when exactly at the destination. In Attack the boss turns toward
		// its heading and moves at moveSpeed; otherwise it keeps its rotation and moves at speed.
		animation.Play("walk");
		//计算移动方向
		moveDirection = destination.position - transform.position;
		if(moveDirection == Vector3.zero)
			{return;}
		//归一化
		moveDirection = moveDirection.normalized;
		//需要移动的距离
		Vector3 moveDistance;
		if(state == BossState.Attack)
		{
			transform.rotation = Quaternion.LookRotation(moveDirection, Vector3.up);
			moveDistance = moveDirection * moveSpeed * Time.deltaTime;	
		}
		else
			{moveDistance = moveDirection * speed * Time.deltaTime;}
		//移动，很自然的等待attack结束后再改变方向
		controller.Move(moveDistance);
	}
	
	//更新状态
	public virtual void Update () 
	{
		if(state == BossState.Dead || state == BossState.TimeStop) {return;}
		
		// 剑圣扔剑姿态
		if(bStand)
		{
			// The standing counter only advances in Attack; when standTime passes, the next frames
			// resume wandering.
			if(state == BossState.Attack)
			{
				standCounter += Time.deltaTime;
				if(standCounter > standTime)
				{
					bStand = false;
					standCounter = 0;
				}
			}
		}
		// 处于镜面姿态
		else if (isMirroring)
		{
			// 镜面技能存在的时间，时间到则停止
			mirrorTimer += Time.deltaTime;
			// After mirrorLasts seconds (10) the copies are cleared and the normal branch takes
			// over.
			if (mirrorTimer > mirrorLasts)
			{
				MonsterManager script = (MonsterManager)bladeMasterMirrorManager.GetComponent(typeof(MonsterManager));
				script.Clear();
				isMirroring = false;
				mirrorTimer = 0;
			}
			//扔剑攻击影分身
			attackTimer += Time.deltaTime;
			// Every attackInterval (5 s) the boss throws unless wanjian is playing; the timer
			// resets either way.
			if(attackTimer > attackInterval)
			{
				if(!animation.IsPlaying("wanjian"))
				{
					animation.Play("atk_Master");
				}
				attackTimer = 0;
			}
			
		}
		//剑圣静止
		else
		{
			//播放特殊动画时，剑圣不移动
			if(animation.IsPlaying("wanjian") || animation.IsPlaying("shake"))
				{return;}
			
			if(state == BossState.Attack)
			{
				// Element 0 is a flag and element 1 a position. While the flag is false the boss
				// walks toward destination; when it is true the position is copied into the
				// reusable wanderDest object, which becomes the new destination.
				UnityScript.Lang.Array isWandDest = ptrWanderManager.GetDestination();
				
				//开始随机游走
				if(!(bool)isWandDest[0])
				{
					//移动
					Move();
			  
					//计算到目的地的距离
					float singleStep = moveSpeed * Time.deltaTime;
					float distanceToAttackTarget = Vector3.Distance(destination.position, transform.position);
			
					// Arrival means one more step would pass the destination: at moveSpeed 20 and
					// 0.02 s per frame the step is 0.4, so it arrives within 0.4 units.
					if(singleStep > distanceToAttackTarget)
					{
						//面朝玩家
						Vector3 target = attackTarget.position-transform.position;
						// Zeroing y keeps the turn around the vertical axis only.
						target.y = 0;
						transform.rotation = Quaternion.LookRotation(target, Vector3.up);
						//到达游走营地
						ptrWanderManager.Arrive();
				
						//播放动画“扔剑”
						animation.Play("atk_Master");
						
						// Update's standing branch holds the boss here for a random time between
						// standTimeMin and standTimeMax.
						bStand = true;
						//停留时间
						standTime = Random.Range(standTimeMin, standTimeMax);
					}
				}
				else
				{				
					Transform dest = wanderDest.transform;
					dest.position = (Vector3)isWandDest[1];
					destination = dest;
				}
			}
		}	
	}
	
	//实现死亡函数
	public virtual void Dead()
	{
		//死亡时取消时间暂停
		TimeResume();
		
		// TimeResume above has already restored animation speeds if the boss was frozen, so
		// die_Master actually plays. The Dead state then makes Update, TimeStop and Attacked
		// ignore the boss.
		trackIndex = 0;
		
		//剑圣的状态
		state = BossState.Dead;
		
		//播放剑圣死的动画
		animation.Play("die_Master");
		
		//删除影子
		Destroy(shadow);
		
		//播放剑圣死亡音效
		if(deadSound != null && PlayerData.Audio == 1)
		{ audio.PlayOneShot(deadSound); }
	}
	
	//清除超炫剑
	public virtual void ClearMillionSword()
	{
		// Destroys only swords still in the list; MillionsSwords empties the list once it launches
		// them.
		foreach(object sword in swords)
		{
			if((sword as Transform) != null)
				{Destroy((sword as Transform).gameObject);}
		}
	}
	
	//销毁模型
	public virtual void DestroyModel()
	{
		// Mirrors are cleared and their manager unregistered before the boss itself is destroyed.
		MonsterManager script = (MonsterManager)bladeMasterMirrorManager.GetComponent(typeof(MonsterManager));
		script.Clear();
		
		MonsterManagerFather manager = (MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
		manager.Remove(bladeMasterMirrorManager);
		
		ClearMillionSword();
		
		//删除随机游走营地
		if(wanderDest != null)
			{Destroy(wanderDest);}
		
		//删除怪物
		Destroy(this.gameObject);
	}
	
	//设置路径
	public virtual void SetTrack(GameObject trackGroup)
	{
		//获取Track组件
		track = trackGroup;
		// A valid track puts the boss on node 0 and leaves trackIndex at 1 for Start.
		trackScript = (Track)track.GetComponent(typeof(Track));
		//判断路径组是否为空
		if(trackScript == null) {return;}
		//查看路径组中是否有结点
		if(trackScript.monsterTrack.Length > 0)
		{
			//设置剑圣的开始位置
			transform.position = trackScript.monsterTrack[trackIndex].transform.position;
			transform.rotation = trackScript.monsterTrack[trackIndex].transform.rotation;

			//使num指向序列中的下一个结点
			trackIndex++;
		}
	}
	
	//获取开始时出生点函数
	public virtual Transform GetBirthTransform()
	{
		return(transform);
	}
	
	//剑圣的攻击函数，剑影分身也调用该函数
	public virtual void Attack () 
	{
		//创建子弹
		Transform bullet = (Transform)Instantiate(bulletPrefab, bulletPoint.position, Quaternion.identity);
		((MonsterBullet)bullet.GetComponent(typeof(MonsterBullet))).Init(bulletPoint.position, attackTarget.position, attack);
	}
	
	//剑圣受到攻击的方法
	public virtual UnityScript.Lang.Array Attacked(float damValue)
	{
		//两个返回值：Boss血量比，是否死亡
		var HP_Ratio = new UnityScript.Lang.Array();
		
		//HP比
		var HPRatio = curHP / HP;
		// When the boss is already dead, this pre-damage ratio is what is returned.
		HP_Ratio[0] = HPRatio;
		
		//剑圣已死
		if(state == BossState.Dead)
		{
			HP_Ratio[1] = false;
			return(HP_Ratio);
		}
		
		//剑圣受伤
		if(attackedSound != null && PlayerData.Audio == 1)
			{audio.PlayOneShot(attackedSound);}
		
		//剑圣掉血
		curHP -= damValue;
		
		//计算并返回血量
		HPRatio = curHP / HP;
		// With HP 1000, a 150 hit from full leaves 850 and a ratio of 0.85.
		HP_Ratio[0] = HPRatio;
		
		//减血提示
		ptrHPText.ReduceHPOnUI(this.transform, (int)damValue);
		Vector3 direction;
		//计算是否出发特殊事件
		if(curHP <= HP * 0.8f && !eventOn80)
		{
			//释放分身
			//是否在爆炸动画期间
			if(!animation.IsPlaying("wanjian"))
			{
				// Shake and mirroring only start when wanjian is not playing, but the flag below
				// is set either way.
				animation.Play("shake");
				isMirroring = true;
				//发出释放分身音效
				if(mirrorSound != null && PlayerData.Audio == 1)
					{audio.PlayOneShot(mirrorSound);}
			}
			eventOn80 = true;
		}
		if(curHP <= HP * 0.6f && !eventOn60)
		{
			// One hit can cross several thresholds in a single call. At HP 1000, a 300 hit from
			// 850 leaves 550, so the 80% block starts shake and mirroring and then this block
			// plays wanjian.
			direction = attackTarget.position-transform.position;
			direction.y = 0;
			transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
			animation.Play("wanjian");
			eventOn60 = true;
		}
		if(curHP <= HP * 0.4f && !eventOn40)
		{
			if(!animation.IsPlaying("wanjian"))
			{
				animation.Play("shake");
				isMirroring = true;
			}
			eventOn40 = true;
		}
		
		if(curHP <= HP * 0.2f && !eventOn20)
		{
			direction = attackTarget.position-transform.position;
			direction.y = 0;
			transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
			animation.Play("wanjian");
			eventOn20 = true;
		}
	
		//剑圣死了，则停止攻击
		if(curHP <= 0)
		{
			//调用死亡函数
			Dead();
			// Only the killing hit returns true; later hits meet the Dead check and return false.
			HP_Ratio[1] = true;
			return(HP_Ratio);
		}
		HP_Ratio[1] = false;
		return(HP_Ratio);
	}
	
	//剑圣开打！
	public virtual void Fight()
	{
		// Clearing bStand lets Update go straight to wandering; the WanderManager is fetched here
		// if Start has not run yet.
		bStand = false;
		state = BossState.Attack;
		animation.Play("walk");
		if(ptrWanderManager == null)
			ptrWanderManager = (WanderManager)GetComponent(typeof(WanderManager));
		ptrWanderManager.StartWnader(1);
	}
	
	//实现镜面技能
	public virtual void Mirror()
	{
		//随机产生3个中任意一个轨道的传送门	
		var trackNumber = Random.Range(0, 3);
		// Random.Range with ints excludes the upper bound, so one of global objects 17, 18 or 19
		// is used.
		var randTrack = GobalGameObjects.GetAt(17 + trackNumber);
		Track script = (Track)randTrack.GetComponent(typeof(Track));
		//移动剑圣到镜面点位置	
		transform.position = script.monsterTrack[0].transform.position;
		transform.rotation = script.monsterTrack[0].transform.rotation;
		//随机产生镜面剑圣
		MonsterManager script2 = (MonsterManager)bladeMasterMirrorManager.GetComponent(typeof(MonsterManager));
		// Existing copies are cleared before new ones are made on the chosen track number.
		script2.Clear();
		script2.CreateSwordMasterMirror(trackNumber);

		//播放动画“拔剑”
		animation.Play("atk_Master");
	}
	
	//实现超炫剑技能
	public virtual void MillionsSwords()
	{
		// Each sword is launched and the list is emptied, so ClearMillionSword no longer destroys
		// them.
		foreach(object sword in swords)
		{
			Sword swordScipt = (Sword)((sword as Transform).gameObject).GetComponent(typeof(Sword));
			swordScipt.Launch();
		}
		swords.Clear();
	}
	
	//创建swords对象
	public virtual void CreateMillionsSwords()
	{
		//准备存放剑的数组
		swords = new UnityScript.Lang.Array();
		
		//发射点
		var origin = transform.position;
		// Five swords, 35 above and 20 along world z from the boss: one at the centre, then pairs
		// at x ±15 and ±30.
		origin.y += 35;
		origin.z += 20;
		
		//创建剑
		for(var i = 0; i < 3; i++)
		{
			var left = origin;
			left.x -= (15 * i);
			var right = origin;
			right.x += (15 * i);
			if(i == 0)
			{
				var front = Instantiate(swordPrefab, origin, Quaternion.identity); 
				swords.Add(front);
			}
			else
			{
				var leftSword = Instantiate(swordPrefab, left, Quaternion.identity);
				var rightSword = Instantiate(swordPrefab, right, Quaternion.identity);
			
				swords.Add(leftSword);
				swords.Add(rightSword);
			}
		}
	}
	
	//创建闪屏对象
	public virtual void FlashDown()
	{
		// World-space offset from the boss; the flash is then turned toward the main camera.
		var offset = new Vector3(-7, 28, 0);
		Transform flash = (Transform)Instantiate(flashPrefab, transform.position + offset, Quaternion.identity);
		flash.LookAt(Camera.main.transform);
	}
	
	//剑圣死亡的时候，拿起他手上的剑
	public virtual void GetSword()
	{
		// Attaches the Weapon component's sword only if this object has one.
		ptrWeapon = (Weapon)gameObject.GetComponent(typeof(Weapon));
		if(ptrWeapon != null)
			{ptrWeapon.AttachWeapon();}
	}
	
	//剑圣出现
	public virtual void Appear()
	{
		animation.Play("appear");
	}
	
	//快进动画
	public virtual void SkipMovie()
	{
		animation.Play("walk");
		// Jumps to the last node of the track set by SetTrack, then enters the fight.
		int index = trackScript.monsterTrack.Length - 1;
		Transform endPos = trackScript.monsterTrack[index].transform;
		transform.position = endPos.position;
		transform.rotation = endPos.rotation;

		//动画结束，剑圣开始战斗
		state = BossState.Attack;
		//剑圣的剑出现
		GetSword();
		//剑圣攻击玩家
		Fight();
	}
	
	//播放攻击结束后的站立动画
	public virtual void EndAttack()
	{animation.Play("idle");}
} 
