using UnityEngine;

[System.Serializable]
public class AudioResouceManager : MonoBehaviour
{
    public virtual void Start()
    {
        if (PlayerData.Audio == 0)
            audio.volume = 0;
        else
            audio.volume = 1;
    }
    
	// Update is called once per frame
	public virtual void Update () {
	
	}
}
