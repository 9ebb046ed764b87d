/*
 * Serialized cursor display options: whether the cursor, the painting prefab and the hover and
 * selection highlights appear, whether the prefab turns with the hovered surface, the cursor tween
 * rate, and how the cursor size changes.
 */
using UnityEngine;

[System.Serializable]
public class CyanCursorSetting {
	public enum CursorSizeChanging {DontChange = 0, GridSize = 1, PrefabSize = 2}
	[Tooltip("Display cursor or not.")]
	public bool ShowCursor = true;
	[Tooltip("Display showing prefab or not.")]
	public bool ShowPaitingPrefab = true;
	
	[Tooltip("Display high light for hovering object or not.")]
	public bool HighLightHoveringObject = true;
	[Tooltip("Display high light for selecting object or not.")]
	public bool HighLightSelectingObject = true;
	
	[Tooltip("Rotate showing prefab by hovering surface or not.")]
	public bool CrosswiseBySurface = true;
	
	[Tooltip("Movenent tween speed for cursor and painting prefab. Set to 0 for no tween.")]
	public float MotionLerpRate = 40f;
	[Tooltip("How would the size of cursor change.")]
	public CursorSizeChanging CursorSizeChangeBy = CursorSizeChanging.PrefabSize;
	
}
