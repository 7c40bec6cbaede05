/*
 * Applies periodic area damage through the monster manager while its CollisionDetect reports
 * contact, a ray 10 units along its forward axis, looking up that manager and the cannon's Shoot
 * component at start.
 */
using System;
using UnityEngine;

[Serializable()]
public class FireLine : MonoBehaviour
{
	private RaycastHit hit;
	private MonsterManagerFather ptrManagerFather;
	private float timer;
	private float interval;
	private float damage;
	private Shoot ptrShoot;
	
	public FireLine() {
		interval = 1.0f;
		damage = 20.0f;
	}
	
	public virtual void Start()
	{
		timer = 0;
		GameObject monsterFather = GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER);
		ptrManagerFather = (MonsterManagerFather)monsterFather.GetComponent(typeof(MonsterManagerFather));
		GameObject cannon= GobalGameObjects.GetAt(4);
		ptrShoot = (Shoot)cannon.GetComponentInChildren(typeof(Shoot));
	}
	
	public virtual void Update()
	{
		if (CollisionDetect()) {
			timer += Time.deltaTime;
			// Contact time adds up and is kept when contact stops; past one second it deals 20
			// damage in radius 5 at the hit point and resets.
			if ((timer > interval)) {
				ptrManagerFather.CalcDamage(hit.point, damage, 5.0f, Buff.None, null);
				timer = 0;
			}
		}
	}
	
	public virtual bool CollisionDetect()
	{
		return Physics.Raycast(transform.position, transform.forward, out hit, 10.0f);
	}
	
	public virtual void Main()
	{
	}
	
}
