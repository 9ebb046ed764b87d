/*
 * Holds the editor's serialized action options: undo depth, hold timing, delete targeting, paint
 * conditions, and the mouse button and key bound to each of paint, select, rotate, delete and
 * cancel. The two Can* properties split DeleteMode into separate flags, and both are true in the
 * combined mode, so a caller can test each target on its own.
 */
using UnityEngine;

[System.Serializable]
public class CyanActionSetting {
	public enum MouseButton {None = 0, LeftButton = 1, RightButton = 2, HoldLeftButton = 3, HoldRightButton = 4}
	public enum CyanDeleteMode {
		DeleteSelecting = 0,
		DeleteHovering = 1,
		DeleteSelectingThenHovering = 2
	}
	// ------------------------------------------
	[Header("Basic")]
	[Tooltip("The max number you can undo, set to 0 means can not undo.")]
	public int MaxUndoNum = 1000;
	[Tooltip("How long does it take to execute a hold action.")]
	public float MouseHoldTime = 0.6f;
	
	[Tooltip("Which object will be delete when pressing the delete key (or mouse button).")]
	public CyanDeleteMode DeleteMode = CyanDeleteMode.DeleteSelectingThenHovering;
	/// <summary>
	/// True for DeleteSelecting and DeleteSelectingThenHovering. In the default combined mode both
	/// this and CanDeleteHovering are true, and the order in which the two targets are tried is
	/// left to the caller.
	/// </summary>
	public bool CanDeleteSelecting {get {return DeleteMode == CyanDeleteMode.DeleteSelecting || DeleteMode == CyanDeleteMode.DeleteSelectingThenHovering;}}
	public bool CanDeleteHovering {get {return DeleteMode == CyanDeleteMode.DeleteHovering || DeleteMode == CyanDeleteMode.DeleteSelectingThenHovering;}}
	
	[Tooltip("Wait a moment after paint an object. During this moment: you can not paint again, cursor will not move.")]
	public float MotionDely = 0.06f;
	
	// ------------------------------------------
	[Header("Paintable Condition")]
	[Tooltip("Allow painting on vertical surfaces or not.")]
	public bool PaintOnWall = true;
	[Tooltip("Allow painting on bottom surfaces or not.")]
	public bool PaintOnBottom = false;
	[Tooltip("Allow painting on other objects or not.")]
	public bool PaintOnObject = true;
	[Tooltip("Allow painting out of default ground or not.")]
	public bool PaintOutsideGround = false; 
	// ------------------------------------------
	[Header("Mouse Control")]
	[Tooltip("Press this mouse button to paint an object if there is a prefab showing.")]
	public MouseButton PaintObjectMouseButton = MouseButton.LeftButton;
	/// <summary>
	/// With the defaults the left button both paints and selects, and the tooltips separate the two
	/// by whether a prefab is showing. Holding left deletes and holding right cancels, so a short
	/// press and a hold on the same button lead to different actions.
	/// </summary>
	[Tooltip("Press this mouse button to select an object if there is no prefab showing.")]
	public MouseButton SelectObjectMouseButton = MouseButton.LeftButton;
	[Tooltip("Press this mouse button to rotate the showing prefab.")]
	public MouseButton RotateObjectMouseButton = MouseButton.RightButton;
	[Tooltip("Press this mouse button to delete the selecting or hovering object.")]
	public MouseButton DeleteObjectMouseButton = MouseButton.HoldLeftButton;
	[Tooltip("Press this mouse button to cancel the current showing prefab.")]
	public MouseButton CancelPaintingMouseButton = MouseButton.HoldRightButton;
	// ------------------------------------------
	[Header("Key Control")]
	[Tooltip("Press this key to paint an object if there is a prefab showing.")]
	public KeyCode PaintObjectKey = KeyCode.None;
	/// <summary>
	/// Paint, select and rotate have no key by default (KeyCode.None), so they are reached only by
	/// mouse, while Delete and Space cover delete and cancel.
	/// </summary>
	[Tooltip("Press this key to select an object if there is no prefab showing.")]
	public KeyCode SelectObjectKey = KeyCode.None;
	[Tooltip("Press this key to rotate the showing prefab.")]
	public KeyCode RotateObjectKey = KeyCode.None;
	[Tooltip("Press this key to delete the selecting or hovering object.")]
	public KeyCode DeleteObjectKey = KeyCode.Delete;
	[Tooltip("Press this key to cancel the current showing prefab.")]
	public KeyCode CancelPaintingKey = KeyCode.Space;

}
