/*
 * Serializable MonoBehaviour whose OnGUI and Main methods have empty bodies.
 */
using UnityEngine;

[System.Serializable]
public class test : MonoBehaviour
{
	public void OnGUI() {
	}

	public void Main() {
	}
}
