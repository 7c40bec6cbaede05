/*
 * A one-shot effect object that destroys itself two seconds after starting.
 */
using System;
using UnityEngine;

[Serializable()]
public class Mending : MonoBehaviour
{
	public virtual void Start()
	{
		Destroy(gameObject, 2);
	}
	
	public virtual void Main()
	{
	}
	
}
