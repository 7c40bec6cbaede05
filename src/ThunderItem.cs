/*
 * Plays "ThunderAnim" at five times normal speed; End destroys the parent object.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ThunderItem : MonoBehaviour {
	
	public ThunderItem()
	{
	}
	
	// Use this for initialization
	
	public virtual void Start () {
		
		animation[ "ThunderAnim" ].speed = 5;
	}

	public virtual void End () {
		Destroy( transform.parent.gameObject );
	}
}
