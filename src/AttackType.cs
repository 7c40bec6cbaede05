/*
 * Lists attack outcomes as fixed integers; None is 4, not 0.
 */
using UnityEngine;

[System.Serializable]
public enum AttackType : int
{
	Normal = 0,
	Double = 1,
	Critical = 2,
	DoubleAndCritical = 3,
	None = 4,
}
