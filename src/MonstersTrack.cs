/*
 * Hides the object's renderer at start, so it stays in the scene unseen.
 */
using System;
using UnityEngine;

[Serializable]
public class MonstersTrack : MonoBehaviour {

	// 初始化时隐藏物体
	public void Start () { renderer.enabled = false; }
}
