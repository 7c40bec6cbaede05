/*
 * Picks third- or first-person camera; ThirdPerson is zero, the default.
 */
using UnityEngine;

[System.Serializable]
public enum CameraMode : int
{
	ThirdPerson = 0,
	FirstPerson = 1,
}
