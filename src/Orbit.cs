/*
 * Picks a straight-line or Parapola orbit, stored as fixed integers.
 */
using UnityEngine;

[System.Serializable]
public enum Orbit : int
{
	Line = 0,
	Parapola = 1,
}
