/*
 * Controls a dragon boss that moves through stages. It first flies along track points in Drama,
 * then lands as stage 1 with its shadow shown and waits for Fight. In Attack it wanders via
 * WanderManager, and at each arrival it faces the target, plays an attack animation and stands for
 * a random time. At 50% HP it returns to Drama as stage 2 and flies to a named sky point, where
 * SwitchToAttack resumes wandering with mode 2. Thresholds at 40% and 20% try to spawn four eggs.
 * Fall and Falling drop the model ballistically until a segment raycast hits, and Down destroys
 * it.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class IceDragon : MonoBehaviour
{
	public float HP = 500;

	public float speed = 5;
	public float moveSpeed = 10;
	
	public float gravity;
	
	public float attackRange = 60.0f;
	public float attack = 3.0f;

	public Transform bulletPrefab;
	
	//for egg instance
	public Transform eggPrefab;
	
	//shadow
	public GameObject shadow;
	
	public AudioClip[] blowSound;
	public AudioClip roarSound;
	public AudioClip deadSound;
	
	private int stage = 0;	//0-init, 1-ground, 2-sky
	
	private int trackIndex = 0;
	private Transform attackTarget;	//the target to attack
	private Transform destination;
	
	private Track trackScript;
	private GameObject track;
	
	private Vector3 moveDirection;
	
	private float lastHP;	//for last hp
	private float curHP;
	
	private CharacterController controller;
	
	private BossState state = BossState.Drama;
	
	private EggDragonIndex ptrEggDragonIndex;
	
	private Transform bulletPoint;	//it is for instanting bullet
	
	private bool isRoaring = false;	//play sound only once
	
	private WanderManager ptrWanderManager;
	
	private bool bStand = false;		//whether the IceDragon has arrived and should stand
	/// <summary>
	/// standTime is drawn between these bounds at each arrival, and standCounter counts up to it.
	/// </summary>
	public float standTimeMax;
	public float standTimeMin;
	private float standCounter;
	private float standTime;

	private GameObject wanderDest;
	
	//for new hp bar
	
	private HPTextControl ptrHPText;
	
	private BossState lastState;
	
	
	//three events
	private bool eventOn50;
	private bool eventOn40;
	private bool eventOn20;
	
	//for sky
	private GameObject skyPoint;
	
	/// <summary>
	/// Fall state: once Falling starts, timer counts seconds of fall from originalPosition, and
	/// lastPosition holds the previous frame's position for the segment raycast.
	/// </summary>
	private bool isFall;
	private float fallSpeed = 50;
	private Vector3 originalPosition;
	private float timer;
	
	private Vector3 lastPosition;
	private RaycastHit hit;
	
	/// <summary>
	/// Also freezes every animation state by setting its speed to 0. TimeResume sets the speed back
	/// to 1.
	/// </summary>
	public virtual void TimeStop()
	{
		if (state == BossState.Dead || state == BossState.TimeStop)
			return;
		
		lastState = state;
		state = BossState.TimeStop;
		
		AnimationState animationState;
		foreach(AnimationState tmpState in animation)
		{
			animationState = tmpState;
			animationState.speed = 0;
		}
		
	}
	
	public virtual void TimeResume()
	{
		if (state != BossState.TimeStop)
			return;
		
		state = lastState;
		
		AnimationState animationState;
		foreach(AnimationState tmpState in animation)
		{
			animationState = tmpState;
			animationState.speed = 1;
		}
	}
	
	/// <summary>
	/// Sets every animation speed to 0 when pausing and 1 otherwise. It does nothing during
	/// TimeStop, so a pause cannot unfreeze the animations.
	/// </summary>
	public virtual void Pause(bool @bool)
	{
		if (state == BossState.TimeStop)
			return;
		
		float p;
		if (@bool == true)
			p = 0;
		else
			p = 1;

		AnimationState animationState;
		foreach(AnimationState tmpState in animation)
		{
			animationState = tmpState;
			animationState.speed = p;
		}
	}
	
	public virtual void Start()
	{
		wanderDest = new GameObject();
		shadow.active = false;	//shadow only occur in the ground
		
		curHP = HP;
		
		attackTarget = GobalGameObjects.GetAt(5).transform;
		
		if(trackScript != null && trackScript.monsterTrack.Length > 1)
			destination = trackScript.monsterTrack[trackIndex].transform;
		else
			destination = attackTarget;
		
		// Takes the first child transform named BulletPoint as the point where Attack spawns
		// bullets.
		Component[] components = this.gameObject.GetComponentsInChildren(typeof(Transform));
		
		for(int i=0,j=components.Length;i<j;i++)
			if((components[i] as Transform).name == "BulletPoint")
			{
				bulletPoint = components[i] as Transform;
				break;
			}
		
		components = this.gameObject.GetComponentsInChildren(typeof(CharacterController));
		// Each match overwrites the last, so controller ends as the last CharacterController
		// found.
		foreach(Component component in components)
			controller = component as CharacterController;
		
		ptrEggDragonIndex = GameObject.Find("EggDragonIndex").GetComponent(typeof(EggDragonIndex)) as EggDragonIndex;
		
		ptrWanderManager = this.GetComponent(typeof(WanderManager)) as WanderManager; 

		if(PlayerData.Audio==1)
			audio.PlayOneShot(blowSound[0]);
		
		ptrHPText = GobalGameObjects.GetAt(9).GetComponent(typeof(HPTextControl)) as HPTextControl;
	}
	
	/// <summary>
	/// Plays walk on the ground (stage 1) and fly otherwise. Only Attack mode turns the body to
	/// face the travel direction; in Drama, rotation comes from the snap at each track point.
	/// </summary>
	void Move(){
		if(stage==1)
			animation.Play("walk");
		else
			animation.Play("fly");
		
		moveDirection = destination.position - transform.position;
		
		moveDirection = moveDirection.normalized;
		
		Vector3 move;
		if(state == BossState.Attack)
		{
			if(moveDirection != Vector3.zero)
				transform.rotation = Quaternion.LookRotation(moveDirection,Vector3.up);
			move = moveDirection*moveSpeed*Time.deltaTime;
		}
		else
			move = moveDirection*speed*Time.deltaTime;
		
		transform.position += move;
	}
	
	public virtual void Update()
	{
		if(state == BossState.TimeStop)
			return;
	 	
		// Falling runs before the Dead check, so a dead dragon can still fall.
		if(isFall == true)
			Falling();
		else
		{
			if(state == BossState.Dead)
				return;
			
			if(bStand)
			{
				if(state == BossState.Attack)
				{
					standCounter += Time.deltaTime;
					if(standCounter > standTime)
					{
						bStand = false;	//won't wander anymore
					
						standCounter = 0;
					}
				}
			}
			else
			{
				if(state == BossState.Attack)
				{
					Array dest = ptrWanderManager.GetDestination();
					
					if((bool)dest[0] == false)
					{
						Move();
						
						// Arrival here is judged by one frame of speed, while Move advances by
						// moveSpeed in Attack.
						float step = speed*Time.deltaTime;
					
						float distance = Vector3.Distance(destination.position,transform.position);
					
						if(step > distance)
						{
							//start attack
						
							//preview
							Vector3 dir = attackTarget.position - transform.position;
							// Flattening y makes the dragon face the target by yaw only before
							// attacking.
							dir.y = 0;
							transform.rotation = Quaternion.LookRotation(dir,Vector3.up);
						
							ptrWanderManager.Arrive();
						
						
							if(stage==2)
								animation.Play("atkSky");
							else	
								animation.Play("atk");
							bStand = true;
						
							// Random.Range with float arguments picks a value between the two
							// bounds.
							standTime = Random.Range(standTimeMin,standTimeMax);
						}
					}
					else
					{
						Transform dest_wander = wanderDest.transform;
						dest_wander.position = (Vector3)dest[1];
						destination = dest_wander;
					}
				}
				else
				{
					Move();
				
					float step = speed*Time.deltaTime;
				
					float distance = Vector3.Distance(destination.position,transform.position);
				
					if(step > distance)
					{
						transform.position = destination.position;
						this.transform.rotation = destination.rotation;
					
						// In stage 2 the destination is the sky point, so arriving there starts
						// the second attack phase.
						if(stage == 2)				
							SwitchToAttack();	//once it is in the air, it can attack
					
						else
						{
							// At the end of the track the dragon lands, turns into a ground boss,
							// shows its shadow and stands until Fight.
							trackIndex = trackIndex + 1;
							
							if (trackIndex >= trackScript.monsterTrack.Length)
							{
								bStand = true;
							
								animation.Play("landing");
							
								stage = 1;	//instant fire flow
							
								if(PlayerData.Audio==1)
									audio.PlayOneShot(blowSound[0]);
							
								shadow.active = true;
							}
							else
							{
								destination = trackScript.monsterTrack[trackIndex].transform;
							
								if(PlayerData.Audio==1)
									audio.PlayOneShot(blowSound[1]);
							}
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Calls TimeResume first so that animation speeds return to 1 before die plays. The restored
	/// state is then overwritten with Dead.
	/// </summary>
	public virtual void Dead()
	{
		TimeResume();	
		
		trackIndex = 0;
		
		state = BossState.Dead;
		
		animation.Play("die");
	}
	
	public virtual void DestroyModel()
	{
		if(wanderDest != null)
			Destroy(wanderDest);
		Destroy(this.gameObject);
	}
	
	public virtual void SetTrack(GameObject trackGroup)
	{
		track = trackGroup;
		trackScript = track.GetComponent(typeof(Track)) as Track;
		
		if(trackScript == null)
			return;
		
		if(trackScript.monsterTrack.Length > 0)
		{
			trackIndex = 0;
			transform.position = trackScript.monsterTrack[trackIndex].transform.position;
			this.transform.rotation = trackScript.monsterTrack[trackIndex].transform.rotation;
			//skip the first track
			trackIndex = trackIndex + 1;
		}
	}
	
	public virtual Transform GetBirthTransform()
	{
		return this.transform;
	}

	/// <summary>
	/// Spawns a bullet at BulletPoint, aimed from there at the target, passing attack as the third
	/// Init argument.
	/// </summary>
	public virtual void Attack()
	{
		Transform bullet = Instantiate(bulletPrefab, bulletPoint.position, bulletPoint.rotation) as Transform;
		MonsterBullet monsterBullet = bullet.GetComponent(typeof(MonsterBullet)) as MonsterBullet;
		monsterBullet.Init(bulletPoint.position,attackTarget.position,attack);
	}
	
	/// <summary>
	/// Acts only in Attack and only when the monster manager reports a length of 1. It then spawns
	/// four eggs, each bound to the manager and track at the same index, so both arrays need at
	/// least four entries.
	/// </summary>
	private void CallEggDragon()
	{	
		if(state == BossState.Attack)
		{
			MonsterManagerFather monsterManagerFather = GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER).GetComponent(typeof(MonsterManagerFather)) as MonsterManagerFather;
			if(monsterManagerFather.GetLength() == 1)	//have no monster
			{
				for(int i=0;i<4;i++)
				{
					Transform egg = Instantiate(eggPrefab,transform.position,Quaternion.identity) as Transform;
					Egg tmpEgg = egg.GetComponent(typeof(Egg)) as Egg;
					
					GameObject eggManager = ptrEggDragonIndex.eggDragonMangers[i];
					GameObject eggTrack = ptrEggDragonIndex.tracks[i];
					
					tmpEgg.Init(eggManager,eggTrack);
				}
			}
		}
	}

	public virtual Array Attacked(float damValue)
	{
		Array tmpArray = new Array();
		
		float curHPPro = curHP / HP;
		tmpArray[0] = curHPPro;
		
		if(state == BossState.Dead)
		{
			tmpArray[1] = false;
			return tmpArray;
		}

		// With integer arguments the upper bound is excluded, so any clip index is valid.
		int index = Random.Range(0,blowSound.Length);
		if(PlayerData.Audio==1)
			audio.PlayOneShot(blowSound[index]);
		
		lastHP = curHP;
		curHP -= damValue;	
		
		curHPPro = curHP / HP;
		tmpArray[0] = curHPPro;
		
		ptrHPText.ReduceHPOnUI(transform,(int)damValue);
		
		// Entering stage 2 sets the state to Drama. One large hit can cross several thresholds:
		// with HP 500, a hit from 260 down to 190 passes both 250 and 200. The 40% event then
		// finds Drama, spends its flag and spawns no eggs.
		if(curHP <= (HP * 0.5f) && eventOn50 == false)
		{
			eventOn50 = true;
			
			stage = 2;
			
			state = BossState.Drama;
			
			skyPoint = GameObject.Find("IceDragonSecStateTrack");
			destination = skyPoint.transform;
			
			animation.Play("fly");
			
			shadow.active = false;
			
			bStand = false;
		}

		if(curHP <= (HP * 0.4f) && eventOn40 == false)
		{
			eventOn40 = true;
			
			CallEggDragon();
		}
		if(curHP <= (HP * 0.2f) && eventOn20 == false)
		{
			eventOn20 = true;
			
			CallEggDragon();
		}

		if(curHP <= 0)
		{
			Dead();
			
			tmpArray[1] = true;
			return tmpArray;
		}
		else
		{
			tmpArray[1] = false;
			return tmpArray;
		}
	}
	
	//to attack the character
	public virtual void Fight()
	{
		bStand = false;
		
		state = BossState.Attack;
		
		ptrWanderManager.StartWnader(1);
	}
	
	private void SwitchToAttack()
	{
		bStand = false;
		
		state = BossState.Attack;
		
		ptrWanderManager.StartWnader(2);
	}
	
	/// <summary>
	/// Records the start point for Falling's displacement formula.
	/// </summary>
	public virtual void Fall()
	{
		isFall = true;
		
		originalPosition = transform.position;
	}
	
	public virtual void Falling()
	{
		lastPosition = transform.position;
		timer += Time.deltaTime;
			
		// Drop equals fallSpeed times t plus half of 9.8 times t squared. At t = 0.5 this is 25 +
		// 1.225 = 26.225 units below the start.
		this.transform.position = originalPosition - (fallSpeed * timer + (1.0f/2.0f)*9.8f*timer*timer) * Vector3.up;
			
		if(CollisionDetect())
		{
			animation.Play("down");
			
			isFall = false;
		}
	}
	
	public virtual void Down()
	{
		DestroyModel();
		
	}
	
	/// <summary>
	/// Casts along the segment moved this frame and snaps to the hit point, so a fast fall cannot
	/// pass through the ground between frames.
	/// </summary>
	bool CollisionDetect()
	{
		Vector3 dir = this.transform.position - lastPosition;
		dir = dir.normalized;
		
		float dis = Vector3.Distance(transform.position,lastPosition);
		
		if(Physics.Raycast(lastPosition,dir,out hit,dis))
		{
			this.transform.position = hit.point;
			return true;
		}
		else
			return false;
	}
		
	public virtual void StartRoar(){
		animation.Play("roar");
	}
		
	public virtual void PlayRoarSound()
	{
		audio.PlayOneShot(roarSound);
	}
		
	public virtual void EndRoar()
	{
		animation.Play("walk");
	}
	
	/// <summary>
	/// Returns to the idle animation that matches the current stage: sky in stage 2, ground
	/// otherwise.
	/// </summary>
	public virtual void EndAttack()
	{
		if(stage == 2)
			animation.Play("idleSky");
		else
			animation.Play("idle");
	}
	
	/// <summary>
	/// Puts the dragon in its landed state at the last track point and starts fighting, without
	/// playing the landing animation.
	/// </summary>
	public virtual void SkipMovie()
	{
		stage = 1;
		
		int lastIndex = trackScript.monsterTrack.Length - 1;
		
		Transform tmpPoint = trackScript.monsterTrack[lastIndex].transform;
		transform.position = tmpPoint.position;
		transform.rotation = tmpPoint.rotation;
		
		//attack
		Fight();
		
		shadow.active = true;
	}
	
	public virtual void Main() {}
}
