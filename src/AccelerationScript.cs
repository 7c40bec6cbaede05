/*
 * Drives a tilt-controlled object and runs its calibration menu. Update turns accelerometer
 * readings into movement each frame, after subtracting the stored neutral AccelerationBase values,
 * but it hides the renderer and stops moving while either menu flag is set. Pressing p opens the
 * preset picker drawn in OnGUI. Presets 1 and 2 set fixed neutral values, while preset 3 spawns a
 * marker and opens custom mode, where Set captures the current tilt as neutral and tells the
 * marker to reset. Start restores the last saved choice through SetMarkPosition.
 */
using UnityEngine;

public class AccelerationScript : MonoBehaviour {

	public float 		PlayerSpeed = 3f;
	
	public Font			myFont_large;
	public Font			myFont_normal;
	
	public Font			myFont_large_ip4;
	public Font			myFont_normal_ip4;
	
	
	public GameObject 	GO_Bullet;
	private GameObject 	Bullet;
	public Texture2D Position_01_texture;
	public Texture2D Position_02_texture;
	public Texture2D Position_03_texture;
	public Texture2D PositionBack_texture;
	public Texture2D PositionMark_texture;
	/// <summary>
	/// Fractional screen x where OnGUI draws the selection mark; the three constants below line it
	/// up with the preset buttons, e.g. 0.455 × a 960-pixel width puts it near pixel 437.
	/// </summary>
	private float	 Mark_Position_X;
	private float	 Mark_Position_X_01 = 0.3f;
	private float	 Mark_Position_X_02 = 0.455f;
	private float	 Mark_Position_X_03 = 0.6088f;
	public Texture2D Set_texture;
	public Texture2D Done_texture;
	
	/// <summary>
	/// The first flag shows the preset picker and the second shows custom-position mode; Update
	/// freezes movement while either is true.
	/// </summary>
	private bool	 bIsUseAccelerationAdjust;
	private bool	 bIsCustomPosition;
	


	private string Version = "iphone";
	public float Horizontal;
	public float Vertical;
	public float AccelerationBaseX;
	public float AccelerationBaseY;
	public float AccelerationBaseZ;
	
	private string iphoneVersion;
		
	
	void Start () {
		
		bIsUseAccelerationAdjust = false;
		bIsCustomPosition = false;
		
		// Restores the saved preset so the neutral values are in place before the first Update.
		SetMarkPosition();
	}
	
	void Update () {
	
		// p opens the picker only when neither menu is already open.
		if( Input.GetKeyDown("p") && !bIsCustomPosition && !bIsUseAccelerationAdjust ){
		
			if( !bIsUseAccelerationAdjust ){
				bIsUseAccelerationAdjust = true;
			}
			else{
				bIsUseAccelerationAdjust = false;
			}
			
		}
		
		// Hiding the renderer and returning early keeps the object still and out of sight while a
		// menu is on screen.
		if( bIsUseAccelerationAdjust || bIsCustomPosition){
			renderer.enabled = false;
			return;
		}
		else{
			renderer.enabled = true;
		}
		

		if(Version == "PC") {
			// keyboard delta
			Horizontal  = Input.GetAxisRaw("Horizontal");
			Vertical = Input.GetAxisRaw("Vertical");
		}
		
	
		if(Version == "iphone"){
	
			// accelerometer delta
			if(Input.deviceOrientation == DeviceOrientation.FaceDown){
				// Each branch subtracts the neutral baseline and scales by 5; face down swaps the
				// axes and flips signs compared with the upright case.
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
				// Upright with acceleration.x = -0.5 and the preset-1 base of -0.8 gives Vertical
				// = (-0.5 + 0.8) × 5 = 1.5.
				Horizontal = -(Input.acceleration.y - AccelerationBaseY)*5;
				Vertical = (Input.acceleration.x - AccelerationBaseX)*5;
			}
			
		}
	

		// Scaled by frame time: Vertical 1.5 at PlayerSpeed 3 and 0.02 s per frame moves 0.09
		// units up.
		float LX = Horizontal * PlayerSpeed * Time.deltaTime;
		float LY = Vertical * PlayerSpeed * Time.deltaTime;
		transform.Translate( Vector3.right * LX );
		transform.Translate( Vector3.up * LY );
	
	}
	
	void OnGUI() {
		GUIStyle style = new GUIStyle();
	
		// Each button applies its preset, saves it under "Position", and closes the picker.
		if(bIsUseAccelerationAdjust){
			GUI.Label( new Rect(0.25f*Screen.width, 0.7f*Screen.height, 0.5f*Screen.width, 0.5f*Screen.height), PositionBack_texture, style);
		
			if(GUI.Button(new Rect(0.28f*Screen.width,0.72f*Screen.height, 0.13f*Screen.width, 0.2f*Screen.height), Position_01_texture, style)){
				
				AccelerationBaseX = -0.8f;
				AccelerationBaseY = 0;
				Mark_Position_X = Mark_Position_X_01;
				
				PlayerPrefs.SetInt("Position", 1);
				
				bIsUseAccelerationAdjust = false;
			}
			
			if(GUI.Button(new Rect(0.42f*Screen.width,0.72f*Screen.height, 0.13f*Screen.width, 0.2f*Screen.height), Position_02_texture, style)){
				
				PlayerPrefs.SetInt("Position", 2);
				
				AccelerationBaseX = 0;
				AccelerationBaseY = 0;
				Mark_Position_X = Mark_Position_X_02;
				
				bIsUseAccelerationAdjust = false;
			}
			
			
			if(GUI.Button(new Rect(0.58f*Screen.width,0.72f*Screen.height, 0.13f*Screen.width, 0.2f*Screen.height), Position_03_texture, style)){
				
				PlayerPrefs.SetInt("Position", 3);
				
				
				Mark_Position_X = Mark_Position_X_03;
				
				// Preset 3 leaves the baseline unchanged until Set is pressed; the spawned marker
				// is what the player steers while looking for a neutral angle.
				Bullet = (GameObject)Instantiate(GO_Bullet,  new Vector3(0,0,-0), Quaternion.identity);
				
				bIsCustomPosition = true;
				bIsUseAccelerationAdjust = false;		
			}
					
			GUI.Label( new Rect(Mark_Position_X*Screen.width, 0.66f*Screen.height, 0.5f*Screen.width, 0.5f*Screen.height), PositionMark_texture, style);
		}
		
		if(bIsCustomPosition){
			
			if(GUI.Button(new Rect(0.55f*Screen.width,0.85f*Screen.height, 0.2f*Screen.width, 0.2f*Screen.height), Set_texture, style)){
				
				// Captures the current tilt as neutral; only X and Y are saved, so Z lasts for
				// this session only.
				AccelerationBaseX = Input.acceleration.x;
				AccelerationBaseY = Input.acceleration.y;
				AccelerationBaseZ = Input.acceleration.z;
				PlayerPrefs.SetFloat("Position_03_X", AccelerationBaseX);
				PlayerPrefs.SetFloat("Position_03_Y", AccelerationBaseY);
				// Finds the marker by its instance name and sends ResetPosition, which moves it
				// back to its rest point so the new neutral can be tried from there.
				Bullet = GameObject.Find("Bullet_PositionSetting(Clone)");
				Bullet.SendMessage("ResetPosition");
			}
			
			if(GUI.Button(new Rect(0.8f*Screen.width,0.85f*Screen.height, 0.2f*Screen.width, 0.2f*Screen.height), Done_texture, style)){
				
				// Removes the marker and clears both flags, so Update shows and moves the object
				// again.
				Destroy(Bullet);
				
				bIsCustomPosition = false;
				bIsUseAccelerationAdjust = false;
			}		
			
			Description();
		}
	}
	
	void Description() {
	
		/// Select iphone version
		{
			// The version is fixed here before the font choice below, so the ip4 fonts are used.
			iphoneVersion = "iphone4";
		}
		
		
		if(bIsCustomPosition){
			GUIStyle style_1 = new GUIStyle();
			GUIStyle style_2 = new GUIStyle();
			GUIStyle style_3 = new GUIStyle();
			GUIStyle style_4 = new GUIStyle();
			
			style_1.font = myFont_large_ip4;
			style_2.font = myFont_normal_ip4;
			
			if(iphoneVersion == "iphone3"){
				style_1.font = myFont_large;
				style_2.font = myFont_normal;
			}
			
			if(iphoneVersion == "iphone4"){
				style_1.font = myFont_large_ip4;
				style_2.font = myFont_normal_ip4;
			}
			
			if(iphoneVersion == "ipad"){
				style_1.font = myFont_large_ip4;
				style_2.font = myFont_normal_ip4;
			}
			
			
			style_1.normal.textColor = Color.white;
			style_2.normal.textColor = Color.white;
			
			GUI.Label( new Rect(0.01f*Screen.width, 0.01f*Screen.height, 1.9f*Screen.width, 0.5f*Screen.height), "Custom  Position", style_1);
			GUI.Label( new Rect(0.01f*Screen.width, 0.1f*Screen.height, 1.9f*Screen.width, 0.5f*Screen.height), "Find  a  comfortable  neutral  position, \nthen  hit  \"Set\"  to  try  it.", style_2);

		}
		
	}
	
	
	void SetMarkPosition(){
	
		// PlayerPrefs.GetInt returns 0 for a missing key, so on first launch this falls to the
		// last branch and gets the preset-1 values.
		if(PlayerPrefs.GetInt("Position") == 1){
			AccelerationBaseX = -0.8f;
			AccelerationBaseY = 0;
			Mark_Position_X = Mark_Position_X_01;
		}
		else if(PlayerPrefs.GetInt("Position") == 2){
			AccelerationBaseX = 0;
			AccelerationBaseY = 0;
			Mark_Position_X = Mark_Position_X_02;		
		}
		else if(PlayerPrefs.GetInt("Position") == 3){
			AccelerationBaseX = PlayerPrefs.GetFloat("Position_03_X");
			AccelerationBaseY = PlayerPrefs.GetFloat("Position_03_Y");			
			Mark_Position_X = Mark_Position_X_03;
		}
		else{
			AccelerationBaseX = -0.8f;
			AccelerationBaseY = 0;
			Mark_Position_X = Mark_Position_X_01;		
		}
	}
	
	/// <summary>
	/// Lets other scripts apply preset 1 or 2 without saving it or moving the mark; any other value
	/// leaves the baseline as it was.
	/// </summary>
	public void SetAccelerationPosition(int Position){
		if(Position == 1){
			AccelerationBaseX = -0.8f;
			AccelerationBaseY = 0;

		}
		
		if(Position == 2){
			AccelerationBaseX = 0;
			AccelerationBaseY = 0;

		}
	}
	
}
