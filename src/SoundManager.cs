/*
 * Keeps background music and sound effects muted or audible each frame to match the player's
 * option flags, after Start loads those options.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	public AudioSource backGround;
	public AudioSource [] sound;
	
	
	public virtual void Start ()
	{
		PlayerData.GetOptionData();  
	}
	
	public virtual void Update ()
	{
		// A value of 0 mutes; any other value unmutes, and null sources are skipped.
		if (PlayerData.Music==0)
		{
			if(backGround!=null) backGround.mute = true;
		}
		else
		{
			if(backGround!=null) backGround.mute = false;
		}
		
		if (PlayerData.Audio==0)
		{
			for(int i=0;i<sound.Length; i++)
			 if(sound[i]!=null) sound[i].mute = true;
		}
		else
		{
			for(int i=0;i<sound.Length; i++)
			 if(sound[i]!=null) sound[i].mute = false;
		}
	}
	
	public virtual void Main(){}
}
