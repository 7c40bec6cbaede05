/*
 * Slows the Sky animation almost to a standstill at start.
 */
using UnityEngine;

[System.Serializable]
public class SkyBox : MonoBehaviour {
	
	public virtual void Start() {
		GetComponent<Animation>()["Sky"].speed = 0.001f;
	}
}
