/*
 * Named slots for shared scene objects, each with a fixed integer index.
 */
using UnityEngine;

[System.Serializable]
public enum GobalObjectName : int
{
	MONSTERMANAGER_FATHER = 0,
	SUBLEVEL_MANAGER = 1,
	TRACK_MANAGER = 3,
	ICEDRAGON_SNOW = 8,
	CHANGESCENESTYLE = 14,
}
