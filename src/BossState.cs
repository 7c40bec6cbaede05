/*
 * Lists boss phases as fixed integers, Drama first at value 0.
 */
using UnityEngine;

[System.Serializable]
public enum BossState : int
{
	Drama = 0,
	Attack = 1,
	Dead = 2,
	TimeStop = 3,
}
