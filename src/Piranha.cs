/*
 * Spawns a hidden monster that sits below its spawn point behind a pre-appear effect. After
 * birthTime it shows its meshes, launches its MonsterBullet at global object 5 with the given
 * damage, and plays the appear effect at the original spot. Detonate spawns an explosion and
 * removes it.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Piranha : MonoBehaviour {
	
	public float damage;
	private float yOffset;
	
	public float birthTime;
	
	public Transform appearPrefab;
	public Transform preAppearPrefab;
	public Transform explosionPrefab;
	
	public float destroyEffectTime;
	
	
	private bool isBirthing;
	private Transform birthEffect;
	private float birthCounter;
	private bool birthOnce;
	
	private Transform attackTarget;
	private MonsterBullet	ptrMonsterBullet;
	
	
	public Piranha()
	{
		isBirthing = true;
		birthOnce = true;
		yOffset = 5;
	}
	
	// Use this for initialization
	
	public virtual void Start () {
		
		attackTarget = GobalGameObjects.GetAt(5).transform;
		ptrMonsterBullet = GetComponent<MonsterBullet>();
		
		Render(false);
		birthEffect = Instantiate( preAppearPrefab, transform.position, Quaternion.identity ) as Transform;
		
		Vector3 tempPosition = transform.position;
		// Sinks the body yOffset units (5 by default); the appear effect adds yOffset back to land
		// at the original height.
		tempPosition.y -= yOffset;
		transform.position = tempPosition;
	}
	
	private void Render( bool @bool ) {
		
		Component[] childs = gameObject.GetComponentsInChildren( typeof( SkinnedMeshRenderer ) );    
		foreach ( SkinnedMeshRenderer ua in childs ) {
			ua.enabled = @bool;
		}
	}
	
	// Update is called once per frame
	
	public virtual void Update () {
		
		if( isBirthing ) {
			birthCounter += Time.deltaTime;
			
			// birthOnce limits the reveal and bullet launch to one frame, though the birth phase
			// lasts until destroyEffectTime.
			if( birthCounter > birthTime && birthOnce ) {
				Render(true);
				birthOnce = false;
				
				ptrMonsterBullet.Init( transform.position, attackTarget.position, damage );
				
				Vector3 position = transform.position + new Vector3( 0, yOffset, 0 );
				Instantiate( appearPrefab, position , Quaternion.identity );
			}
			
			// If destroyEffectTime is below birthTime, the birth phase ends before the reveal
			// branch can run.
			if( birthCounter > destroyEffectTime ) {
				if( birthEffect != null )
					Destroy( birthEffect.gameObject );
					
				isBirthing = false;
			}
		}
	}
	
	public virtual void Detonate() {
		Instantiate( explosionPrefab, transform.position, Quaternion.identity );
		Destroy( gameObject );
	}
}
