/*
 * Aims the cannon from player input and places the camera either behind it or at a fixed
 * first-person transform. Each Update does one of three things: animates a switch between the two
 * views, counts down a freeze, or runs Attack. Attack turns input into clamped yaw and pitch,
 * turns the cannon body by yaw and each tube by pitch from their starting rotations, then places
 * the camera. Input comes from mouse axes in the editor, and on devices from a joystick or an
 * accelerometer script, chosen by a ControlMode saved in PlayerPrefs. Shake is a coroutine that
 * jitters the camera's local x.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class MainCamera : MonoBehaviour
{
	/// <summary>
	/// Static, so every MainCamera shares it. SwitchCameraMode sets it, and Update clears it when
	/// the transition finishes.
	/// </summary>
	public static bool switchingMode;
	
	public Joystick moveTouchPad;
	
	public Transform cannon;
	
	public Transform[] cannonTube;
	
	public Transform firstPersonTrans;
	
	public GameObject Acceleration;
	
	public GameObject iceModel;
	
	public float sensitivityX = 5;
	
	public float sensitivityY = 5;
	
	public int minimumX = -45;
	
	public int maximumX = 45;
	
	public int minimumY = -10;
	
	public int maximumY = 30;
	
	public float distance = 10f;
	
	public int angle = 45;
	
	public ControlMode controlMode = ControlMode.Contoll_Acceleration;
	
	public CameraMode cameraMode = CameraMode.ThirdPerson;
	
	private float rotationX;
	
	private float rotationY;
	
	/// <summary>
	/// Captured in Awake; this is the base for the third-person camera rotation.
	/// </summary>
	private Quaternion originalRotation;
	
	private Quaternion cannonOrginRotation;
	
	/// <summary>
	/// Each tube's starting local rotation; pitch is applied on top of it every frame, so turns do
	/// not build up.
	/// </summary>
	private Quaternion[] cannonTubeRotation;
	
	private int frameCount;
	
	private Quaternion xQuaternion = Quaternion.identity;
	
	private Quaternion yQuaternion;
	
	private Shoot ptrShoot;
	
	private Vector3 thirdPersonPosition;
	
	private Quaternion thirdPersonRotation;
	
	private float startingShakeDistance = 0.8f;
	
	private float decreasePercentage = 0.5f;
	
	private float shakeSpeed = 55;
	
	private int numberOfShakes = 3;
	
	private float iceCounter;
	
	private float iceTime = 1f;
	
	private bool iced;
	
	public virtual void Awake ()
	{
		originalRotation = transform.localRotation;
	}
	
	public virtual void Start ()
	{
		cannonTubeRotation = (Quaternion[])new UnityScript.Lang.Array (cannonTube.Length).ToBuiltin (typeof(Quaternion));
		cannonOrginRotation = cannon.transform.localRotation;
		int i = 0;
		while (i < cannonTube.Length) {
			cannonTubeRotation[i] = cannonTube[i].transform.localRotation;
			i++;
		}
		// The firing component on the first tube is the one that view switches and freezes turn
		// off and on.
		ptrShoot = (Shoot)cannonTube[0].GetComponent (typeof(Shoot));
		sensitivityX = PlayerData.Sensitive;
		sensitivityY = PlayerData.Sensitive;
		// A saved 0 selects joystick and 1 selects acceleration; any other value keeps the
		// inspector setting. GetInt returns 0 for a missing key, so the first run picks joystick.
		if (PlayerPrefs.GetInt ("ControlMode") == 0) {
			controlMode = ControlMode.Contoll_Joystick;
		}
		if (PlayerPrefs.GetInt ("ControlMode") == 1) {
			controlMode = ControlMode.Contoll_Acceleration;
		}
	}
	
	public virtual void ChangeControlMode (ControlMode kControlMode)
	{
		controlMode = kControlMode;
	}
	
	public virtual void Reset ()
	{
		if (cameraMode == CameraMode.ThirdPerson) {
			float radians = (angle - rotationY) * Mathf.Deg2Rad;
			// The camera sits distance away at elevation angle-rotationY. With 45 and pitch 0, it
			// is about 7.07 back and 7.07 up; at pitch 30 (15°) it is about 9.66 back and 2.59 up.
			transform.position = cannon.transform.position + (-cannon.transform.forward) * distance * Mathf.Cos (radians);
			var position = transform.position;
			position.y = cannon.transform.position.y + distance * Mathf.Sin (radians);
			transform.position = position;
			transform.rotation = originalRotation * xQuaternion * Quaternion.AngleAxis (rotationY - 30, Vector3.left);
		} else if (cameraMode == CameraMode.FirstPerson) {
			transform.position = firstPersonTrans.position;
			transform.rotation = firstPersonTrans.rotation;
		}
	}
	
	public virtual void Update ()
	{
		// During a switch, firing is off and aim input is skipped. The lerp factor 5*deltaTime
		// closes part of the gap each frame, and the switch ends within 0.5° of the target.
		if (switchingMode) {
			ptrShoot.Active (false);
			if (cameraMode == CameraMode.ThirdPerson) {
				transform.position = Vector3.Lerp (transform.position, firstPersonTrans.position, Time.deltaTime * 5);
				transform.rotation = Quaternion.Lerp (transform.rotation, firstPersonTrans.rotation, Time.deltaTime * 5);
				if (Quaternion.Angle (transform.rotation, firstPersonTrans.rotation) < 0.5f) {
					cameraMode = CameraMode.FirstPerson;
					switchingMode = false;
					ptrShoot.Active (true);
				}
			} else if (cameraMode == CameraMode.FirstPerson) {
				CalcTrans_ThirdPerson ();
				transform.position = Vector3.Lerp (transform.position, thirdPersonPosition, Time.deltaTime * 5);
				transform.rotation = Quaternion.Lerp (transform.rotation, thirdPersonRotation, Time.deltaTime * 5);
				if (Quaternion.Angle (transform.rotation, thirdPersonRotation) < 0.5f) {
					cameraMode = CameraMode.ThirdPerson;
					switchingMode = false;
					ptrShoot.Active (true);
				}
			}
			return;
		}
		// While frozen, aim input is ignored.
		if (iced) {
			UpdateIce ();
		} else {
			Attack ();
		}
	}
	
	public virtual void SetCurMode (CameraMode mode)
	{
		cameraMode = mode;
	}
	
	public virtual CameraMode GetCurMode ()
	{
		return cameraMode;
	}
	
	public virtual void SwitchCameraMode ()
	{
		switchingMode = true;
	}
	
	private void CalcTrans_ThirdPerson ()
	{
		float radians = (angle - rotationY) * Mathf.Deg2Rad;
		thirdPersonPosition = cannon.transform.position + (-cannon.transform.forward) * distance * Mathf.Cos (radians);
		thirdPersonPosition.y = cannon.transform.position.y + distance * Mathf.Sin (radians);
		thirdPersonRotation = originalRotation * xQuaternion * Quaternion.AngleAxis (rotationY - 30, Vector3.left);
	}
	
	private void Attack ()
	{
		if (cannon) {
			// Aiming stops while the game is paused with timeScale 0, and while Teach.stage is 0
			// or 1.
			if (Time.timeScale == 0 || Teach.stage == 0 || Teach.stage == 1) {
				return;
			}
			if (!Application.isEditor) {
				if (controlMode == ControlMode.Contoll_Joystick) {
					rotationX = rotationX + (moveTouchPad.position.x * PlayerData.Sensitive);
					rotationY = rotationY + (moveTouchPad.position.y * PlayerData.Sensitive);
				} else {
					AccelerationScript accelerationScript = null;
					if (Acceleration) {
						accelerationScript = (AccelerationScript)Acceleration.GetComponent ("AccelerationScript");
						if (accelerationScript) {
							// The accelerometer uses half the sensitivity, and its vertical value
							// is subtracted.
							rotationX = rotationX + accelerationScript.Horizontal * (PlayerData.Sensitive / 2);
							rotationY = rotationY - accelerationScript.Vertical * (PlayerData.Sensitive / 2);
						}
					}
				}
			} else {
				rotationX = rotationX + Input.GetAxis ("Mouse X") * sensitivityX;
				rotationY = rotationY + Input.GetAxis ("Mouse Y") * sensitivityY;
			}
			// With these limits the result is a plain clamp, so a yaw of 50 becomes 45.
			rotationX = ClampAngle (rotationX, minimumX, maximumX);
			rotationY = ClampAngle (rotationY, minimumY, maximumY);
			xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
			yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
			// The body turns by yaw and the tubes pitch around the left axis.
			cannon.transform.rotation = cannonOrginRotation * xQuaternion;
			int i = 0;
			while (i < cannonTube.Length) {
				cannonTube[i].transform.localRotation = cannonTubeRotation[i] * yQuaternion;
				i++;
			}
			if (cameraMode == CameraMode.ThirdPerson) {
				float radians = (angle - rotationY) * Mathf.Deg2Rad;
				transform.position = cannon.transform.position + (-cannon.transform.forward) * distance * Mathf.Cos (radians);
				var position = transform.position;
				position.y = cannon.transform.position.y + distance * Mathf.Sin (radians);
				transform.position = position;
				transform.rotation = originalRotation * xQuaternion * Quaternion.AngleAxis (rotationY - 30, Vector3.left);
			} else if (cameraMode == CameraMode.FirstPerson) {
				transform.position = firstPersonTrans.position;
				transform.rotation = firstPersonTrans.rotation;
			}
		}
	}
	
	/// <summary>
	/// Limits beyond ±360 are shifted by one turn before Mathf.Clamp, so a min of -400 becomes -40;
	/// the angle itself is not wrapped.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max)
	{
		if (min < -360) {
			min = min + 360;
		}
		if (max > 360) {
			max = max - 360;
		}
		return Mathf.Clamp (angle, min, max);
	}
	
	/// <summary>
	/// Local x follows a sine of elapsed time times shakeSpeed. Each time the phase passes 2π, the
	/// timer restarts and the amplitude is scaled by decreasePercentage. With the defaults, each
	/// cycle lasts about 0.114 s and the amplitudes are 0.8, 0.4 and 0.2. At the end, x returns to
	/// its starting value.
	/// </summary>
	public virtual IEnumerator Shake ()
	{
		float hitTime = Time.time;
		float originalPosition = transform.localPosition.x;
		int shake = numberOfShakes;
		float shakeDistance = startingShakeDistance;
		while (shake != 0) {
			float timer = (Time.time - hitTime) * shakeSpeed;
			var position = transform.localPosition;
			position.x = originalPosition + Mathf.Sin (timer) * shakeDistance;
			transform.localPosition = position;
			if (timer > Mathf.PI * 2) {
				hitTime = Time.time;
				shakeDistance *= decreasePercentage;
				shake--;
			}
			yield return null;
		}
		var finalPosition = transform.localPosition;
		finalPosition.x = originalPosition;
		transform.localPosition = finalPosition;
	}
	
	/// <summary>
	/// Resetting the counter makes a new freeze last the full iceTime again.
	/// </summary>
	public virtual void Ice ()
	{
		iced = true;
		iceCounter = 0;
		iceModel.active = true;
		var shoot = (Shoot)cannonTube[0].GetComponent (typeof(Shoot));
		shoot.Active (false);
	}
	
	private void UnIce ()
	{
		iced = false;
		iceModel.active = false;
		var shoot = (Shoot)cannonTube[0].GetComponent (typeof(Shoot));
		shoot.Active (true);
	}
	
	public virtual void UpdateIce ()
	{
		// The freeze ends once iceTime seconds have built up.
		iceCounter = iceCounter + Time.deltaTime;
		if (iceCounter > iceTime) {
			UnIce ();
		}
	}
	
	/// <summary>
	/// Any other string leaves the mode unchanged. The chosen mode is saved so Start restores it.
	/// </summary>
	public virtual void SetControlMode (string Mode)
	{
		if (Mode == "Joystick") {
			controlMode = ControlMode.Contoll_Joystick;
			PlayerPrefs.SetInt ("ControlMode", 0);
		}
		if (Mode == "Acceleration") {
			controlMode = ControlMode.Contoll_Acceleration;
			PlayerPrefs.SetInt ("ControlMode", 1);
		}
	}
}
