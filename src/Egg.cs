using System;
using UnityEngine;

[System.Serializable]
public class Egg : MonoBehaviour {
	
	public float hp;
	public float speed;
	
	public Transform	explosionPrefab; // EGG1 ,EGG2, DRAGON EGG HAVE THE SAME EXPLOSION PREFAB
	
	private GameObject eggDragonManager;
	private GameObject specifiedTrack;
	private Transform destination;
	
	private bool bMove;
	
	public Egg()
	{
		bMove = true;
	}
	
	// Use this for initialization
	
	public virtual void Start () {
	}
	
	public virtual void Init( GameObject manager, GameObject track ) {
		eggDragonManager = manager;
		specifiedTrack = track;
		
		Track logic = specifiedTrack.GetComponent<Track>();
		destination = logic.monsterTrack[ 0 ].transform;	// destination is the first point of track
	}
	
	// Update is called once per frame
	
	public virtual void Update () {
		
		if( bMove ) {
			Vector3 moveDir = destination.position - transform.position;
			moveDir = moveDir.normalized;
			transform.position += Time.deltaTime * speed * moveDir;
		}
		
		float dist = Vector3.Distance( destination.position, transform.position );
		
		if( 1f > dist ) {
			animation.Play( "poke" );	// BEGIN POKE ANIMATION
			bMove = false;
		}
	}
	
	public virtual void Poke() {	// POKE ANIMATION HAVE THIS CALLBACK
		MonsterManager mmslogic = eggDragonManager.GetComponent<MonsterManager>();
		
		if( mmslogic == null )
			return;
			
		mmslogic.CreateMonster();
		
		Destroy( gameObject );
	}
	
	public virtual void CalcDamage( float damage ) {
		hp -= damage;
		
		if( hp <= 0 )
		{
			Instantiate( explosionPrefab, transform.position, Quaternion.identity );
			Destroy( gameObject );
		}
	}
}
