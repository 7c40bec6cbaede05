/*
 * Names a rotation axis X, Y or Z as 0, 1, 2.
 */
using UnityEngine;

[System.Serializable]
public enum RotateAxis : int
{
	X = 0,
	Y = 1,
	Z = 2,
}
