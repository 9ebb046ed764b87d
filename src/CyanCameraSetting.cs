/*
 * Holds the camera's serialized options: drag threshold, move, rotate and zoom speeds, angle
 * limits and zoom distances. It also holds two parallel control sets, A and B, that each bind
 * move, rotate and zoom to a mouse drag plus an optional modifier key. KeyIsDown decides whether
 * one such binding is active this frame. Its modifier must be held or be None, no other configured
 * modifier may be held, and the drag's mouse button must be down.
 */
using UnityEngine;

[System.Serializable]
public class CyanCameraSetting {
	public enum CameraActionMode {None, MouseLeftDrag, MouseRightDrag, MouseMidDrag}
	[Tooltip("Draging over this distance (in pixel) will be effective.")]
	public int DragThreshold = 8;
	
	[Header("Move")]
	[Tooltip("How fast will the camera move.")]
	public float MoveSpeed = 16f;
	[Tooltip("Clamp the camera-looking-pivot's x-axis and z-axis into the bounds of default ground's collider.")]
	public bool ClampXZInsideGround = true;
	[Tooltip("Clamp the camera-looking-pivot's y-axis into the bounds of default ground's collider.")]
	public bool ClampYInsideGround = true;
	
	[Header("Rotate")]
	[Tooltip("How fast will the camera rotate.")]
	public float RotateSpeed = 50;
	/// <summary>
	/// Both angle pairs are in degrees within [-360, 360]. The defaults allow 100 degrees of
	/// vertical swing (-50 to 50) and a horizontal span of 720, wider than the 360 that the tooltip
	/// marks as unlimited.
	/// </summary>
	[Tooltip("Limitation of the camera's virtual visual angle. Same min and max means can not rotate. \"max - min = 360\" means no limit.")]
	[Range(-360, 360)]
	public float AngelYMin = -50;
	[Tooltip("Limitation of the camera's virtual visual angle. Same min and max means can not rotate. \"max - min = 360\" means no limit.")]
	[Range(-360, 360)]
	public float AngelYMax =  50;
	[Tooltip("Limitation of the camera's horizontal visual angle. Same min and max means can not rotate. \"max - min = 360\" means no limit.")]
	[Range(-360, 360)]
	public float AngelXMin = -360;
	[Tooltip("Limitation of the camera's horizontal visual angle. Same min and max means can not rotate. \"max - min = 360\" means no limit.")]
	[Range(-360, 360)]
	public float AngelXMax =  360;
	
	
	public guanxing cameraGuanxing;
	Touch oldTouch1;  //上次触摸点1(手指1)   
	Touch oldTouch2;  //上次触摸点2(手指2)  
	
	[Header("Zoom")]
	[Tooltip("How fast will the camera zoom by mouse drag.")]
	public float DragZoomSpeed = 0.25f;
	[Tooltip("How fast will the camera zoom by mouse wheel.")]
	public float WheelZoomSpeed = 0.5f;
	[Tooltip("Nearest distance between camera and ground.")]
	public float MinZoomDistance = 5;
	[Tooltip("Maximum distance between camera and ground.")]
	public float MaxZoomDistance = 30;
	
	[Header("Control A")]
	[Tooltip("Camera will move if both mouse acting like this and \"Move Key A\" was holding.(if you got a move key A)")]
	public CameraActionMode MoveMouseA = CameraActionMode.MouseMidDrag;
	[Tooltip("The secondary key for move mouse A. Set to None if you don't need one.")]
	public KeyCode MoveKeyA = KeyCode.None;
	[Tooltip("Camera will rotate if both mouse acting like this and \"Rotate Key A\" was holding.(if you got a rotate key A)")]
	public CameraActionMode RotateMouseA = CameraActionMode.MouseRightDrag;
	[Tooltip("The secondary key for rotate mouse A. Set to None if you don't need one.")]
	public KeyCode RotateKeyA = KeyCode.None;
	[Tooltip("Camera will zoom if both mouse acting like this and \"Zoom Key A\" was holding.(if you got a zoom key A)")]
	public CameraActionMode ZoomMouseA = CameraActionMode.None;
	[Tooltip("The secondary key for zoom mouse A. Set to None if you don't need one.")]
	public KeyCode ZoomKeyA = KeyCode.None;
	
	/// <summary>
	/// With the defaults, A maps middle drag to move and plain right drag to rotate, and B maps Alt
	/// plus left drag to move and Alt plus right drag to zoom. Both sets are checked, so either
	/// gesture works.
	/// </summary>
	[Header("Control B")]
	[Tooltip("Same with Move Mouse A. Just a backup plan which work with \"Control A\" at the same time.")]
	public CameraActionMode MoveMouseB = CameraActionMode.MouseLeftDrag;
	[Tooltip("Same with Rotate Mouse A. Just a backup plan which work with \"Control A\" at the same time.")]
	public CameraActionMode RotateMouseB = CameraActionMode.None;
	[Tooltip("Same with \"Rotate Key A\". Just a backup plan which work with \"Control A\" at the same time.")]
	public KeyCode RotateKeyB = KeyCode.None;
	[Tooltip("Same with Zoom Mouse A. Just a backup plan which work with \"Control A\" at the same time.")]
	public CameraActionMode ZoomMouseB = CameraActionMode.MouseRightDrag;
	[Tooltip("Same with \"Move Key A\". Just a backup plan which work with \"Control A\" at the same time.")]
	public KeyCode MoveKeyB = KeyCode.LeftAlt;
	[Tooltip("Same with \"Zoom Key A\". Just a backup plan which work with \"Control A\" at the same time.")]
	public KeyCode ZoomKeyB = KeyCode.LeftAlt;
	
	// ------------------------------------------
	public bool KeyIsDown(CameraActionMode mode, KeyCode secondaryKey) {
		// A binding whose secondaryKey is None needs no modifier. Otherwise the key must be held
		// right now (GetKey, not GetKeyDown), so it has to stay held for the whole drag.
		bool KeyIsDown = (secondaryKey == KeyCode.None || Input.GetKey(secondaryKey));
		if (!KeyIsDown) return false;
		
		// Any other configured modifier being held vetoes this binding. With the defaults, holding
		// Alt while right-dragging fails here for rotate (None differs from ZoomKeyB, and Alt is
		// down) but passes for zoom, so the two do not fire together.
		bool someSecondaryKeyConflicting =	(secondaryKey != MoveKeyA    && Input.GetKey(MoveKeyA)) ||
											(secondaryKey != RotateKeyA  && Input.GetKey(RotateKeyA)) ||
											(secondaryKey != ZoomKeyA    && Input.GetKey(ZoomKeyA)) ||
											(secondaryKey != MoveKeyB    && Input.GetKey(MoveKeyB)) ||
											(secondaryKey != RotateKeyB  && Input.GetKey(RotateKeyB)) ||
											(secondaryKey != ZoomKeyB    && Input.GetKey(ZoomKeyB));
		if (someSecondaryKeyConflicting) return false;
		
		// Mouse indices follow Unity's 0 left, 1 right, 2 middle. Mode None reaches default and
		// returns false, so a binding set to None never activates, even with its key held.
		switch(mode){
			case CameraActionMode.MouseLeftDrag:  if (!Input.GetMouseButton(0)) return false; break;
			case CameraActionMode.MouseRightDrag: if (!Input.GetMouseButton(1)) return false; break;
			case CameraActionMode.MouseMidDrag:   if (!Input.GetMouseButton(2)) return false; break;
			default:                              return false;
		}
		return true;
	}
	
}
