/*
 * Removes itself five seconds after starting, or at once on its first physics collision, where it
 * leaves an explosion with its own position and rotation.
 */
using System;
using UnityEngine;

[Serializable()]
public class Rocket : MonoBehaviour
{
	public Transform explosionPrefab;
	
	public virtual void Start()
	{
		Destroy(gameObject, 5.0f);
	}
	
	public virtual void Update()
	{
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
