/*
 * Plays the open and close sounds when audio is on, and shows the Talnet GUI through the sublevel
 * manager once Closed is called.
 */
using UnityEngine;

[System.Serializable]
public class TalnetBackground : MonoBehaviour {
	
	public AudioClip openSound;
	public AudioClip closeSound;	
	
	public SubLevelManager ptrSubLevelManager;
	
	public virtual void Open() {
        if (PlayerData.Audio == 1) GetComponent<AudioSource>().PlayOneShot(openSound);
	}
	
	public virtual void Close() {
        if (PlayerData.Audio == 1) GetComponent<AudioSource>().PlayOneShot(closeSound);
	}
	
	/// <summary>
	/// Empty counterpart of Closed.
	/// </summary>
	public virtual void Opened() {
		
	}
	
	public virtual void Closed() {
		ptrSubLevelManager.ShowTalnetGUI();
	}
}
