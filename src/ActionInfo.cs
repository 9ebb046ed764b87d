/*
 * Snapshots a transform's pose and sibling index for a create or delete step, and parses names
 * like "3_7" into PoolID 3 and PrefabID 7; names without '_' keep -1.
 */
using UnityEngine;

public struct ActionInfo {
	public bool IsCreate;
	public int PoolID;
	public int PrefabID;
	public int TransformID;
	public Vector3 Position;
	public Quaternion Rotation;
	
	
    public ActionInfo(Transform tf, bool create) {
		IsCreate = create;
		Position = tf.position;
		Rotation = tf.rotation;
		PoolID = -1;
		PrefabID = -1;
		TransformID = tf.GetSiblingIndex();
		
		string[] split = tf.name.Split('_');
		if (split.Length>=2) {
			int.TryParse(split[0], out PoolID);
			int.TryParse(split[1], out PrefabID);
		}
	}
}
