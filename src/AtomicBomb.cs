/*
 * Drives an air-strike bomb that speeds up along its forward axis from its spawn point and probes
 * ahead with a raycast. On contact it spawns an explosion and hides the target marker. One second
 * later it deals area damage through the shared monster manager and removes itself.
 */
using System;
using UnityEngine;

[Serializable()]
public class AtomicBomb : MonoBehaviour
{
	public Transform explosionPrefab;
	public float orginalSpeed;
	
	private Vector3 originalPosition;
	private float timer;
	private RaycastHit hit;
	private MonsterManagerFather ptrManagerFather;
	private float delayTime;
	private float explosionTime;
	
	private bool toExplosion;
	private bool collide;
	
	public AtomicBomb() {
		delayTime = 1.0f;
	}
	
	public virtual void Start()
	{
		GameObject monsterFather = GobalGameObjects.GetAt((int)GobalObjectName.MONSTERMANAGER_FATHER);
		ptrManagerFather = (MonsterManagerFather)monsterFather.GetComponent(typeof(MonsterManagerFather));
		originalPosition = transform.position;
	}
	
	public virtual void Update()
	{
		if (((Time.time - explosionTime) > delayTime) && toExplosion) {
			ptrManagerFather.CalcDamage(hit.point, 500.0f, 500.0f, Buff.None, null);
			toExplosion = false;
			Destroy(this.gameObject);
		}
		
		if (collide)
			renderer.enabled = false;
		else {
			timer += Time.deltaTime;
			// Distance grows as orginalSpeed·t + 4.9·t²; with orginalSpeed 10, after 2 s the bomb
			// is 20 + 19.6 = 39.6 units along forward.
			transform.position = originalPosition + (orginalSpeed * timer + 4.9f * timer * timer) * transform.forward;
			
			if (CollisionDetect()) {
				Instantiate(explosionPrefab, hit.point, Quaternion.identity);
				toExplosion = true;
				collide = true;
				explosionTime = Time.time;
				GameObject target = GameObject.Find("ShillEffect_AtmoicTarget");
				if(target!=null)
					target.SetActiveRecursively(false);
			}
		}
		
		
		
	}
	
	public virtual bool CollisionDetect()
	{
		// The ray reaches 10 units ahead, so the hit is registered before the bomb body touches
		// the surface.
		return Physics.Raycast(transform.position, transform.forward, out hit, 10.0f);
	}
	
	public virtual void Main()
	{
	}
	
}
