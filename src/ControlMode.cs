/*
 * Picks acceleration or joystick control, stored as fixed integer values.
 */
using UnityEngine;

[System.Serializable]
public enum ControlMode : int
{
	Contoll_Acceleration = 0,
	Contoll_Joystick = 1,
}
