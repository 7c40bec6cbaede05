/*
 * Component whose only method, Update, is empty, so it does nothing.
 */
using UnityEngine;
	
[System.Serializable]
public class InjectEnergy : MonoBehaviour {
	
	public virtual void Update() {
	}
}
