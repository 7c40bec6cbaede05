/*
 * When UpdateKillsNum is called, sets the attached GUIText to "Kills: n".
 */
using UnityEngine;

[System.Serializable]
public class gui_Kills : MonoBehaviour {
	
	public gui_Kills()
	{
	}
	
	// Use this for initialization
	
	public virtual void Start () {
	}
	
	public virtual void UpdateKillsNum( int num ){
		guiText.text = "Kills: "+num;
	}
}
