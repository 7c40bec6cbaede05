/*
 * Moves an enemy shot from a start point toward the cannon, either straight or on a parabola
 * fitted through both ends. Nothing moves until Init stores the endpoints, attack value and cannon
 * reference. When the ray over a frame's movement strikes AttackPoint_Cannon, the shot deals
 * armor-scaled damage unless the cannon is shielded and may shake or ice the main camera. It then
 * plays its sound, hides its meshes and is destroyed a second later.
 */
using System;
using UnityEngine;

[Serializable()]
public class MonsterBullet : MonoBehaviour
{
	public float speed;
	public Orbit orbit;
	public float m_a;
	
	public bool piranhaBomb;
	public bool selfRotation;
	public bool blow;
	public bool ice;
	public bool billboard;
	
	public RotateAxis rotateAxis;
	public float rotateSpeed;
	
	public AudioClip flySound;
	public AudioClip exploSound;
	
	private RaycastHit hit;
	private Vector3 dir;
	private Vector3 startPos;
	private Vector3 endPos;
	private float attackValue;
	
	private float m_b;
	private float timer;
	
	private Vector3 lastPosition;
	
	private bool hasInit;
	
	private Cannon_Player ptrCannon;
	
	
	public MonsterBullet() {
		speed = 5;
		m_a = -0.055f;
		dir = Vector3.zero;
		startPos = Vector3.zero;
		endPos = Vector3.zero;
		lastPosition = Vector3.zero;
	}
	
	public virtual void Init(Vector3 start, Vector3 end, float attack)
	{
		startPos = start;
		endPos = end;
		dir = end-start;
		dir = dir.normalized;
		attackValue = attack;
		
		if (orbit == Orbit.Parapola) {
			float x1 = start.x, y1 = start.y, z1 = start.z;
			float x2 = end.x, y2 = end.y, z2 = end.z;
			float x = 0;
			
			float y = Mathf.Sqrt( (x2-x1)*(x2-x1)+(z2-z1)*(z2-z1) );
			
			// With x fixed at 0 and y the horizontal start-to-end distance, m_b makes the height
			// offset equal y2 − y1 at distance y, so the arc lands at the end height. For start
			// (0,0,0) and end (30,0,40), y is 50, m_b is 2.75 and the peak at distance 25 is about
			// 34.4.
			m_b = (y1-y2)/(x-y)-m_a*(x+y);
		}
		
		hasInit = true;
		
		GameObject cannon = GobalGameObjects.GetAt(4);
		ptrCannon = (Cannon_Player)cannon.GetComponent(typeof(Cannon_Player));
		
		if (flySound != null && PlayerData.Audio == 1)
			audio.PlayOneShot(flySound);
	}
	
	
	
	public virtual void Update()
	{
		if (!hasInit)
			return;
		
		lastPosition = transform.position;
		
		if (orbit == Orbit.Line) {
			transform.position = transform.position + dir * speed * Time.deltaTime;
		}
		else if (orbit == Orbit.Parapola) {
			timer += Time.deltaTime;
			float rad = Mathf.Atan(dir.z/dir.x);
			Vector2 v = new Vector2(dir.x, dir.z);
			Vector2 disV = v * speed * timer;
			float dis = disV.magnitude;
			Vector3 pos = transform.position;
			// The quadrant comes from the signs of dir; the absolute cos and sin only split the
			// travelled distance between x and z.
			pos.x = (dir.x > 0) ? startPos.x + Mathf.Abs(Mathf.Cos(rad)) * dis : startPos.x - Mathf.Abs(Mathf.Cos(rad)) * dis;
			pos.z = (dir.z > 0) ? startPos.z + Mathf.Abs(Mathf.Sin(rad)) * dis : startPos.z - Mathf.Abs(Mathf.Sin(rad)) * dis;
			pos.y = startPos.y + (m_a*dis*dis + m_b*dis);
			transform.position = pos;
		}
		
		if (selfRotation) {
			Vector3 rotVector = Vector3.zero;
			switch (rotateAxis) {
			case RotateAxis.X:
				rotVector = Vector3.right;
				break;
			case RotateAxis.Y:
				rotVector = Vector3.up;
				break;
			case RotateAxis.Z:
				rotVector = Vector3.forward;
				break;
			}
			transform.Rotate(rotVector, Time.deltaTime*rotateSpeed);
		}
		else {
			Vector3 newDir = transform.position - lastPosition;
			if( newDir != Vector3.zero)
				transform.forward = Vector3.Normalize(newDir);
		}
		
		if(billboard)
			transform.LookAt(Camera.main.transform);
		
		if(CollisionDetect()) {
			if(!ptrCannon.inShield) {
				// armor acts as a multiplier: attack 30 with armor 0.8 removes 24 HP.
				float effect = attackValue * ptrCannon.GetData().armor;
				ptrCannon.ChangeHP(-effect);
				
				if(ice || blow) {
					MainCamera camera = (MainCamera)Camera.main.GetComponent(typeof(MainCamera));
					
					if(camera!=null) {
						// blow takes precedence, so a shot with both flags only shakes the camera.
						if(blow)
							camera.StartCoroutine(camera.Shake());
						else if(ice)
							camera.Ice();
					}
				}
			}
				
			if(exploSound!=null && PlayerData.Audio == 1) {
				audio.PlayOneShot(exploSound);
			}
			
			Component[] meshes = GetComponentsInChildren(typeof(MeshRenderer));
			foreach (MeshRenderer r in meshes)
			{
				r.enabled = false;
			}
			
			hasInit = false;
			
			// The object stays for one second with meshes hidden and updates halted, so it still
			// exists while the explosion clip plays.
			Destroy(gameObject, 1.0f);
			
			
		}
	}
	
	public virtual bool CollisionDetect()
	{
		Vector3 lineDir = transform.position - lastPosition;
		lineDir = lineDir.normalized;
		float dis = Vector3.Distance(transform.position, lastPosition);
		
		if (Physics.Raycast(lastPosition, lineDir, out hit, dis)) {
			// Any other hit is ignored, and the shot keeps flying through it.
			if(hit.transform.name == "AttackPoint_Cannon")
				return true;
			else
				return false;
		}
		return false;
	}
	
	public virtual void Main()
	{
	}
	
}
