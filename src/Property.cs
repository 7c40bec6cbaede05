/*
 * Lists element properties as fixed integers, with None as zero.
 */
using UnityEngine;

[System.Serializable]
public enum Property : int
{
	None = 0,
	Ice = 1,
	Wind = 2,
	Flash = 3,
	Fire = 4,
}
