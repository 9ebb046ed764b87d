/*
 * Serialized grid options: separate snap toggles for the painting prefab and the cursor, and the
 * cell size in world units.
 */
using UnityEngine;

[System.Serializable]
public class CyanGridSetting {
	
	[Tooltip("Snap showing prefab to grid or not.")]
	public bool PrefabSnapToGrid = true;
	[Tooltip("Snap cursor to grid or not.")]
	public bool CursorSnapToGrid = true;
	
	[Tooltip("Size of the grid in Unity's unit.")]
	public float GridSize = 1;

}
