/*
 * Drives one monster from spawn to death. It can show a birth effect, rise out of the ground in
 * two stages, walk or fly along track waypoints toward a slot handed out by a DestManager, attack
 * the cannon or the village when in range, and run away when HP drops low. Update is a state
 * machine over State, skipped entirely while time-stopped, dead or iced. TimeStop, Iced and Pause
 * all set animation speed and defer to one another, so one freeze is not undone by another's
 * release. Attacked lowers HP and calls Dead, which pays out score and energy, returns the
 * destination slot and hands off to MonsterDead or destroys the object.
 */
using UnityEngine;
using System;

/// Monsters Script
///     用于怪物预设体的行为
/// 使用说明
///     1、挂载到怪物预设体上
/// 特别注意
///     1、怪物预设体需要挂载CharacterController组件

[Serializable]
public class Monsters : MonoBehaviour {

	// 以下成员需要在Inspector面板进行设置

	public MonsterType monsterType = MonsterType.Ground;	// 怪物类型
	public int 		trackGroupIndex = 0;	// 绑定的轨道组的编号
	public float 	maxHP = 100;			// 怪物的最大生命值
	public float 	speed = 1;				// 怪物的移动速度
	public float 	gravity = 9.8f;			// 重力
	public float 	attackRange = 10;		// 攻击炮台的范围，一般是在骑士城堡附近
	public float 	attackVillageRange = 5;	// 攻击村庄的范围
	public float 	attack = 3;				// 攻击力
	public float 	attackInterval = 5;		// 攻击间隔
	public float 	birthTime = 2;			// 出生所需要的时间
	public float 	destroyEffectTime = 2.5f; // 摧毁出生特效所需要的时间
	public float 	raiseSpeed;				// 上升的速度
	public float 	stage1Height;			// 第一阶段的上升高度
	public float 	stage1StayTime;			// 第一阶段结束后的停留时间
	public float 	stage2Height;			// 第二阶段的上升高度
	public float 	energyValue = 10;		// 杀死怪物可以获得的能量
	public Transform bulletPrefab;			// 子弹的预设体
	public GameObject energyPrefab;			// 能量水晶的预设体
	public GameObject shadow;				// 怪物的影子
	public Transform birthEffectPrefab;		// 怪物出生特效
	public Transform towerEnergyPrefab;		// 塔的能量
	public bool		fromGround = false;		// 是否实现了升起
	public bool		attackVillage = false;	// 是否攻击村庄
	public bool 	isMirror = false; 		// 是否是镜子
	public bool		runAway = false;		// 是否溜走呢？
	public bool 	isBird = false;			// 是否燕子
	public int 		score = 0;				// 杀死怪物所获得的分数
	public float	runAwayValue = 0.2f; 	// 小于某个阈值便逃走
	public AudioClip[] attackedSound;		// 受击的声音数组
	public AudioClip birthSound; // 怪物出生时发出的声音

	// 内部成员

	private Vector3 runAwayDest;			// 逃走的目的地
	/// <summary>
	/// The monster starts in Stand, where Update does not move it and Attacked ignores damage,
	/// until Fight sets Walk.
	/// </summary>
	private State state = State.Stand;// 怪物的状态信息
	private float attackTimer; 		// 攻击计时
	private float curHP; 				// 当前生命值
	private Transform cannon; 		// 城堡炮台
	private Transform village; 		// 村庄
	/// <summary>
	/// SetTrack places the monster on waypoint 0 and leaves this at 1, so Start's first destination
	/// is waypoint 1.
	/// </summary>
	private int trackIndex = 0;				// 轨迹计数
	private Track trackScript; 	// 轨道组
	private GameObject track; 	// 轨道组
	private Vector3 moveDirection; 	// 移动方向
	private Vector3 curDirection; 	// 当前方向
	private Transform destination; 	// 目的地
	private Transform attackTarget;	// 攻击对象
	private Transform effect; 		// 特效
	private MonsterManager monsterManager; 	// 怪物管理器
	private bool fightWhenCalled = false; // 是否在出生之后就战斗
	private bool isIced = false;	// 是否结冰状态
	private float birthCounter = 0;	// 出生计数
	private bool isBirthing = true;	// 是否正在出生
	private bool birthOnce = true;	// 是否只创建一次
	private Transform birthEffect;	// 怪物出生的特效
	private float raiseCounter = 0;	// 上升动画计数器
	private bool stage1Arrive = false;	// 第一阶段是否上升完毕
	private float stayTimer = 0;		// 第一阶段结束后的计时器
	private float raiseHeight = 0;	// 上升的高度
	private float stageHeight = 0;	// 阶段高度
	private CharacterController controller; 	// 控制器

	// 外部引用

	private DestManager ptrDestManger;		// 终点管理器 
	private Weapon ptrWeapon; 		// 武器指针
	private HPTextControl ptrHPText; 	// HP文本
	private DeBuff ptrDebuff; 		// Debuff
	private Transform bulletPoint;	// 炮弹口
	private Score ptrScore;			// 计分系统
        /// <summary>
        /// Set only when entering TimeStop, and read back by TimeResume.
        /// </summary>
        private State lastState; // 暂停前的状态
	private bool hasRunAway = false;	// 是否已经溜走
	/// <summary>
	/// RiseAnimation adds 5 per second to this and stops rising once it passes 15.
	/// </summary>
	private float incremental = 0;	// 上升动画
	private bool canShoot = true;	// 是否可以开炮
	private bool teachShoot = false;	// 新手教学之射击初体验
	private bool teachInjection = false;	// 新手教学之注射初体验
	private bool teachShield = false;	// 新手教学之盾牌初体验

        public void TimeStop() {
          // Returning early when already stopped keeps lastState from being overwritten with
          // TimeStop.
          if (state == State.Dead || state == State.TimeStop) return;
          lastState = state;
          state = State.TimeStop;
          // When iced, animation speed is left alone, because Iced already holds it at 0 and
          // restores it itself.
          if (!isIced) {
            foreach (AnimationState aniState in animation) {
              aniState.speed = 0;
            }
          }
        }

        public void TimeResume() {
          if (state != State.TimeStop) return;
          state = lastState;
          if (!isIced) {
            foreach (AnimationState aniState in animation) {
              aniState.speed = 1;
            }
          }
        }

          // 处理和冰冻炮台相关的逻辑
        public void Iced(bool @bool) {
          isIced = @bool;
          float speed;
          // While time-stopped the animations stay at 0, but the flag still updates so TimeResume
          // knows whether to restart them.
          if (state != State.TimeStop) {
            if (isIced) speed = 0; else speed = 1;
            foreach (AnimationState aniState in animation) {
              aniState.speed = speed;
            }
          }
        }

	// 设置怪物是否暂停
	public void Pause(bool @bool)
	{
		// Pause yields to time stop and ice so that unpausing cannot restart animations those
		// freezes hold at 0. It changes only animation speed, never state.
		if (state == State.TimeStop || isIced) return;
		float speed;
		if (@bool) speed = 0; else speed = 1;

		foreach (AnimationState aniState in animation) 
		{
			aniState.speed = speed;
		}
	}

	// 在当前脚本的Start之前执行
	public void Awake () {
		// 获取CharacterController组件，以便使用
		Component[] childrens = gameObject.GetComponentsInChildren(typeof(CharacterController));
		// The loop keeps the last CharacterController found on the object or its children.
		for (int i = 0; i < childrens.Length; i++) controller = childrens[i] as CharacterController;
	}

	public void Start () {
		// 是否存在出生音效，存在则播放之
		if (birthSound != null)
		{
			// The birth sound plays only when PlayerData.Audio is 1, the same gate used for hit
			// sounds.
			if (PlayerData.Audio == 1)
				audio.PlayOneShot(birthSound);
		}
		
		// 初始化
		curHP = maxHP;

		// Because the timer starts at the interval, the first in-range frame pushes it past
		// attackInterval and triggers an attack at once, if canShoot allows it.
		attackTimer = attackInterval;

		// 获取城堡炮台
		cannon = GobalGameObjects.GetAt(5).transform;

		// 初始化怪物的攻击目标
		if (attackVillage) {
			// 获取村庄对象
			village = GobalGameObjects.GetAt(12).transform;
			// The target also picks the range: Update compares attackTarget with cannon or village
			// to choose attackRange or attackVillageRange.
			attackTarget = village;
			// 获取村庄的destination的引用
			ptrDestManger = GobalGameObjects.GetAt(15).GetComponent<DestManager>();
		}
		else {
			attackTarget = cannon;
			// 获取城堡的destination
			ptrDestManger = GobalGameObjects.GetAt(2).GetComponent<DestManager>();
		}

		// 初始化怪物的目标坐标
		if (trackScript != null && trackScript.monsterTrack.Length > 1)
			destination = trackScript.monsterTrack[trackIndex].transform;
		else destination = ptrDestManger.FindDest(gameObject.transform);

		// 挂载武器
		ptrWeapon = gameObject.GetComponent<Weapon>();
		if (ptrWeapon != null) ptrWeapon.AttachWeapon();

		// 是否实现了出生特效的Prefab，如果有，则抹掉原来的模型，创建出生特效，否则跳过出生阶段
		if (birthEffectPrefab != null)
		{
			// The models are hidden while the birth effect plays, and Update shows them again once
			// birthTime has passed.
			Render (false);

			// 初步将birthEffect初始化为特效原型
			birthEffect = Instantiate(birthEffectPrefab, transform.position, transform.rotation) as Transform;
		}
		else
		{
			// Without a birth effect, the birth phase is skipped. A ground riser turns gravity
			// off, drops by both stage heights and is set to Walk, then Update raises it back. For
			// example, stage heights of 2 and 3 start it 5 below its spawn point.
			isBirthing = false;
			if (fromGround == false) Fight();
			else {
				gravity = 0;
				Vector3 ptrPos = transform.position;
				ptrPos.y = ptrPos.y - (stage1Height + stage2Height);
				transform.position = ptrPos;
				stageHeight = stage1Height;
				state = State.Walk;
			}
		}

		// 子弹发射点通过Weapon获取
		if (ptrWeapon != null) bulletPoint = ptrWeapon.GetAttachPoint();
		else
		{
			// Without a Weapon, the bullet point is the first descendant Transform named
			// "BulletPoint". It stays null if there is none.
			Component[] children = gameObject.GetComponentsInChildren(typeof(Transform));
			for (int i = 0; i < children.Length; i++)
			{
				if ((children[i] as Transform).name == "BulletPoint")
				{
					bulletPoint = children[i] as Transform;
					break;
				}
			}
		}

		// 判断是否为飞行怪物，是则怪物是没有重力属性的
		if (monsterType == MonsterType.Fly) gravity = 0;

		// 获取Debuff引用
		ptrHPText = GobalGameObjects.GetAt(9).GetComponent<HPTextControl>();
		ptrDebuff = gameObject.GetComponent<DeBuff>();
		GameObject score = GobalGameObjects.GetAt(6);
		if (score != null)
		{
			ptrScore = score.GetComponent<Score>();
		}
	}

	// 设置武器的显示与否
	public void Render(bool @bool)
	{
		// 将武器设置为不可见
		Component[] children = gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		// Every skinned and plain mesh renderer on the object and its children is switched, not
		// only weapon meshes.
		foreach (Component child in children) (child as SkinnedMeshRenderer).enabled = @bool;
		children = gameObject.GetComponentsInChildren(typeof(MeshRenderer));
		foreach (Component child in children) (child as MeshRenderer).enabled = @bool;
	}

	// 当前脚本的Start之后执行
	public void Update () {
		// 只有当怪物处于非杀死状态的时候才行有所行动
		if (state == State.TimeStop || state == State.Dead || isIced) return;

		// 怪物刚出生的行为
		if (isBirthing)
		{
			birthCounter += Time.deltaTime;
			// birthOnce limits the reveal and the Fight call to one time. With fightWhenCalled
			// set, the monster stays in Stand until something else calls Fight.
			if (birthCounter > birthTime && birthOnce)
			{
				Render(true);
				birthOnce = false;// 只执行一次
				// 若不是被引导出来，则自动进入战斗状态
				if (!fightWhenCalled) Fight(); 
			}
			// 删除掉特效预设体
			if (birthCounter > destroyEffectTime)
			{
				if (birthEffect != null)	Destroy(birthEffect.gameObject);
				// isBirthing is cleared only after destroyEffectTime, and the reveal above runs
				// only while it is still true.
				isBirthing = false;
			}
		}

		// 如果是从地面上升
		if (fromGround)
		{
			if (stage1Arrive)
			{
				// During the pause after stage one, raiseHeight and stageHeight are reset to
				// stage-two values every frame, so the rise restarts from zero toward stage2Height
				// when the stay ends.
				stayTimer += Time.deltaTime;
				// 在第一阶段停留一会
				if (stayTimer > stage1StayTime)
				{
					stage1Arrive = false;
					stayTimer = 0;
				}
				// 更新数据进入第二阶段
				raiseHeight = 0;
				stageHeight = stage2Height;
			}
			else
			{
				// For example, raiseSpeed 2 at 0.02 s per frame lifts 0.04 per frame. The frame
				// whose total passes stageHeight does not move and instead counts a finished
				// stage.
				float speed = Time.deltaTime * raiseSpeed;
				raiseHeight += speed;
				if (raiseHeight > stageHeight) 
				{
					raiseCounter += 1;
					// The first finished stage starts the stay. The second restores gravity to 9.8
					// and clears fromGround, so the walk logic below takes over from the next
					// frame.
					if (raiseCounter == 1) stage1Arrive = true;
					else if (raiseCounter == 2) 
					{
						gravity = 9.8f;
						fromGround = false;
					}
				}
				else
				{
					Vector3 ptrPos = transform.position;
					ptrPos.y = ptrPos.y + speed;
					transform.position = ptrPos;
				}
			}
		}
		else
		{
			// Stand means born but not yet fighting, so nothing moves.
			if (state == State.Stand) return;
			if (state == State.RunAway) {
				if (runAway) {
					// The run-away target is track waypoint 0. Ground monsters zero the y part so
					// they turn only horizontally.
					Vector3 dir = runAwayDest - transform.position;
					if (monsterType == MonsterType.Fly)
						animation.Play("fly");
					else {
						animation.Play("walk");
						dir.y = 0;
					}
					dir = dir.normalized;
					if (dir != Vector3.zero)
						transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
					// Gravity is subtracted after normalizing, so a ground monster's motion
					// carries a steady downward pull of gravity times speed per second, which the
					// CharacterController resolves against the ground.
					dir.y = dir.y - gravity;
					float length = speed;
					Vector3 motion = dir * length * Time.deltaTime;
					controller.Move(motion);
	
					// Arrival is measured on the x-z plane only. Within 1 unit the manager is told
					// and the object is destroyed without Dead, so no score or energy is given.
					Vector2 dest = new Vector2(runAwayDest.x, runAwayDest.z);
					Vector2 curPos = new Vector2(transform.position.x, transform.position.z);
					float distance = Vector2.Distance(dest, curPos);
					if (distance < 1) {
						monsterManager.RunAway();
						Destroy(this.gameObject);
					}
				}
				else state = State.Walk;
			}
			else {
				float targetDis = Vector3.Distance(transform.position, attackTarget.position);
				float attackRange = 0;
				// Any target other than cannon or village leaves the range at 0.
				if (attackTarget == cannon) attackRange = this.attackRange;
				else if (attackTarget == village) attackRange = this.attackVillageRange;
				if (targetDis <= attackRange)
				{
					attackTimer += Time.deltaTime;
					// Update only plays "atk" and resets the timer. The damage itself is dealt in
					// Attack.
					if (attackTimer > attackInterval && canShoot)
					{
						animation.Play("atk");
						attackTimer = 0;
					}
					else if (animation.IsPlaying("walk") || !animation.IsPlaying("atk"))
						animation.Play("idle");
					// State stays Attack while in range. Leaving range runs the move branch
					// without setting state back to Walk.
					state = State.Attack;
	
					// 朝向攻击目标
					Vector3 dir = attackTarget.position - transform.position;
					dir.y = 0;
					Quaternion rotate = Quaternion.LookRotation(dir, Vector3.up);
					transform.rotation = rotate;
				} 
				else
				{
					// 设置方向
					moveDirection = destination.position - transform.position;
					// moveDirection2 keeps the flat direction used for facing, while moveDirection
					// keeps its height part only for flyers.
					Vector3 moveDirection2 = moveDirection;
					moveDirection2.y = 0;
					if (monsterType == MonsterType.Fly)
					{
						animation.Play("fly");
						// 燕子特有的动画效果：有时还会停下来等一等，然后再飞
						if (isBird && trackIndex != 0)
							if (trackIndex % 2 == 1)
								animation["fly"].speed = 1;
							else
								animation["fly"].speed = 3;
					}
					else
					{
						animation.Play("walk");
						moveDirection.y = 0;
					}
					
					// 按方向移动
					moveDirection = moveDirection.normalized;
	
					if (moveDirection != Vector3.up)
						transform.rotation = Quaternion.LookRotation(moveDirection2, Vector3.up);
		
					moveDirection.y = moveDirection.y - gravity;
					// For example, with speed 1, gravity 9.8 and a level target due east, the
					// motion per second is (1, -9.8, 0).
					float length = speed * Time.deltaTime;
					Vector3 motion = moveDirection * length;
					
					// 调用CharacterController
					controller.Move(motion);
	
					// 判断是否到达目的地，若到了则向下进行一个方向
					float distance = Vector3.Distance(destination.position, transform.position);
					// Within 3 units the monster snaps to the waypoint's position and rotation and
					// picks its next target.
					if (distance < 3)
					{
						// 瞬时移动，防止出错
						transform.position = destination.position;
						transform.rotation = destination.rotation;
						
						// 继续前往下一个点
						trackIndex++;
						// Destination order: the remaining waypoints, then a DestManager slot once
						// the index equals the track length, then the attack target itself. With
						// no track, it goes straight to the target.
						if(trackScript == null) destination = attackTarget;
						else if(trackIndex == trackScript.monsterTrack.Length) destination = ptrDestManger.FindDest(gameObject.transform);
						else if(trackIndex > trackScript.monsterTrack.Length) destination = attackTarget;
						else destination = trackScript.monsterTrack[trackIndex].transform;
					}
				}
			}
		}
	}

	// 当怪物死亡之后调用的函数
	public void Dead() 
	{
                // 新手教学
                if (teachShoot) {
                  // The tutorial hooks run first, and teachShoot wins if both flags are set.
                  GameObject ptrTeach = GameObject.Find("Teach");
                  if (ptrTeach != null) {
                    Teach teach = ptrTeach.GetComponent<Teach>();
                    teach.TeachFireEnd();
                  }
                }
                else if (teachInjection) {
                  GameObject ptrTeach = GameObject.Find("Teach");
                  if (ptrTeach != null) {
                    Teach teach2 = ptrTeach.GetComponent<Teach>();
                    teach2.TeachInjection();
                  }
                }

		// 删除那个世界隧道的视觉效果
		if (birthEffect != null)
		{
			Destroy(birthEffect.gameObject);
		}

		// 增加经验
		if (ptrScore != null) ptrScore.AddScore(score * 10);

		animation.Stop ();

		// 清除Debuff
		if (ptrDebuff != null)
			ptrDebuff.ClearBuff();

		// 回收destination
		ptrDestManger.RecycleDest(gameObject.transform);

		// 销毁控制器和影子
		Destroy(controller);	
		Destroy(shadow);

		// 掉落能量,途中能量应由怪物的energyValue属性决定

		GameObject energyManager = GobalGameObjects.GetAt(4);
		Cannon_Player ptrCannon = energyManager.GetComponent<Cannon_Player>();
		// Energy equal to energyValue is given through the Cannon_Player on global object 4.
		ptrCannon.ChangeEnergy(energyValue);

		// 掉落能量
		if (towerEnergyPrefab != null && GobalGameObjects.GetAt(10) != null)
		{
			// The pickup spawns 5 units along world -z, and only when global object 10, one of
			// TowerEnergy's two targets, exists.
			Vector3 pos = transform.position - Vector3.forward * 5;
			Instantiate(towerEnergyPrefab, pos, Quaternion.identity);
		}

		// 动作变为死亡状态
		state = State.Dead;
		// Dead is set before the hand-off, so Update and Attacked ignore this monster from now on.
		// With MonsterDead present the object lives on for it; otherwise it is destroyed at once.
		MonsterDead monsterDead = GetComponent<MonsterDead>();
		if (monsterDead != null) monsterDead.Init(monsterType, attackTarget.position);
		else Destroy(gameObject);
	}

	// 设置怪物的轨道信息
	public void SetTrack(GameObject trackGroup){
		track = trackGroup;

		if (track == null) return;

		trackScript = track.GetComponent<Track>();

		if (trackScript == null) return;

		// An empty track leaves both position and trackIndex unchanged.
		if (trackScript.monsterTrack.Length > 0){
			trackIndex = 0;
			transform.position = trackScript.monsterTrack[trackIndex].transform.position;
			transform.rotation = trackScript.monsterTrack[trackIndex].transform.rotation;
			trackIndex++;
		}
	}

	// 返回怪物出生时使用的Transform
	public Transform GetBirthTransform() { return transform; }

	// 当怪物进入Attack状态，则开始发射
	public void Attack()
	{
		// 对于镜子攻击力只能是原来的一半
		float damage = attack;
		// A mirror halves damage, so an attack of 3 deals 1.5.
		if (isMirror) damage *= 0.5f;

		// Village damage is applied instantly. Otherwise a bullet is aimed at the target's
		// position at the moment of firing.
		if (attackTarget == village)
		{
			GameObject ptrVillage = GobalGameObjects.GetAt(13);
			VillageHP villageHP = ptrVillage.GetComponent<VillageHP>();
			villageHP.Attacked(damage);
		}
		else {

		// 创建子弹对象，初始化后发射，这里的锁定是初始化位置时的target——在子弹类中保存
		Transform bullet = Instantiate(bulletPrefab, bulletPoint.position, bulletPoint.rotation) as Transform;
		MonsterBullet script = bullet.GetComponent<MonsterBullet>();
		script.Init(bulletPoint.position, attackTarget.position, damage);
		}
                // 新手教学之盾牌
                if (teachShield) {
                  // The shield tutorial runs once: it disables shooting, notifies Teach and clears
                  // its flag.
                  canShoot = false;
                  GameObject ptrTeach = GameObject.Find("Teach");
                  if (ptrTeach != null) {
                    Teach teach = ptrTeach.GetComponent<Teach>();
                    teach.TeachShield();
                  }
                  teachShield = false;
                }
	}

	// 当怪物受到攻击的时候调用
	public bool Attacked(float damValue)
	{
		// Returns true only when this hit kills. Hits in Stand or Dead are ignored.
		if (state == State.Dead || state == State.Stand) return false;

		// 显示怪物的伤害值
		ptrHPText.ReduceHPOnUI(transform, (int)damValue);
                // 对镜子造成的伤害放大三倍，因为镜子的特殊性，所以特别处理
                if (isMirror) damValue *= 3;

		curHP -= damValue;
		
                  // 小于某个阈值便溜走
               if (runAway && trackScript != null && curHP < maxHP * runAwayValue && !hasRunAway && state != State.TimeStop)
               {
                       // 开始溜走
                       state = State.RunAway;
                       hasRunAway = true;
                       runAwayDest = trackScript.monsterTrack[0].transform.position;
                       // 清楚destination
                       ptrDestManger.RecycleDest(gameObject.transform);
               }
               // On its first hit, a village attacker returns its village slot, takes a slot from
               // the DestManager on global object 2 and retargets the cannon. Clearing
               // attackVillage makes this run only once.
               if (cannon != null && attackVillage) {
                 ptrDestManger.RecycleDest(gameObject.transform);
                 attackTarget = cannon;
                 ptrDestManger = GobalGameObjects.GetAt(2).GetComponent<DestManager>();
                 destination = ptrDestManger.FindDest(gameObject.transform);
                 attackVillage = false;
               }
		if (curHP <= 0)
		{
			// 死亡
			Dead();
			return true;
		}
		else {
			// 播放被击中的声音，死了之后别的声音都不播放
			if (attackedSound.Length > 0)
				if (PlayerData.Audio == 1) {
				// The integer Random.Range excludes its upper bound, so every clip index can be
				// picked.
				int selectIndex = UnityEngine.Random.Range(0, attackedSound.Length);
				audio.PlayOneShot(attackedSound[selectIndex]);
				}
			return false;
		}
	}

	// 开始战斗
	public void Fight()
	{
		// Fight during a time stop is ignored, so TimeResume restores whatever state was saved.
		if (state != State.TimeStop)
			state = State.Walk;
	}

	// 当出生时上升攻击的时候调用
	public void RiseAnimation()
	{
		incremental += Time.deltaTime * 5;
		if (incremental > 15) {
		// The frame that passes 15 is trimmed by the overshoot: at 14.9 plus 0.2 the interval is
		// 0.1, so it rises 0.1, making the total 15, and Fight is called.
		float interval = incremental - 15;
		Vector3 pos = transform.position;
		pos.y += Time.deltaTime * 5 - interval;
		transform.position = pos;
		Fight();
		}
		else {
		Vector3 pos = transform.position;
		pos.y += Time.deltaTime * 5;
		transform.position = pos;
		}
	}

	// 设置怪物管理器
	public void SetMonsterManager(MonsterManager ptrMonsterManager) {
		monsterManager = ptrMonsterManager;
	}

	public void SetFightWhenCalled(bool @bool) {
		fightWhenCalled = @bool;
	}

        // 新手教学
        public void Teach_Shoot() {
          // The shooting tutorials stop this monster from firing and start it moving. Its death
          // then notifies Teach.
          teachShoot = true;
          canShoot = false;
          Fight();
        }
        public void Teach_Injection() {
          teachInjection = true;
          canShoot = false;
          Fight();
        }
        public void Teach_Shield() {
          teachShield = true;
          Fight();
        }
}
