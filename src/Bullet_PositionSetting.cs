/*
 * Moves the practice marker spawned by the calibration menu and keeps it inside a fixed box. Start
 * shifts it along z by an amount picked from the loaded level's name. Update moves it by keyboard
 * axes or by snapped tilt, depending on GlobleVersion, and then clamps its position.
 * ResetPosition, reached through SendMessage, returns it to RestX and RestY, keeps its z and
 * takes the custom neutral that Set has saved.
 */
using UnityEngine;

public class Bullet_PositionSetting : MonoBehaviour {

	public float PlayerSpeed = 3f;
	
	private string GlobleVersion = "iphone";
	public float RestX;
	public float RestY;
	private float AccelerationBaseX;
	private float AccelerationBaseY;
	private float AccelerationBaseZ;
	private float Horizontal;
	private float Vertical;
	/// <summary>
	/// Tilt values beyond ±Sensibility snap to ±1 and smaller ones pass through unchanged, e.g. 1.5
	/// becomes 1 and 0.5 stays 0.5.
	/// </summary>
	public float Sensibility = 0.8f;
	public float X_Min_Bullet = -8.5f;
	public float X_Max_Bullet = 7f;
	/// <summary>
	/// With both y limits at -5.2, the clamp pins the marker to that height, so only x changes
	/// unless these values are edited in the Inspector.
	/// </summary>
	public float Y_Min_Bullet = -5.2f;			// General Boundary
	public float Y_Max_Bullet = -5.2f;
	
	void Start () {
		
		int DepthDivision;
		// Level_04 gives 2, and Level_03 gives 4 because the later check overrides the 1 set
		// first; every other level gives 1.
		if(Application.loadedLevelName != "Level_04"){
			DepthDivision = 1;
		}
		else{
			DepthDivision = 2;
		}
		
		if(Application.loadedLevelName == "Level_03"){
			DepthDivision = 4;
		}
		
		gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - DepthDivision);
	}
		
	void Update () {
		
		
		// "PC" reads the keyboard axes; the device version, "iphone", reads the tilt below.
		if(GlobleVersion == "PC") {
			// keyboard delta
			Horizontal  = Input.GetAxisRaw("Horizontal");
			Vertical = Input.GetAxisRaw("Vertical");
		}
	
		
		if(GlobleVersion == "iphone"){
	
			// accelerometer delta
			if(Input.deviceOrientation == DeviceOrientation.FaceDown){
				Horizontal = (Input.acceleration.y - AccelerationBaseY)*5;
				Vertical = - (Input.acceleration.x - AccelerationBaseX)*5;
			}
			
			// hold up-side-down
			else if ( Input.acceleration.z > 0 ){
				Horizontal = -(Input.acceleration.y - AccelerationBaseY)*5;
				Vertical = -(2 + Input.acceleration.x + AccelerationBaseX)*5;
			}
			
			// hold up
			else{
				Horizontal = -(Input.acceleration.y - AccelerationBaseY)*5;
				Vertical = (Input.acceleration.x - AccelerationBaseX)*5;
			}
			
			
			if(Horizontal > Sensibility){
				Horizontal = 1;
			}
			if(Horizontal < -Sensibility){
				Horizontal = -1;
			}
			if(Vertical > Sensibility){
				Vertical = 1;
			}
			if(Vertical < -Sensibility){
				Vertical = -1;
			}
			
			
		}
	
    
		
	
		// The step is a fixed 0.02 × speed per frame, not scaled by frame time: 1 × 3 × 0.02 =
		// 0.06 units.
		float LX =  Horizontal* PlayerSpeed * 0.02f ;
		float LY =  Vertical* PlayerSpeed * 0.02f;
		transform.Translate( Vector3.right * LX );
		transform.Translate( Vector3.up * LY );
		
		
		// bound
		if(transform.position.y < Y_Min_Bullet){
			gameObject.transform.position = new Vector3(transform.position.x, Y_Min_Bullet, gameObject.transform.position.z);
		}
		
		if(transform.position.y > Y_Max_Bullet){
			gameObject.transform.position = new Vector3(transform.position.x, Y_Max_Bullet, gameObject.transform.position.z);
			
		}
		
		if(transform.position.x > X_Max_Bullet){
			gameObject.transform.position = new Vector3(X_Max_Bullet, transform.position.y, gameObject.transform.position.z);
		}
		
		if(transform.position.x < X_Min_Bullet){
			gameObject.transform.position = new Vector3(X_Min_Bullet, transform.position.y, gameObject.transform.position.z);
		}
		
	}
	
	void DestroyBullet(){
		Destroy(gameObject);
	}
	
	void ResetPosition(){
		gameObject.transform.position = new Vector3(RestX, RestY, gameObject.transform.position.z);
		// Set has just saved the new neutral, which the marker now takes to try it out.
		AccelerationBaseX = PlayerPrefs.GetFloat("Position_03_X");
		AccelerationBaseY = PlayerPrefs.GetFloat("Position_03_Y");

	}
}
