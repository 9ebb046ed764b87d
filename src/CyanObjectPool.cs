/*
 * A named group of prefabs with an icon. Count and the indexer read the Prefabs array directly,
 * and each Prefab's Name is its transform's GameObject name.
 */
using UnityEngine;

[System.Serializable]
public class CyanObjectPool {
	[System.Serializable]
	public class Prefab {
		public Transform transform;
		public Sprite Icon;
		public string Name { get { return transform.gameObject.name; } }
	}
	public Prefab[] Prefabs;
	public Sprite PoolIcon;
	public string Name = "New Pool";
	public int Count {get {return Prefabs.Length;}}
	public Prefab this[int index]{get{return Prefabs[index];}}

}
