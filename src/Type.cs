/*
 * Marks a point as Start or Dest, values 0 and 1.
 */
using UnityEngine;

[System.Serializable]
public enum Type : int
{
	Start = 0,
	Dest = 1,
}
