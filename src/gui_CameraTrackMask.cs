/*
 * A full-screen overlay whose alpha changes by delta each frame. A Start mask fades from 0.5 down
 * to 0, a Dest mask fades in from 0 up to 0.5, and each clamps at its end value.
 */
using UnityEngine;

[System.Serializable]
public class gui_CameraTrackMask : MonoBehaviour {
	
	public enum Type
	{
		Start,
		Dest,
	}
	
	public Type	type;
	public float delta;
	
	public gui_CameraTrackMask()
	{
		delta = 0.001f;
	}
	
	// Use this for initialization
	
	public virtual void Start () {
		
		// The overlay is sized to the screen only in Start.
		guiTexture.pixelInset = new Rect( 0, 0, Screen.width, Screen.height );
		
		if( type == Type.Start )
		{
			Color tempColor = guiTexture.color;
			tempColor.a	= 0.5f;
			
			guiTexture.color = tempColor;
		}
		
		else if( type == Type.Dest )
		{
			Color tempColor = guiTexture.color;
			tempColor.a = 0;
			
			guiTexture.color = tempColor;
		}
	}
	
	// Update is called once per frame
	
	public virtual void Update () {
		
		if( type == Type.Start )
		{
			Color tempColor = guiTexture.color;
			// The change is per frame, not per second: at delta 0.001, a full fade takes 500
			// frames.
			tempColor.a	-= delta;
			guiTexture.color = tempColor;
			
			if( guiTexture.color.a < 0 )
			{
				tempColor = guiTexture.color;
				tempColor.a = 0;
				guiTexture.color = tempColor;
			}
		}
		
		else if( type == Type.Dest ) 
		{
			Color tempColor = guiTexture.color;
			tempColor.a += delta;
			guiTexture.color = tempColor;
			
			
			if( guiTexture.color.a > 0.5f )
			{
				tempColor = guiTexture.color;
				tempColor.a = 0.5f;
				guiTexture.color = tempColor;
			}
		}
	}
}
