/*
 * Holds an inspector-assigned array of GameObjects that make up a monster track.
 */
using UnityEngine;

//怪物弹道轨迹
[System.Serializable]
public class Track : MonoBehaviour {
	public GameObject[] monsterTrack;
}
