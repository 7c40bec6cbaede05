/*
 * A projectile that turns to face global object 5 in Start and, after Launch, flies in a straight
 * line toward where that object was. Each frame it raycasts along the segment it just travelled.
 * On any hit while the cannon's shield is off, it takes attackValue (5) HP from the Cannon_Player
 * on global object 4 and destroys itself.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Sword : MonoBehaviour {
	
	public float speed;
	
	private Transform attackTarget;

	private bool go;
	private Vector3 dir;
	
	private float attackValue;
	
	// Collision Detect
	private RaycastHit hit;
	private Vector3 lastPosition;
	
	private Cannon_Player	ptrCannon;
	
	public Sword()
	{
		dir = Vector3.zero;
		attackValue = 5;
		lastPosition = Vector3.zero;
	}
	
	// Use this for initialization
	
	public virtual void Start () {
		attackTarget = GobalGameObjects.GetAt(5).transform;
		
		dir = attackTarget.position - transform.position;
		dir = dir.normalized;
		
		transform.rotation = Quaternion.LookRotation( dir, Vector3.up );
		
		GameObject cannon = GobalGameObjects.GetAt(4);
		ptrCannon = cannon.GetComponent<Cannon_Player>();
	}
	
	// Update is called once per frame
	
	public virtual void Update () {
		
		if( go ) {
			// The previous position lets the ray cover the whole movement of this frame.
			lastPosition = transform.position;
			transform.position += dir * speed * Time.deltaTime;
			
			if( CollisionDetect() && !ptrCannon.inShield ) {	// 軌道與砲台hit
				ptrCannon.ChangeHP( -attackValue );
				Destroy( gameObject );
				return;
			}
			
		}
	}
	
	public virtual void Launch() {
		go = true;
	}
	
	public virtual bool CollisionDetect() {
		
		Vector3 movedir = transform.position - lastPosition;
		movedir = movedir.normalized;
		
		float dist = Vector3.Distance( transform.position, lastPosition );
		
		// The ray length equals the distance moved this frame, and a hit on any collider counts.
		return Physics.Raycast( lastPosition, movedir, out hit, dist );
	}
}
