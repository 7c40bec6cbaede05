/*
 * Moves a pickup at speed units per second toward whichever of two global points is nearer at
 * Start. Within 1 unit of it, the pickup tells the current sub-level to collect energy and
 * destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class TowerEnergy : MonoBehaviour {
	public float speed;
	private Vector3 energyLeft;
	private Vector3 energyRight;
	private Vector3 dest;

	public void Start () {
		energyLeft = GobalGameObjects.GetAt(10).transform.position;
		energyRight = GobalGameObjects.GetAt(11).transform.position;
		float dis1 = Vector3.Distance(energyLeft, transform.position);
		float dis2 = Vector3.Distance(energyRight, transform.position);
		// Ties go to the left point.
		if (dis1 > dis2) dest = energyRight;
		else dest = energyLeft;
	}
	
	public void Update () {
		// update position
		Vector3 dir = dest - transform.position;
		dir = dir.normalized;
		// The target is fixed at Start, so the pickup does not follow if that point moves.
		transform.position += Time.deltaTime * speed * dir;
		float dis = Vector3.Distance(transform.position, dest);
		if (dis < 1)
		{
			SubLevelManager subLevelManager = GobalGameObjects.GetAt((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent<SubLevelManager>();
			SubLevel subLevel = subLevelManager.GetCurSubLevel();
			subLevel.CollectEnergy();
			Destroy(gameObject);
		}
	}
}
