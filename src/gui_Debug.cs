/*
 * Shows the static string's current value, refreshed every frame.
 */
using UnityEngine;

[System.Serializable]
public class gui_Debug : MonoBehaviour {
	
	public static string @string;
	
	public gui_Debug()
	{
	}
	
	public virtual void Update() {
		guiText.text = @string;
	}
}
