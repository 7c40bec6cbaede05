/*
 * Draws a monster's health bar in screen space. Init records height, radius, scale and total HP.
 * UpdatePos projects a point above the monster onto the screen, and UpdateHP shrinks the bar in
 * proportion to current HP. OnGUI draws only the hp texture, and only while drawing is enabled.
 */
using System;
using UnityEngine;

[System.Serializable]
public class gui_MonstersHp : MonoBehaviour {
	
	public Texture hp;
	public Texture backGround;
	public float yOffset;
	
	private float posX;
	private float posY;
	
	private float txWidth;
	private float hpWidth;
	private float txHeight;
	
	private float scaleFactor;
	
	private float totalHP;
	private float curHP;
	
	private bool isDraw;
	
	private float controllHeight;
	private float controllRadius;
	
	private float widthRatio;
	private float heightRatio;
	
	public gui_MonstersHp()
	{
		yOffset	= 3;
	}
	
	public virtual void Init( float height, float radius, float scale, float tHp ) {
		controllHeight = height;
		controllRadius = radius;
		scaleFactor	= scale;
		totalHP = tHp;
		
		// Sizes are authored for a 480x320 screen and scaled up; on a 960x640 screen both ratios
		// are 2.
		widthRatio = Screen.width / 480f;
		heightRatio = Screen.height / 320f;
		
		// This overload uses 8 units of width per scaled radius and starts the bar at full width.
		// For example, scale 1, radius 2 and ratio 2 give 32 pixels; the five-argument overload
		// uses 5 instead.
		txWidth = ( 8 * scaleFactor * radius ) * widthRatio;
		txHeight = ( 5 ) * heightRatio;
		
		hpWidth	= txWidth;
		
		isDraw = true;
	}
	
	public virtual void Init( float height, float radius, float scale, float tHp, float cHp ) {
		controllHeight = height;
		controllRadius = radius;
		scaleFactor	= scale;
		totalHP = tHp;
		curHP = cHp;
		
		widthRatio = Screen.width / 480f;
		heightRatio = Screen.height / 320f;
		
		txWidth = ( 5 * scaleFactor * radius ) * widthRatio;
		txHeight = ( 5 ) * heightRatio;
		
		float percentage = curHP / totalHP;
		hpWidth = percentage * txWidth;
		
		isDraw = true;
	}
	
	public virtual void OnGUI() {
		if( isDraw )
		{
			GUI.DrawTexture( new Rect( posX, posY, hpWidth, txHeight * 1.5f ), hp );
		}
	}
	
	public virtual void UpdatePos( Vector3 posIn3DSpace ) {
		if( Camera.main == null )
		{
			// With no main camera, the bar is placed at y -10, above the top of the screen.
			posY = -10;
			return;
		}
		
		Vector3 positionIn3DSpace = posIn3DSpace;
		// The anchor is raised by the scaled height plus yOffset and shifted left by the scaled
		// radius.
		positionIn3DSpace.y += scaleFactor * controllHeight + yOffset;
		
		positionIn3DSpace.x -= scaleFactor * controllRadius;
		
		Vector3 posIn2D = Camera.main.WorldToViewportPoint( positionIn3DSpace );
		
		posX = posIn2D.x * Screen.width;
		// Viewport y grows upward while GUI y grows downward, hence the 1 - y.
		posY = ( 1 - posIn2D.y ) * Screen.height;
		
	}
	
	public virtual void UpdateHP( float cHP ) {
		curHP = cHP;
		float percentage = curHP / totalHP;
		// For example, 30 of 120 HP gives a bar one quarter of txWidth.
		hpWidth = percentage * txWidth;
	}
	
	public virtual void DrawHP( bool @bool ){
		isDraw = @bool;
	}

}
