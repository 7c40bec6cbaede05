/*
 * Selects X, Y or both axes, each as a fixed integer.
 */
using UnityEngine;

[System.Serializable]
public enum Dir : int
{
	X = 0,
	Y = 1,
	XandY = 2,
}
