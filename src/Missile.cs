/*
 * Flies in a straight line along the direction given to Init and faces that way. It explodes on
 * its first physics collision and removes itself after ten seconds of flight.
 */
using System;
using UnityEngine;

[Serializable()]
public class Missile : MonoBehaviour
{
	
	public Transform explosionPrefab;
	public float speed;
	public float damage;
	
	private Vector3 direction;
	private float surviveTime;
	private float surviveTimer;
	
	public Missile() {
		surviveTime = 10.0f;
	}
	
	public virtual void Start()
	{
	}
	
	public virtual void Init(Vector3 origin, Vector3 dir, float damage)
	{
		transform.position = origin;
		direction = dir;
		this.damage = damage;
		transform.forward = direction;
	}
	
	public virtual void Update()
	{
		surviveTimer += Time.deltaTime;
		if ((surviveTimer > surviveTime)) {
			Destroy(this.gameObject);
		}
		// The step is scaled by frame time, so speed is in units per second whatever the frame
		// rate.
		transform.position = transform.position + direction * speed * Time.deltaTime;
	}
	
	public virtual void OnCollisionEnter()
	{
		Instantiate(explosionPrefab, transform.position, transform.rotation);
		Destroy(this.gameObject);
	}
	
	public virtual void Main()
	{
	}
	
}
