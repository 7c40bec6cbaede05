/*
 * Holds an inspector-assigned array of track GameObjects, grouping several tracks together.
 */
using UnityEngine;

//弹道轨迹组
[System.Serializable]
public class TrackGroup : MonoBehaviour {

	
	public GameObject[] tracks;	// 弹道轨迹组
}
