/*
 * Drives a ship-like boss: it follows track points while the state is Drama, and fights once Fight
 * or SkipMovie switches it to Attack. In Attack, Update asks WanderManager for destinations and
 * moves toward them. On each arrival it picks a firing pattern from the wander index: an aimed
 * front shot run as a coroutine, or four-shot side volleys. Attacked lowers HP and returns an
 * Array of [HP fraction, killed]. It enables a named MonsterManager once at 20% HP and switches to
 * Dead at zero, after which Update sinks the model until a downward raycast hits ground. TimeStop
 * and TimeResume save and restore the state around a freeze.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class Corsair : MonoBehaviour
{
    /// <summary>
    /// HP is the maximum. Move uses speed outside Attack and moveSpeed in Attack. rotateSpeed
    /// scales the per-frame Slerp toward the heading.
    /// </summary>
    public float HP = 100;
    public float speed = 1;
    public float moveSpeed = 10;
	public float rotateSpeed = 5;
	
	/// <summary>
	/// interval is the number of seconds between side shots. smooth scales the turn toward the
	/// target before a front shot.
	/// </summary>
	public float interval = 0.5f;
	public float smooth = 0.5f;
	
	public Transform fontBulletPrefab;
	public Transform sideBulletPrefab;
	public Transform frontCannon;		//正面发射的小炮
	public Transform[] leftCannons;		//左边发射的小炮
	public Transform[] rightCannons;	//右边发射的小炮
					
	public Transform sparkPrefab;		//开炮的闪电圈
	
	private float curHP;
	private BossState state = BossState.Drama;
	private int trackIndex;
	private Transform attackTarget;
	private Transform destination;
	
	private Track trackScript;
	private GameObject track;
	
	//for sinking
	private Vector3 moveDirection;
	
	private gui_MonstersHp ptrMonstersHp;
	
	private HPTextControl ptrHPText;
	
	/// <summary>
	/// Update sets these flags from the wander index on arrival, and only while bStand is true.
	/// FrontFire, LeftFire and RightFire clear them together with bStand when a pattern finishes.
	/// </summary>
	private bool frontFire;
	private bool leftFire;
	private bool rightFire;
	
	/// <summary>
	/// Stays true until the front shot is spawned, so Update stops starting new FrontFire
	/// coroutines during the 2-second wait.
	/// </summary>
	private bool firstTime = true;	//it should be initial when instant
	
	/// <summary>
	/// Shared by LeftFire and RightFire: timer counts seconds toward interval, and counter indexes
	/// the cannon array from 0 to 3.
	/// </summary>
	private float timer;
	private float counter;
	private SubLevelManager ptrSubLevelManager;
	private WanderManager ptrWanderManager;
	
	private bool bStand;
	
	/// <summary>
	/// Helper object whose transform carries each wander position, so destination can stay a
	/// Transform.
	/// </summary>
	private GameObject wanderDest;
	
	private BossState lastState;
	
	private Quaternion deadRotation;
	
	private bool eventOn20;
	/// <summary>
	/// Refuses to run when already dead or stopped, so lastState never records TimeStop itself.
	/// </summary>
	public virtual void TimeStop()
	{
		if (state == BossState.Dead || state == BossState.TimeStop)
			return;
		
		lastState = state;
		state = BossState.TimeStop;
	}
	
	public virtual void TimeResume()
	{
		if (state != BossState.TimeStop)
			return;
		
		state = lastState;
	}
	
	public virtual void Pause(bool @bool)
	{
		if (state == BossState.TimeStop)
			return;
		
		float p;
		if (@bool == true)
			p = 0;
		else
			p = 1;

	}
	
	/// <summary>
	/// SetTrack must run before this for the track to be used: it leaves trackIndex at 1, so
	/// destination becomes the second track point. Without a track of at least two points, the boss
	/// heads straight at attackTarget.
	/// </summary>
	public virtual void Start()
	{
		curHP = HP;
		
		wanderDest = new GameObject();
		
		attackTarget = GobalGameObjects.GetAt(5).transform;
		
		if(trackScript != null && trackScript.monsterTrack.Length > 1)
			destination = trackScript.monsterTrack[trackIndex].transform;
		else
			destination = attackTarget;
		
		ptrHPText = GobalGameObjects.GetAt(9).GetComponent(typeof(HPTextControl)) as HPTextControl;
		
		ptrWanderManager = this.GetComponent(typeof(WanderManager)) as WanderManager;
		
		PlayerData.Music = 0;
	}
	
	/// <summary>
	/// Steps toward destination and turns gradually toward the travel direction. A zero offset
	/// returns early, so zero is neither normalized nor passed to LookRotation.
	/// </summary>
	void Move()
	{
		moveDirection = destination.position - transform.position;
		
		if(moveDirection == Vector3.zero)
		{
			return;
		}
		
		moveDirection = moveDirection.normalized;
		
		Vector3 move;
		if(state == BossState.Attack)
			move = moveDirection*moveSpeed*Time.deltaTime;
		else
			move = moveDirection*speed*Time.deltaTime;
		
		transform.position += move;
		
		Quaternion rotation = Quaternion.LookRotation(moveDirection);
		transform.rotation = Quaternion.Slerp(transform.rotation,rotation,Time.deltaTime*rotateSpeed);
	}
	
	public virtual void Update()
	{
		if(state == BossState.TimeStop)
			return;
		
		if(state == BossState.Dead)
			Sinking();
		else 
		{
			if(bStand)
			{
				if(frontFire == true && firstTime == true)
					StartCoroutine(FrontFire());
				else if(leftFire == true)
					LeftFire();
				else if(rightFire == true)
					RightFire();
			}
			else 
			{
				// When bStand is false, Attack mode follows wander destinations and any other
				// state walks the track.
				if(state == BossState.Attack)
				{
					// Element 0 says whether a new destination is supplied, and element 1 holds
					// its position.
					Array dest = ptrWanderManager.GetDestination();
					
					if((bool)dest[0] == false)
					{
						Move();
					
						// Arrival happens when the remaining distance is under one frame's step.
						// For example, moveSpeed 10 at deltaTime 0.02 gives 0.2 units.
						float step = moveSpeed*Time.deltaTime;
					
						float distance = Vector3.Distance(destination.position,transform.position);
					
						if(step > distance)
						{
							ptrWanderManager.Arrive();
							
							bStand = true;
							
							// Indices 0 and 4 fire front, 1 and 7 fire left, and 3 and 5 fire
							// right. Indices 2 and 6 clear bStand, so wandering continues next
							// frame. Other values set no flag.
							int tmpIndex = ptrWanderManager.GetIndex();
							switch(tmpIndex) {
							case 0:	//front
								frontFire = true;
								break;
							
							case 1: //left
								leftFire = true;
								break;
								
							case 2:
								bStand = false;
								break;
								
							case 3:	//right
								rightFire = true;
								break;
								
							case 4:	//front
								frontFire = true;
								
								break;
							
							case 5: //right
								rightFire = true;
								break;
							
							case 6:
								bStand = false;
								break;
							
							case 7: //left
								leftFire = true;
								break;
								
							default:
								break;
							}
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
				
					// Snaps to the point and its rotation, then advances. Past the last point the
					// boss stands until Fight switches it to Attack.
					if(step > distance)
					{
						transform.position = destination.position;
						this.transform.rotation = destination.rotation;
						
						trackIndex = trackIndex + 1;
				
						if (trackIndex >= trackScript.monsterTrack.Length)
							bStand = true;
						else
							destination = trackScript.monsterTrack[trackIndex].transform;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// deadRotation is the current rotation pitched by -30 degrees about the ship's own X axis, and
	/// Sinking slerps toward it.
	/// </summary>
	public virtual void Dead()
	{
		trackIndex = 0;
		
		state = BossState.Dead;
		
		Quaternion tmpRot = Quaternion.Euler (-30.0f, 0, 0);
		deadRotation = transform.rotation * tmpRot;
		
		audio.Stop();
		
		PlayerData.Music = 1;
	}
	
	public virtual void DestroyModel()
	{
		//destory the wanderDest if it exists
		if(wanderDest != null)
			Destroy(wanderDest);
		Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Places the boss on the first track point and then skips past it, so movement starts toward
	/// point 1.
	/// </summary>
	public virtual void SetTrack(GameObject trackGroup)
	{
		//always has track with monster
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
	/// A dead boss takes no damage and reports false. Example with HP 100 and curHP 30: a hit of 15
	/// leaves 15, so element 0 is 0.15 and the 20% event fires.
	/// </summary>
	public virtual Array Attacked(float damValue)
	{	
		Array tmpArray = new Array();
		
		float curHPPro = curHP / HP;
		
		tmpArray[0] = curHPPro;
		
		if(state == BossState.Dead)
		{
			tmpArray[1] = false;
			return tmpArray;	//cannot
		}
		
		curHP -= damValue;	
		
		curHPPro = curHP / HP;
		
		tmpArray[0] = curHPPro;
		
		//draw the hp text
		ptrHPText.ReduceHPOnUI(transform,(int)damValue);
		
		// Fires once: with HP 100 the threshold is 20, and eventOn20 blocks repeats.
		if(curHP <= (HP * 0.2f) && eventOn20 == false)
		{
			GameObject tmpObj = GameObject.Find("CorsairJayManager");
			MonsterManager tmpManager = tmpObj.GetComponent(typeof(MonsterManager)) as MonsterManager;
			
			tmpManager.enabled = true;
			
			eventOn20 = true;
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
	
	//skip the movie
	public virtual void SkipMovie()
	{
		// Jumps to the last track point. This requires SetTrack to have supplied a non-empty
		// track.
		int lastIndex = trackScript.monsterTrack.Length - 1;
		
		Transform tmpPoint = trackScript.monsterTrack[lastIndex].transform;
		transform.position = tmpPoint.position;
		transform.rotation = tmpPoint.rotation;
		
		//attack
		Fight();
	}
	
	
	//ani
	private IEnumerator FrontFire()
	{
		Vector3 dir = attackTarget.position - transform.position;
		// Zeroing y keeps the turn to yaw only.
		dir.y = 0;
		Quaternion rotation = Quaternion.LookRotation(dir);
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation,rotation,Time.deltaTime*smooth);
		
		// Negating all four components gives a quaternion for the same orientation.
		Quaternion negRotation = new Quaternion(-rotation.x,-rotation.y,-rotation.z,-rotation.w);
		
		float angle = Quaternion.Angle(negRotation, this.transform.rotation);
		if(angle <= 0.5f)
		{
			//配置一个小一点的炮弹
			if(firstTime == true)
			{
				Transform bullet = Instantiate(fontBulletPrefab, this.transform.position, Quaternion.identity) as Transform;
				MonsterBullet monsterBullet = bullet.GetComponent(typeof(MonsterBullet)) as MonsterBullet;
				monsterBullet.Init(frontCannon.position, attackTarget.position, 30);
				
				firstTime = false;
			}
			
			// Holds the stand for 2 seconds after firing, then resets so the next front arrival
			// can fire again.
			yield return new WaitForSeconds(2);
			
			frontFire = false;
			bStand = false;
			firstTime = true;
		}
	}
	
	/// <summary>
	/// Fires one shot every interval seconds from leftCannons[counter], with a spark at that
	/// cannon. After four shots it resumes wandering; with interval 0.5 that takes about 2 seconds.
	/// The array needs at least four cannons.
	/// </summary>
	private void LeftFire()
	{
		timer += Time.deltaTime;
		if(timer >= interval)
		{
			Transform bullet = Instantiate(sideBulletPrefab, this.transform.position, Quaternion.identity) as Transform;
			MonsterBullet monsterBullet = bullet.GetComponent(typeof(MonsterBullet)) as MonsterBullet;
			monsterBullet.Init(leftCannons[(int)counter].position, attackTarget.position, 20);
			
			Instantiate(sparkPrefab, leftCannons[(int)counter].position, Quaternion.identity);
			
			counter++;
			timer = 0;
		
			// counter only ever steps by 1 from 0, so this float equality is reached exactly.
			if(counter == 4)
			{
				counter = 0;
				leftFire = false;
				bStand = false;
			}
		}
	}
	
	/// <summary>
	/// Mirrors LeftFire, but uses rightCannons and clears rightFire.
	/// </summary>
	private void RightFire()
	{
		timer += Time.deltaTime;
		if(timer >= interval)
		{
			Transform bullet = Instantiate(sideBulletPrefab, this.transform.position, Quaternion.identity) as Transform;
			MonsterBullet monsterBullet = bullet.GetComponent(typeof(MonsterBullet)) as MonsterBullet;
			monsterBullet.Init(rightCannons[(int)counter].position, attackTarget.position, 20);
			
			Instantiate(sparkPrefab, rightCannons[(int)counter].position, Quaternion.identity);
			
			counter++;
			timer = 0;
		
			if(counter == 4)
			{
				counter = 0;
				rightFire = false;
				bStand = false;
			}
		}
	}
	
	/// <summary>
	/// Descends 5 units per second while tilting toward deadRotation. It removes the boss once
	/// CollisionDetect reports ground.
	/// </summary>
	private void Sinking()
	{
		//先直接沉下去
		Vector3 tmpPos = this.transform.position;
		tmpPos.y = tmpPos.y - 1.0f * 5 * Time.deltaTime;
		this.transform.position = tmpPos;
		
		this.transform.rotation = Quaternion.Slerp(this.transform.rotation, deadRotation, Time.deltaTime);
		
		if(CollisionDetect())
			DestroyModel();
	}
	
	/// <summary>
	/// Casts 1 unit straight down. It is true only when the hit object's name equals the literal.
	/// </summary>
	public virtual bool CollisionDetect()
	{
		RaycastHit tmpHit = new RaycastHit();
		if(Physics.Raycast(transform.position,-Vector3.up,out tmpHit,1.0f))
			if(tmpHit.transform.name == "dixing")
				return true;
		return false;
	}
	
	public virtual void Main() {}
}
