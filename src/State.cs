/*
 * Lists unit states as fixed integers; Stand is zero, the default.
 */
using UnityEngine;

[System.Serializable]
public enum State : int
{
	Stand = 0,
	Walk = 1,
	Attack = 2,
	Dead = 3,
	TimeStop = 4,
	RunAway = 5,
}
