/*
 * Launch spawns the bomb prefab at the configured position with the prefab's own rotation, then
 * turns on the warning circle.
 */
using System;
using UnityEngine;

[Serializable()]
public class AtomicBombController : MonoBehaviour
{
	public Transform bombPrefab;
	public GameObject warningCircle;
	public Vector3 position;
	
	public virtual void Launch()
	{
		Instantiate(bombPrefab, position, bombPrefab.rotation);
		warningCircle.SetActiveRecursively(true);
	}
	
	public virtual void Main()
	{
	}
}
