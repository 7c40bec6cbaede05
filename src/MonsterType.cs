/*
 * Marks monsters as ground or flying, stored as fixed integers.
 */
using UnityEngine;

[System.Serializable]
public enum MonsterType : int
{
	Ground = 0,
	Fly = 1,
}
