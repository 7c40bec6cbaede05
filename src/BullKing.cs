/*
 * Runs a boss enemy that first walks a waypoint track, then alternates between walking to wander
 * points and standing to attack a fixed target. BossState together with the bStand flag decides
 * what Update does each frame. When HP first falls to 80, 60 and 40 percent, the boss blinks
 * off-map and a minion wave is called; CallJayOff brings it back. Dead saves the death position to
 * PlayerData and PlayerPrefs, and SetBody and SkipMovie later reuse it. Revived restores a dead
 * boss at half HP.
 */
using System;
using System.Collections;
using UnityEngine;
using Runtime = Boo.Lang.Runtime;

public class BullKing : MonoBehaviour
{
	public float HP = 100;

	public float speed = 1;

	public float moveSpeed = 10;

	public float gravity = 9.8f;

	public float attack = 8;

	public Transform bulletPrefab;

	public Transform smiteEffect;

	public GameObject shadow;

	public Transform birthEffectPrefab;

	public float birthTime = 2;

	public float destroyEffectTime = 2.5f;

	public Transform blinkEffect;

	public AudioClip roarSound;

	public AudioClip attackedSound;

	public AudioClip deadSound;

	/// <summary>
	/// Index of the track waypoint being walked to; SetTrack leaves it at 1 after placing the boss
	/// on point 0.
	/// </summary>
	private int trackIndex;

	private Transform attackTarget;

	/// <summary>
	/// Current walk target: a track waypoint, the attack target, or wanderDest when wandering.
	/// </summary>
	private Transform destination;

	private Track trackScript;

	private GameObject track;

	private Vector3 moveDirection;

	private float curHP;

	private float birthCounter;

	private bool isBirthing = true;

	/// <summary>
	/// Guards the single appearance step in Update, so the renderers are switched on and the roar
	/// plays only once.
	/// </summary>
	private bool birthOnce = true;

	private Transform birthEffect;

	private GameObject bullJayManager1;

	private GameObject bullJayManager2;

	private GameObject bullJayManager3;

	private Vector3[] blinkPosition;

	/// <summary>
	/// State during TimeStop is saved in lastState so TimeResume can restore it.
	/// </summary>
	private BossState state = BossState.Drama;

	private CharacterController controller;

	private Weapon ptrWeapon;

	private GameObject seaLionQueen;

	private SeaLionQueen ptrSeaLionQueen;

	private Transform bulletPoint;

	private bool isFurying;

	/// <summary>
	/// While true the boss does not move; in Attack it counts standCounter up to standTime before
	/// walking again.
	/// </summary>
	private bool bStand = true;

	private SubLevelManager ptrSubLevelManager;

	private WanderManager ptrWanderManager;

	public float standTimeMax;

	public float standTimeMin;

	private float standCounter;

	private float standTime;

	/// <summary>
	/// A scene object created in Start whose transform is reused as the destination for each wander
	/// point; DestroyModel removes it.
	/// </summary>
	private GameObject wanderDest;

	private HPTextControl ptrHPText;

	private BossState lastState;

	/// <summary>
	/// Each of these flags becomes true when its HP threshold is first crossed, so each threshold
	/// event fires at most once.
	/// </summary>
	private bool eventOn80;

	private bool eventOn60;

	private bool eventOn40;

	private bool eventOn20;

	public bool isRevived;

	private bool bCreateBody;

	private bool isRetry;

	/// <summary>
	/// Saves the current state and freezes every animation by setting its speed to 0. Dead or
	/// already time-stopped bosses are left alone, so lastState is never overwritten by TimeStop
	/// itself.
	/// </summary>
	public virtual void TimeStop()
	{
		if (this.state == BossState.Dead || this.state == BossState.TimeStop)
		{
			return;
		}
		this.lastState = this.state;
		this.state = BossState.TimeStop;
		IEnumerator enumerator = base.animation.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is UnityEngine.AnimationState))
			{
				current = Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.AnimationState));
			}
			AnimationState animationState = (UnityEngine.AnimationState)current;
			animationState.speed = 0;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, animationState);
		}
	}

	/// <summary>
	/// Acts only from TimeStop or Drama: it restores lastState and sets every animation speed back
	/// to 1.
	/// </summary>
	public virtual void TimeResume()
	{
		if (this.state != BossState.TimeStop && this.state != BossState.Drama)
		{
			return;
		}
		this.state = this.lastState;
		IEnumerator enumerator = base.animation.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is UnityEngine.AnimationState))
			{
				current = Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.AnimationState));
			}
			AnimationState animationState = (UnityEngine.AnimationState)current;
			animationState.speed = 1;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, animationState);
		}
	}

	/// <summary>
	/// Does nothing while time-stopped, so unpausing cannot restart animations that TimeStop froze.
	/// </summary>
	public virtual void Pause(bool @bool)
	{
		if (this.state == BossState.TimeStop)
		{
			return;
		}
		float animSpeed = 0;
		if (@bool)
		{
			animSpeed = 0;
		}
		else
		{
			animSpeed = 1;
		}
		IEnumerator enumerator = base.animation.GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			if (!(current is UnityEngine.AnimationState))
			{
				current = Runtime.RuntimeServices.Coerce(current, typeof(UnityEngine.AnimationState));
			}
			AnimationState animationState = (UnityEngine.AnimationState)current;
			animationState.speed = animSpeed;
			UnityScript.Lang.UnityRuntimeServices.Update(enumerator, animationState);
		}
	}

	/// <summary>
	/// If SetTrack ran before Start with at least two waypoints, the boss heads to waypoint
	/// trackIndex; otherwise it heads straight for the attack target. Weapon must exist here,
	/// because AttachWeapon is called on it before the null check below.
	/// </summary>
	public virtual void Start()
	{
		this.wanderDest = new GameObject();
		this.attackTarget = GobalGameObjects.GetAt(5).transform;
		if (this.trackScript != null && this.trackScript.monsterTrack.Length > 1)
		{
			this.destination = this.trackScript.monsterTrack[this.trackIndex].transform;
		}
		else
		{
			this.destination = this.attackTarget;
		}
		this.ShowFireOnBullKing(false);
		this.curHP = this.HP;
		this.bullJayManager1 = GameObject.Find("BullJayManager1");
		this.bullJayManager2 = GameObject.Find("BullJayManager2");
		this.bullJayManager3 = GameObject.Find("BullJayManager3");
		this.controller = (CharacterController)base.GetComponent(typeof(CharacterController));
		this.ptrWeapon = (Weapon)base.GetComponent(typeof(Weapon));
		this.ptrWeapon.AttachWeapon();
		// A fresh start hides the model and plays the birth effect, which Update then runs out. On
		// resume or retry there is no birth: the boss is either laid as a dead body, when
		// CreateBody was called, or shown idle.
		if (!LevelManager.isResume && !this.isRetry)
		{
			this.Render(false);
			this.birthEffect = (Transform)UnityEngine.Object.Instantiate(this.birthEffectPrefab, base.transform.position, base.transform.rotation);
		}
		else
		{
			this.isBirthing = false;
			if (this.bCreateBody)
			{
				this.SetBody();
			}
			else
			{
				base.animation.Play("idle");
			}
		}
		if (this.ptrWeapon != null)
		{
			this.bulletPoint = this.ptrWeapon.GetAttachPoint();
		}
		// Three fixed spots; BlinkBack picks one of them at random.
		this.blinkPosition = new Vector3[3];
		this.blinkPosition[0] = new Vector3(32.80774f, -79.83499f, -20.41424f);
		this.blinkPosition[1] = new Vector3(-6.184755f, -80.19897f, -19.48264f);
		this.blinkPosition[2] = new Vector3(14.42913f, -80.19897f, -17.2475f);
		this.ptrSubLevelManager = (SubLevelManager)GobalGameObjects.GetAt((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent(typeof(SubLevelManager));
		this.ptrWanderManager = (WanderManager)base.GetComponent(typeof(WanderManager));
		this.ptrHPText = (HPTextControl)GobalGameObjects.GetAt(9).GetComponent(typeof(HPTextControl));
	}

	/// <summary>
	/// Turns all skinned and plain mesh renderers under this object on or off, which hides or shows
	/// the whole model.
	/// </summary>
	public virtual void Render(bool @bool)
	{
		Component[] componentsInChildren = base.gameObject.GetComponentsInChildren(typeof(SkinnedMeshRenderer));
		int i = 0;
		while (i < componentsInChildren.Length)
		{
			SkinnedMeshRenderer skinnedMeshRenderer = (SkinnedMeshRenderer)componentsInChildren[i];
			skinnedMeshRenderer.enabled = @bool;
			i++;
		}
		Component[] componentsInChildren2 = base.gameObject.GetComponentsInChildren(typeof(MeshRenderer));
		int j = 0;
		while (j < componentsInChildren2.Length)
		{
			MeshRenderer meshRenderer = (MeshRenderer)componentsInChildren2[j];
			meshRenderer.enabled = @bool;
			j++;
		}
	}

	/// <summary>
	/// Steps the CharacterController toward destination. A zero offset returns before normalizing.
	/// Attack movement uses moveSpeed and turns the boss to face its path; track movement uses
	/// speed and leaves rotation to the waypoint snap in Update.
	/// </summary>
	private void Move()
	{
		if (!base.animation.IsPlaying("roar"))
		{
			base.animation.Play("walk");
		}
		this.moveDirection = destination.position - base.transform.position;
		if (this.moveDirection == Vector3.zero)
		{
			return;
		}
		this.moveDirection = this.moveDirection.normalized;
		Vector3 move;
		if (this.state == BossState.Attack)
		{
			base.transform.rotation = Quaternion.LookRotation(this.moveDirection, Vector3.up);
			move = this.moveDirection * this.moveSpeed * Time.deltaTime;
		}
		else
		{
			move = this.moveDirection * this.speed * Time.deltaTime;
		}
		this.controller.Move(move);
	}

	/// <summary>
	/// Dead and time-stopped bosses skip the whole frame.
	/// </summary>
	public virtual void Update()
	{
		if (this.state == BossState.Dead || this.state == BossState.TimeStop)
		{
			return;
		}
		// With the defaults, the model appears and roars once birthCounter passes 2 s, and the
		// birth effect is destroyed after 2.5 s.
		if (this.isBirthing)
		{
			this.birthCounter += Time.deltaTime;
			if (this.birthCounter > this.birthTime && this.birthOnce)
			{
				this.Render(true);
				base.animation.Play("roar");
				this.birthOnce = false;
			}
			if (this.birthCounter > this.destroyEffectTime)
			{
				UnityEngine.Object.Destroy(this.birthEffect.gameObject);
				this.isBirthing = false;
			}
		}
		if (!this.bStand)
		{
			if (this.state == BossState.Attack)
			{
				// The wander manager returns an array; when its first element is true the second
				// holds a new point, which is copied into wanderDest and used as the destination
				// from then on.
				UnityScript.Lang.Array dest = this.ptrWanderManager.GetDestination();
				if (!Runtime.RuntimeServices.UnboxBoolean(dest[0]))
				{
					this.Move();
					float step = this.moveSpeed * Time.deltaTime;
					float distance = Vector3.Distance(this.destination.position, base.transform.position);
					// Arrival means the boss is closer than one frame's step; for example
					// moveSpeed 10 at deltaTime 0.02 gives 0.2 units.
					if (step > distance)
					{
						// On arrival the boss faces the target on the horizontal plane only, plays
						// its attack animation unless it is roaring, and stands for a random time
						// between standTimeMin and standTimeMax.
						Vector3 dir = this.attackTarget.position - base.transform.position;
						dir.y = 0;
						base.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
						this.ptrWanderManager.Arrive();
						if (!base.animation.IsPlaying("roar"))
						{
							base.animation.Play("bullKingAtk");
						}
						this.bStand = true;
						this.standTime = UnityEngine.Random.Range(this.standTimeMin, this.standTimeMax);
					}
				}
				else
				{
					Transform destWander = this.wanderDest.transform;
					destWander.position = (Vector3)dest[1];
					this.destination = destWander;
				}
			}
			else
			{
				this.Move();
				float step = this.speed * Time.deltaTime;
				float distance = Vector3.Distance(this.destination.position, base.transform.position);
				if (step > distance)
				{
					base.transform.position = this.destination.position;
					base.transform.rotation = this.destination.rotation;
					this.trackIndex++;
					if (this.trackIndex >= this.trackScript.monsterTrack.Length)
					{
						this.bStand = false;
						this.state = BossState.Attack;
					}
					else
					{
						this.destination = this.trackScript.monsterTrack[this.trackIndex].transform;
					}
				}
			}
		}
		else if (this.state == BossState.Attack)
		{
			// Standing only counts down in Attack; standing in Drama lasts until BlinkBack,
			// SkipMovie or Fight clears bStand.
			this.standCounter += Time.deltaTime;
			if (this.standCounter > this.standTime)
			{
				this.bStand = false;
				this.standCounter = 0;
			}
		}
	}

	/// <summary>
	/// Without a Track component the call returns and the track stays unset. Otherwise the boss is
	/// placed on waypoint 0 and will head for waypoint 1.
	/// </summary>
	public virtual void SetTrack(GameObject trackGroup)
	{
		this.track = trackGroup;
		this.trackScript = (Track)this.track.GetComponent(typeof(Track));
		if (this.trackScript == null)
		{
			return;
		}
		if (this.trackScript.monsterTrack.Length > 0)
		{
			this.trackIndex = 0;
			base.transform.position = this.trackScript.monsterTrack[this.trackIndex].transform.position;
			base.transform.rotation = this.trackScript.monsterTrack[this.trackIndex].transform.rotation;
			this.trackIndex++;
		}
	}

	public virtual Transform GetBirthTransform()
	{
		return base.transform;
	}

	/// <summary>
	/// Fires one bullet from the weapon's attach point toward the target. In fury the bullet is
	/// aimed straight at the target, explodes, spins about X, and deals 1.5 times attack; the
	/// default 8 becomes 12.
	/// </summary>
	public virtual void Attack()
	{
		Transform bullet = (Transform)UnityEngine.Object.Instantiate(this.bulletPrefab, this.bulletPoint.position, this.bulletPoint.rotation);
		MonsterBullet monsterBullet = (MonsterBullet)bullet.gameObject.GetComponent(typeof(MonsterBullet));
		float damage = this.attack;
		if (this.isFurying)
		{
			Vector3 v = this.attackTarget.position - bullet.position;
			bullet.forward = Vector3.Normalize(v);
			damage = this.attack * 1.5f;
			monsterBullet.blow = true;
			monsterBullet.selfRotation = true;
			monsterBullet.rotateAxis = RotateAxis.X;
			monsterBullet.rotateSpeed = 800;
		}
		monsterBullet.Init(this.bulletPoint.position, this.attackTarget.position, damage);
	}

	/// <summary>
	/// Returns element 0 as the remaining HP fraction and element 1 as true only when this hit
	/// killed the boss. A boss already in Dead takes no damage and returns false.
	/// </summary>
	public virtual UnityScript.Lang.Array Attacked(float damValue)
	{
		UnityScript.Lang.Array array = new UnityScript.Lang.Array();
		array[0] = this.curHP / this.HP;
		if (this.state == BossState.Dead)
		{
			array[1] = false;
			return array;
		}
		this.curHP -= damValue;
		array[0] = this.curHP / this.HP;
		this.ptrHPText.ReduceHPOnUI(base.transform, (int)damValue);
		// A single hit can cross several thresholds. With HP 100, a hit from 85 to 55 runs
		// BlinkStart twice: the first call, with only eventOn80 set, calls wave 1, and the second
		// calls wave 2.
		if (!(this.curHP > this.HP * .8f) && !this.eventOn80 && this.curHP > 0)
		{
			this.eventOn80 = true;
			this.BlinkStart();
		}
		if (!(this.curHP > this.HP * .6f) && !this.eventOn60 && this.curHP > 0)
		{
			this.eventOn60 = true;
			this.BlinkStart();
		}
		if (!(this.curHP > this.HP * .4f) && !this.eventOn40 && this.curHP > 0)
		{
			this.eventOn40 = true;
			this.BlinkStart();
		}
		// The 20 percent roar has no alive check, so it also fires on a killing hit.
		if (!(this.curHP > this.HP * .2f) && !this.eventOn20)
		{
			base.animation.Play("roar");
			this.eventOn20 = true;
		}
		if (PlayerData.Audio == 1)
		{
			base.audio.PlayOneShot(this.attackedSound);
		}
		if (this.curHP <= 0)
		{
			this.Dead();
			array[1] = true;
			return array;
		}
		else
		{
			array[1] = false;
			return array;
		}
	}

	/// <summary>
	/// Starts the wander cycle and makes the boss walk; Update's Attack branch then takes over if
	/// the state is Attack.
	/// </summary>
	public virtual void Fight()
	{
		this.bStand = false;
		base.animation.Play("walk");
		this.ptrWanderManager.StartWnader(1);
	}

	/// <summary>
	/// TimeResume runs first so a frozen boss can play its die animation. The controller is
	/// destroyed, and Revived adds it back. The saved position is what SetBody and SkipMovie place
	/// the body at later.
	/// </summary>
	public virtual void Dead()
	{
		this.TimeResume();
		this.trackIndex = 0;
		this.isFurying = false;
		this.state = BossState.Dead;
		this.ShowFireOnBullKing(false);
		base.animation.Play("die");
		UnityEngine.Object.Destroy(this.controller);
		this.shadow.active = false;
		PlayerData.BullKingDeadPointX = base.transform.position.x;
		PlayerData.BullKingDeadPointY = base.transform.position.y;
		PlayerData.BullKingDeadPointZ = base.transform.position.z;
		PlayerPrefs.SetFloat("BullKingDeadPointX", PlayerData.BullKingDeadPointX);
		PlayerPrefs.SetFloat("BullKingDeadPointY", PlayerData.BullKingDeadPointY);
		PlayerPrefs.SetFloat("BullKingDeadPointZ", PlayerData.BullKingDeadPointZ);
		// After a revival with the SeaLionQueen, her death is checked and, if she is still alive,
		// she is switched to attack mode.
		if (this.seaLionQueen != null && this.ptrSeaLionQueen.GetState() != BossState.Dead)
		{
			this.ptrSeaLionQueen.ChangeToAttackMode();
		}
		if (PlayerData.Audio == 1)
		{
			base.audio.PlayOneShot(this.deadSound);
		}
		GameObject cannon = GobalGameObjects.GetAt(4);
		Cannon_Player cannon_Player = (Cannon_Player)cannon.GetComponent(typeof(Cannon_Player));
		cannon_Player.ChangeEnergy(100);
	}

	public virtual void DestroyModel()
	{
		if (this.wanderDest != null)
		{
			UnityEngine.Object.Destroy(this.wanderDest);
		}
		UnityEngine.Object.Destroy(base.gameObject);
	}

	/// <summary>
	/// Marks all four HP events as done so a revived boss never blinks or roars at thresholds
	/// again. It restores half HP and faces the target, standing in Drama.
	/// </summary>
	public virtual void Revived(GameObject @object)
	{
		this.isRevived = true;
		this.eventOn80 = true;
		this.eventOn60 = true;
		this.eventOn40 = true;
		this.eventOn20 = true;
		base.animation.Play("idle");
		Vector3 dir = this.attackTarget.position - base.transform.position;
		dir.y = 0;
		dir = dir.normalized;
		base.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
		this.seaLionQueen = @object;
		this.ptrSeaLionQueen = (SeaLionQueen)seaLionQueen.GetComponent(typeof(SeaLionQueen));
		this.curHP = this.HP * .5f;
		this.bStand = true;
		this.state = BossState.Drama;
		this.shadow.active = true;
		if (this.ptrSubLevelManager == null)
		{
			this.ptrSubLevelManager = (SubLevelManager)GobalGameObjects.GetAt((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent(typeof(SubLevelManager));
		}
		this.ptrSubLevelManager.ptrBullKingProgress.Init(1);
		this.ptrSubLevelManager.ptrBullKingProgress.UpdateProgress(this.curHP / this.HP);
		// Dead and SetBody destroy the controller, so a new one is added here with fixed
		// dimensions.
		if (base.gameObject.GetComponent(typeof(CharacterController)) == null)
		{
			this.controller = (CharacterController)base.gameObject.AddComponent(typeof(CharacterController));
			this.controller.height = 2.15f;
			this.controller.radius = 0.6521271f;
			Vector3 center = this.controller.center;
			center.y = 1.070988f;
			this.controller.center = center;
		}
		MonsterManagerFather monsterManagerFather = (MonsterManagerFather)GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather));
		GameObject bullKingManager = GameObject.Find("BullKingManager");
		if (bullKingManager != null)
		{
			monsterManagerFather.Add(bullKingManager);
		}
		// With trackIndex past the last waypoint and destination set to the boss itself, the first
		// non-standing Update snaps at distance 0 and switches straight to Attack. SetTrack must
		// have run, because trackScript is read here.
		this.trackIndex = this.trackScript.monsterTrack.Length;
		this.destination = base.transform;
	}

	/// <summary>
	/// Adds value to current HP and refreshes the progress bar with the new fraction.
	/// </summary>
	public virtual void AddHp(float value)
	{
		this.curHP += value;
		this.ptrSubLevelManager.ptrBullKingProgress.UpdateProgress(this.curHP / this.HP);
	}

	/// <summary>
	/// Hides the boss by moving it far off-map and freezing it in Drama, with the blink effect 10
	/// units above its old spot. It then calls the wave matching the newest threshold crossed: only
	/// 80 set calls wave 1, 60 without 40 calls wave 2, and anything else calls wave 3.
	/// </summary>
	public virtual void BlinkStart()
	{
		this.bStand = true;
		base.animation.Stop();
		this.state = BossState.Drama;
		Transform effect = (Transform)UnityEngine.Object.Instantiate(this.blinkEffect, base.transform.position, Quaternion.identity);
		Vector3 effectPosition = effect.position;
		effectPosition.y = effectPosition.y + 10;
		effect.position = effectPosition;
		BlinkEffect ptrBlinkEffect = (BlinkEffect)effect.GetComponent(typeof(BlinkEffect));
		ptrBlinkEffect.BlinkStart();
		base.transform.position = new Vector3(1000, 1000, -200);
		if (this.eventOn80 && !this.eventOn60)
		{
			this.CallJay(1);
		}
		else if (this.eventOn60 && !this.eventOn40)
		{
			this.CallJay(2);
		}
		else
		{
			this.CallJay(3);
		}
	}

	/// <summary>
	/// Reappears at a random preset point; Random.Range with int bounds gives 0, 1 or 2. The boss
	/// faces the target horizontally and resumes walking in Attack, with a flipped blink effect 20
	/// units above it.
	/// </summary>
	public virtual void BlinkBack()
	{
		this.bStand = false;
		this.state = BossState.Attack;
		Vector3 position = this.blinkPosition[UnityEngine.Random.Range(0, this.blinkPosition.Length)];
		Transform effect = (Transform)UnityEngine.Object.Instantiate(this.blinkEffect, position, Quaternion.identity);
		BlinkEffect ptrBlinkEffect = (BlinkEffect)effect.GetComponent(typeof(BlinkEffect));
		ptrBlinkEffect.BlinkEnd();
		effect.Rotate(Vector3.forward, 180);
		Vector3 effectPosition = effect.position;
		effectPosition.y = effectPosition.y + 20;
		effect.position = effectPosition;
		base.transform.position = position;
		Vector3 dir = this.attackTarget.position - base.transform.position;
		dir.y = 0;
		base.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
	}

	public virtual void ShowFireOnBullKing(bool value)
	{
		this.smiteEffect.gameObject.active = value;
	}

	/// <summary>
	/// The roar sound plays in any state, but fury and the fire effect start only in Attack. Only
	/// Dead clears isFurying.
	/// </summary>
	public virtual void StartFurying()
	{
		if (PlayerData.Audio == 1)
		{
			base.audio.PlayOneShot(this.roarSound);
		}
		if (this.state == BossState.Attack)
		{
			this.isFurying = true;
			this.ShowFireOnBullKing(true);
		}
	}

	public virtual void EndFurying()
	{
		base.animation.Play("idle");
	}

	/// <summary>
	/// Spawns the minion wave from the manager that Start found by name for this index.
	/// </summary>
	public virtual void CallJay(int index)
	{
		GameObject jayManager = null;
		if (index == 1)
		{
			jayManager = this.bullJayManager1;
		}
		else if (index == 2)
		{
			jayManager = this.bullJayManager2;
		}
		else if (index == 3)
		{
			jayManager = this.bullJayManager3;
		}
		MonsterManager monsterManager = (MonsterManager)jayManager.GetComponent(typeof(MonsterManager));
		monsterManager.CreateMonster();
	}

	public virtual void CallJayOff()
	{
		this.BlinkBack();
	}

	public virtual BossState GetState()
	{
		return this.state;
	}

	/// <summary>
	/// Only sets a flag, which Start and SkipMovie read; call it before Start for the body to be
	/// laid on resume.
	/// </summary>
	public virtual void CreateBody()
	{
		this.bCreateBody = true;
	}

	/// <summary>
	/// Puts the boss in Dead at the saved death point, facing the target, playing the ground
	/// animation, without a controller.
	/// </summary>
	public virtual void SetBody()
	{
		this.state = BossState.Dead;
		Vector3 dir = this.attackTarget.position - base.transform.position;
		dir.y = 0;
		base.transform.rotation = Quaternion.LookRotation(dir, Vector3.up);
		base.transform.position = new Vector3(PlayerData.BullKingDeadPointX, PlayerData.BullKingDeadPointY, PlayerData.BullKingDeadPointZ);
		this.ShowFireOnBullKing(false);
		base.animation.Play("ground");
		UnityEngine.Object.Destroy(this.controller);
	}

	/// <summary>
	/// Must be set before Start runs to skip the birth sequence.
	/// </summary>
	public virtual void Retry()
	{
		this.isRetry = true;
	}

	/// <summary>
	/// Skips ahead to the fight: the boss is moved to the saved death point if it is a body, or
	/// else to the last track waypoint. Either way it is put in Attack and walking.
	/// </summary>
	public virtual void SkipMovie()
	{
		if (this.bCreateBody)
		{
			base.transform.position = new Vector3(PlayerData.BullKingDeadPointX, PlayerData.BullKingDeadPointY, PlayerData.BullKingDeadPointZ);
		}
		else
		{
			Transform lastPoint = this.trackScript.monsterTrack[this.trackScript.monsterTrack.Length - 1].transform;
			base.transform.position = lastPoint.position;
			base.transform.rotation = lastPoint.rotation;
		}
		this.state = BossState.Attack;
		this.bStand = false;
	}

	public virtual void EndAttack()
	{
		base.animation.Play("idle");
	}
}
