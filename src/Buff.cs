/*
 * Lists buff effects as fixed integers, with None as zero default.
 */
using UnityEngine;

[System.Serializable]
public enum Buff : int
{
	None = 0,
	Iced = 1,
	Fired = 2,
	Flashed = 3,
}
