/*
 * Moves the object it sits on along a series of placed camera points, then tells the sub-level
 * manager that travel has ended. Update runs either MovieMode, which flies from each
 * trackStarts[i] to trackEnds[i] in turn, or TravelMode, which walks the consecutive trackStarts
 * points and waits stayTime at each one. At the first point of each leg, that point's CameraTrack
 * supplies the speed, rotation speed, curtain distance and mask speed, and the curtain mask is set
 * to its Start type. Within disFromEnd of the target, the curtain mask switches to Dest. Two line
 * masks slide across the screen while isAnimAsideMask is set and snap back on arrival.
 */
using System;
using UnityEngine;

[Serializable]
public class CameraTrackControl : MonoBehaviour
{
	public bool movieMode = true;
	
	public bool travelMode;
	
	public Transform[] trackStarts;
	
	public Transform[] trackEnds;
	
	public GameObject cameraTrackMask;
	
	public GameObject line1Mask;
	
	public GameObject line2Mask;
	
	private float speed = 10f;
	
	private float rotateSpeed = 0.5f;
	
	private float disFromEnd = 10f;
	
	private float maskSpeed = 150;
	
	private int trackIndex;
	
	private bool over;
	
	private float stayTime;
	
	private float lastStayTime;
	
	private bool firstTime = true;
	
	private bool once = true;
	
	private bool isAnimAsideMask;
	
	/// <summary>
	/// With no start points the whole object is deactivated. Otherwise the index and flags are
	/// reset, so the next Update runs the first-leg setup in MovieMode or TravelMode.
	/// </summary>
	public virtual void Init ()
	{
		if (trackStarts.Length == 0) {
			gameObject.active = false;
		} else {
			trackIndex = 0;
			over = false;
			firstTime = true;
			ActiveMasks (true);
		}
	}
	
	/// <summary>
	/// cameraTrackMask is always toggled, but the two line masks are toggled only when both are
	/// assigned.
	/// </summary>
	public virtual void ActiveMasks (bool @bool)
	{
		cameraTrackMask.active = @bool;
		if (line1Mask != null && line2Mask != null) {
			line1Mask.active = @bool;
			line2Mask.active = @bool;
		}
	}
	
	/// <summary>
	/// AnimAsideMask runs before the over check, so the line masks keep moving after the run if the
	/// flag is still set, as TravelMode leaves it on its last arrival.
	/// </summary>
	public virtual void Update ()
	{
		if (isAnimAsideMask) {
			AnimAsideMask ();
		}
		if (over) {
			return;
		}
		if (movieMode) {
			MovieMode ();
		} else if (travelMode) {
			TravelMode ();
		}
	}
	
	/// <summary>
	/// Each leg pairs trackStarts[i] with trackEnds[i], so trackStarts needs at least as many
	/// entries as trackEnds.
	/// </summary>
	public virtual void MovieMode ()
	{
		CameraTrack cameraTrack = null;
		// On the first frame of a leg the camera snaps to the start point, takes that point's
		// tuning and starts the line-mask slide.
		if (firstTime == true) {
			CurtainUp ();
			transform.position = trackStarts[trackIndex].transform.position;
			transform.rotation = trackStarts[trackIndex].transform.rotation;
			firstTime = false;
			cameraTrack = (CameraTrack)trackStarts[trackIndex].GetComponent (typeof(CameraTrack));
			cameraTrack.ShowAside ();
			cameraTrack.ArriveEvent ();
			speed = cameraTrack.speed;
			rotateSpeed = cameraTrack.rotateSpeed;
			disFromEnd = cameraTrack.disFromEnd;
			maskSpeed = cameraTrack.maskSpeed;
			isAnimAsideMask = true;
			once = true;
		}
		// The direction is taken from the leg's endpoints rather than the current position, so the
		// path is straight at speed units per second. For example, speed 10 at 0.02 s per frame
		// gives a step of 0.2.
		var dir = trackEnds[trackIndex].position - trackStarts[trackIndex].position;
		dir = dir.normalized;
		var step = speed * Time.deltaTime;
		transform.position = transform.position + dir * step;
		// Slerp with a factor of rotateSpeed*deltaTime eases toward the end rotation without
		// reaching it exactly, so the exact rotation is set on arrival.
		transform.rotation = Quaternion.Slerp (transform.rotation, trackEnds[trackIndex].rotation, rotateSpeed * Time.deltaTime);
		var dis = Vector3.Distance (trackEnds[trackIndex].position, transform.position);
		// The once flag limits CurtainDown to one call per leg and is set again at the start of
		// each leg.
		if (dis < disFromEnd && once) {
			CurtainDown ();
			once = false;
		}
		// The test runs after moving: if this frame's step is longer than the remaining distance
		// (for example a 0.2 step with 0.15 left), the camera snaps to the end.
		if (step > dis) {
			transform.position = trackEnds[trackIndex].position;
			transform.rotation = trackEnds[trackIndex].rotation;
			cameraTrack = (CameraTrack)trackEnds[trackIndex].GetComponent (typeof(CameraTrack));
			cameraTrack.ResetAside ();
			cameraTrack.ArriveEvent ();
			isAnimAsideMask = false;
			ResetAsideMask ();
			trackIndex++;
			// After the last pair, over stops all further movement, the sub-level manager is told
			// the trip ended, and the curtain mask is hidden.
			if (trackIndex == trackEnds.Length) {
				over = true;
				var component = (SubLevelManager)GobalGameObjects.GetAt ((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent (typeof(SubLevelManager));
				component.TravelEnd ();
				cameraTrackMask.active = false;
			}
			// This makes the next Update run the setup for the following leg.
			firstTime = true;
		}
	}
	
	/// <summary>
	/// Legs run from trackStarts[i] to trackStarts[i+1], so N points give N-1 legs, and trackEnds
	/// is not read here.
	/// </summary>
	public virtual void TravelMode ()
	{
		CameraTrack cameraTrack = null;
		if (firstTime == true) {
			CurtainUp ();
			transform.position = trackStarts[trackIndex].transform.position;
			transform.rotation = trackStarts[trackIndex].transform.rotation;
			firstTime = false;
			cameraTrack = (CameraTrack)trackStarts[trackIndex].GetComponent (typeof(CameraTrack));
			stayTime = cameraTrack.stayTime;
			cameraTrack.ShowAside ();
			cameraTrack.ArriveEvent ();
			speed = cameraTrack.speed;
			rotateSpeed = cameraTrack.rotateSpeed;
			disFromEnd = cameraTrack.disFromEnd;
			maskSpeed = cameraTrack.maskSpeed;
			isAnimAsideMask = true;
			lastStayTime = Time.time;
			once = true;
		}
		// The camera holds still for stayTime seconds, counted from its arrival at the current
		// point, before heading to the next one.
		if (Time.time - lastStayTime > stayTime) {
			var dir = trackStarts[trackIndex + 1].position - trackStarts[trackIndex].position;
			dir = dir.normalized;
			var step = speed * Time.deltaTime;
			transform.position = transform.position + dir * step;
			// Rotation uses Lerp here and is not snapped on arrival, so the camera ends at
			// whatever rotation the lerp has reached.
			transform.rotation = Quaternion.Lerp (transform.rotation, trackStarts[trackIndex + 1].rotation, Time.deltaTime * rotateSpeed);
			var dis = Vector3.Distance (trackStarts[trackIndex + 1].position, transform.position);
			// The curtain drops only on the final leg, which is the one starting at index
			// Length-2.
			if (dis < disFromEnd && trackIndex == trackStarts.Length - 2 && once) {
				CurtainDown ();
				once = false;
			}
			// Arrival repeats the first-frame setup for the new point (stay timer, tuning and line
			// masks), so firstTime is not used again after the first leg.
			if (step > dis) {
				transform.position = trackStarts[trackIndex + 1].position;
				ResetAsideMask ();
				cameraTrack = (CameraTrack)trackStarts[trackIndex + 1].GetComponent (typeof(CameraTrack));
				cameraTrack.ResetAside ();
				stayTime = cameraTrack.stayTime;
				cameraTrack.ShowAside ();
				cameraTrack.ArriveEvent ();
				speed = cameraTrack.speed;
				rotateSpeed = cameraTrack.rotateSpeed;
				disFromEnd = cameraTrack.disFromEnd;
				maskSpeed = cameraTrack.maskSpeed;
				isAnimAsideMask = true;
				lastStayTime = Time.time;
				trackIndex++;
				// The run ends once the index reaches the last point.
				if (trackIndex == trackStarts.Length - 1) {
					over = true;
					var component = (SubLevelManager)GobalGameObjects.GetAt ((int)GobalObjectName.SUBLEVEL_MANAGER).GetComponent (typeof(SubLevelManager));
					component.TravelEnd ();
					cameraTrackMask.active = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Sets the curtain component to its Start type; CurtainDown sets it to Dest.
	/// </summary>
	public virtual void CurtainUp ()
	{
		var component = (gui_CameraTrackMask)cameraTrackMask.GetComponent (typeof(gui_CameraTrackMask));
		component.@type = gui_CameraTrackMask.Type.Start;
	}
	
	public virtual void CurtainDown ()
	{
		var component = (gui_CameraTrackMask)cameraTrackMask.GetComponent (typeof(gui_CameraTrackMask));
		component.@type = gui_CameraTrackMask.Type.Dest;
	}
	
	public virtual void AnimAsideMask ()
	{
		if (line1Mask == null || line2Mask == null) {
			return;
		}
		var pixelInset = line1Mask.guiTexture.pixelInset;
		pixelInset.x += Time.deltaTime * maskSpeed;
		line1Mask.guiTexture.pixelInset = pixelInset;
		if (line1Mask.guiTexture.pixelInset.x >= Screen.width) {
			var pixelInset2 = line2Mask.guiTexture.pixelInset;
			pixelInset2.x += Time.deltaTime * maskSpeed;
			line2Mask.guiTexture.pixelInset = pixelInset2;
		}
	}
	
	/// <summary>
	/// Puts both masks back at x 0, so the next slide starts from the left edge.
	/// </summary>
	public virtual void ResetAsideMask ()
	{
		if (line1Mask == null || line2Mask == null) {
			return;
		}
		var pixelInset = line1Mask.guiTexture.pixelInset;
		pixelInset.x = 0;
		line1Mask.guiTexture.pixelInset = pixelInset;
		var pixelInset2 = line2Mask.guiTexture.pixelInset;
		pixelInset2.x = 0;
		line2Mask.guiTexture.pixelInset = pixelInset2;
	}
}
