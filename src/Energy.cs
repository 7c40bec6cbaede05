/*
 * Moves an energy pickup from its spawn point toward the object that GobalGameObjects.GetAt(7)
 * returns. It moves in a straight line in x and z and follows a parabola in y. Start fixes the
 * endpoints and the curve, and Update recomputes the position from elapsed time, not from the last
 * frame. FillEnergy passes a value to the Cannon_Player on object 4 and stops the self-destroy
 * check.
 */
using System;
using UnityEngine;


[Serializable]
public class Energy
	: MonoBehaviour
{
	public float speed;
	public float m_a;
	RaycastHit hit;
	Vector3 dir;
	Vector3 startPos;
	Vector3 endPos;
	float attackValue;
	float m_b;
	float timer;
	Transform dest;
	float lifeTime;
	float energyValue;
	bool hasFilled;

	public Energy()
	{
		speed = 5;
		m_a = -0.055f;
		dir = Vector3.zero;
		startPos = Vector3.zero;
		endPos = Vector3.zero;
		lifeTime = 5;
	}

	public virtual void Start()
	{
		dest = GobalGameObjects.GetAt(7).transform;
		startPos = transform.position;
		endPos = dest.position;
		dir = endPos - startPos;
		dir = dir.normalized;
		// Chosen so that y = start.y + m_a·d² + m_b·d equals endPos.y at the horizontal distance
		// D. For equal heights and D = 10, m_b = 0.55, the peak at d = 5 is 1.375 and d = 10 gives
		// 0.
		m_b = (startPos.y - endPos.y) / (0 - Mathf.Sqrt((endPos.x - startPos.x) * (endPos.x - startPos.x) + (endPos.z - startPos.z) * (endPos.z - startPos.z))) - m_a * (0 + Mathf.Sqrt((endPos.x - startPos.x) * (endPos.x - startPos.x) + (endPos.z - startPos.z) * (endPos.z - startPos.z)));
	}
	public virtual void Update()
	{
		timer += Time.deltaTime;
		float Alpha = Mathf.Atan(dir.z / dir.x);
		// dir is normalised in 3D, so horizontal progress is speed times the horizontal share of
		// dir times elapsed time.
		Vector2 Distance = new Vector2(dir.x, dir.z) * this.speed * this.timer;
		float disMag = Distance.magnitude;

		// The signs of dir pick the direction along each axis; Alpha only supplies the magnitudes.
		if (dir.x > 0)
		{
			transform.position = new Vector3(startPos.x + Mathf.Abs(Mathf.Cos(Alpha)) * disMag, transform.position.y, transform.position.z);
		}
		else
		{
			transform.position = new Vector3(startPos.x - Mathf.Abs(Mathf.Cos(Alpha)) * disMag, transform.position.y, transform.position.z);
		}
		if (dir.z > 0)
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, startPos.z + Mathf.Abs(Mathf.Sin(Alpha)) * disMag);
		}
		else
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, startPos.z - Mathf.Abs(Mathf.Sin(Alpha)) * disMag);
		}
		transform.position = new Vector3(transform.position.x, startPos.y + m_a * disMag * disMag + m_b * disMag, transform.position.z);
		var dist = Vector3.Distance(transform.position, dest.position);
		// Destroy is delayed one second. Once FillEnergy has run, the pickup no longer removes
		// itself here.
		if (!hasFilled && dist < 1.0f)
			Destroy(gameObject, 1);
	}
	public virtual void FillEnergy(float value)
	{
		hasFilled = true;
		GameObject cannon = GobalGameObjects.GetAt(4);
		Cannon_Player Player_Script = (Cannon_Player)cannon.GetComponent(typeof(Cannon_Player));
		Player_Script.ChangeEnergy(value);
	}
}
