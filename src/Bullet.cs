/*
 * Moves a player shell either on a ballistic arc from its spawn point or, in missile mode, in a
 * straight line, and checks each frame for a hit by casting a ray. Hitting an egg or an enemy shot
 * adds energy to the cannon. Other hits ask the monster manager at index 0 of GobalGameObjects for
 * area damage, then spawn an explosion chosen by surface, element and Shoot.attackType. Init or
 * InitMissile sets damage, range, buff and motion.
 */
using System;
using UnityEngine;

[Serializable()]
public class Bullet : MonoBehaviour
{
	public Transform explosionPrefab;
	public Transform explosionPrefab_Double;
	public Transform explosionOnOceanPrefab;
	public Transform explosionOnOceanPrefab_Double;
	
	private float speed;
	public Property property;
	public float speedScale;
	public bool missile;
	
	private float xzRadians;
	private float xyRadians;
	private float gravity;
	private float time;
	private Vector3 orginalPosition;
	private Vector3 lastPosition;
	private RaycastHit hit;
	private MonsterManagerFather ptrManagerFather;
	private Cannon_Player ptrCannon;

	private float damage;
	private float range;
	private Vector3 direction;
	private bool stopUpdate;
	private Buff buff;
	
	public Bullet() {
		speedScale = 1.5f;
		gravity = 9.8f;
		damage = 40.0f;
		range = 10.0f;
		buff = Buff.None;
	}
	/// <summary>
	/// Update rebuilds the arc from this spawn position every frame, so later moves of the
	/// transform do not shift the path; missile shells live at most 5 seconds.
	/// </summary>
	public virtual void Awake()
	{
		orginalPosition = transform.position;
		if (missile)
			Destroy(gameObject, 5);
	}
	
	public virtual void Start()
	{
		time = 0;
		GameObject monsterFather = GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER);
		ptrManagerFather = (MonsterManagerFather)monsterFather.GetComponent(typeof(MonsterManagerFather));
		
		ptrCannon = (Cannon_Player)GobalGameObjects.GetAt(4).GetComponent(typeof(Cannon_Player));
	}
	
	public virtual void Init(float attack, float attackRange, float xz, float xy, float speedValue)
	{
		// The element scales the launcher's numbers: with attack 100 and range 10, Ice gives 70
		// damage, Fire gives 100, Flash gives 50 damage over range 15, and any other element gives
		// 100 over 10 with no buff.
		switch (property){
		case Property.Ice:
			damage = attack * 0.7f;
			range = attackRange;
			buff = Buff.Iced;
			break;
		case Property.Fire:
			damage = attack;
			range = attackRange;
			buff = Buff.Fired;
			break;
		case Property.Flash:
			damage = attack * 0.5f;
			range = attackRange * 1.5f;
			buff = Buff.Flashed;
			break;
		default:
			damage = attack;
			range = attackRange;
			break;
		}
		xzRadians = xz;
		xyRadians = xy;
		speed = speedValue;
	}
	
	public virtual void InitMissile(float attack, float attackRange, Vector3 dir)
	{
		damage = attack * 0.5f;
		range = attackRange;
		direction = dir;
		transform.forward = direction;
		speed = 200.0f;
	}
	
	public virtual void Update()
	{
		if (stopUpdate)
			return;
		
		lastPosition = transform.position;
		
		if (missile) {
			transform.position = transform.position + direction * speed * Time.deltaTime;
		}
		else {
			// Scaled time runs 1.5 times real time by default, so the arc plays out faster than
			// the frame clock.
			time += Time.deltaTime * speedScale;
			float v0x = speed * Mathf.Cos(xzRadians)*time;
			float curX = Mathf.Cos(xyRadians)*v0x;
			float curZ = Mathf.Sin(xyRadians)*v0x;
			Vector3 pos = transform.position;
			// The shell always advances toward +z, and the x offset flips sign when the z part is
			// not positive. Height follows speed·sin(xz)·t − 4.9·t²; with speed 20 and xz π/6 it
			// peaks near scaled t 1.02 (0.68 s real) at about 5.1 units.
			pos.x = (curZ>0)? orginalPosition.x+curX : orginalPosition.x-curX;
			pos.z = orginalPosition.z+Mathf.Abs(curZ);
			pos.y = orginalPosition.y + speed * Mathf.Sin(xzRadians)*time - 0.5f*gravity*Mathf.Pow(time, 2);
			transform.position = pos;
		}
		
		if (CollisionDetect()) {
			if (hit.transform.tag == "Egg") {
				Egg eggScript = (Egg)hit.transform.GetComponent(typeof(Egg));
				eggScript.CalcDamage(damage);
				Destroy(this.gameObject);
				//cannon
				GameObject target = GobalGameObjects.GetAt(4);
				Cannon_Player cannon_script = (Cannon_Player)target.GetComponent(typeof(Cannon_Player));
				cannon_script.ChangeEnergy(20.0f);
			}
			else if(hit.transform.tag == "MonsterBullet")
			{
				//cannon
				GameObject target = GobalGameObjects.GetAt(4);
				Cannon_Player cannon_script = (Cannon_Player)target.GetComponent(typeof(Cannon_Player));
				cannon_script.ChangeEnergy(20.0f);
				
				Destroy(hit.transform.gameObject);
				ExploEffect();
			}
			else {
				// Only these tags pass the struck transform to CalcDamage; any other surface deals
				// splash damage with no direct target.
				if(hit.transform.tag == "Monster" || hit.transform.tag=="BullKing" 
					|| hit.transform.tag == "SwordMaster" || hit.transform.tag == "Corsair")
					ptrManagerFather.CalcDamage(hit.point, damage, range, buff, hit.transform);
				else
					ptrManagerFather.CalcDamage(hit.point, damage, range, buff, null);
				
				ExploEffect();
			}
			
			// Blocks any further movement or hit checks on this shell.
			stopUpdate = true;
		}
	}
	
	public virtual bool CollisionDetect()
	{
		Vector3 lineDir = transform.position - lastPosition;
		lineDir = lineDir.normalized;
		float dis = Vector3.Distance(transform.position, lastPosition);
		
		// A hit snaps the shell onto the hit point and lifts it 0.5 units, so the explosion
		// spawned there sits above the surface.
		if (Physics.Raycast(lastPosition, lineDir, out hit, dis)) {
			transform.position = hit.point;
			
			float newY = transform.position.y + 0.5f;
			Vector3 v = transform.position;
			v.y = newY;
			transform.position = v;
			return true;
		}
		return false;
	}
	
	public virtual void ExploEffect()
	{
		// Flash shells never use the ocean splash. A Double attack picks the doubled variant of
		// either prefab, and Flash explosions are turned to face the main camera.
		if(hit.transform.tag == "Ocean" && property!=Property.Flash) {
			if(Shoot.attackType == AttackType.Double)
				Instantiate(explosionOnOceanPrefab_Double, transform.position, Quaternion.identity);
			else
				Instantiate(explosionOnOceanPrefab, transform.position, Quaternion.identity);
		}
		else {
			Transform t = null;
			if(Shoot.attackType == AttackType.Double)
				t = (Transform)Instantiate(explosionPrefab_Double, transform.position, Quaternion.identity);
			else
				t = (Transform)Instantiate(explosionPrefab, transform.position, Quaternion.identity);
			
			if(property == Property.Flash && t!=null && Camera.main!=null)
				t.LookAt(Camera.main.transform);
		}
		
		Destroy(this.gameObject);
	}
	
	public virtual void Main()
	{
	}
	
}
