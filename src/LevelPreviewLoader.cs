/*
 * Builds a level preview in the scene from a JSON text asset: an object per color group, under it
 * an object per link group, and under that a prefab clone per cube with position and Euler
 * rotation. While loading it averages the distinct cube coordinates per axis into Deviation, which
 * LoadLevelData adds to the camera position.
 */
using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using RenriRen.CyanLevelEditor;

public class LevelPreviewLoader : MonoBehaviour {
	
	
	private Vector3 CameraAimPivot;
	private Vector3 Deviation;
	public Camera TheCamera;

	public Transform ObjectContainer;

	public GameObject colorPrefab;

	public GameObject cubeParentPrefab;

	public float CameraZoomDistance = 8f;

	List<float> Deviationx = new List<float>();
	List<float> Deviationy = new List<float>();
	List<float> Deviationz = new List<float>();

	public GameObject[] PrefabPools = new GameObject[0];

	public bool ClampYInsideGround = true;

	public bool ClampXZInsideGround = true;

	void LoadFromJsonNew(string json, bool clearCurrentObjects = true, string path = null)
	{
		Deviationx.Clear ();
		Deviationy.Clear ();
		Deviationz.Clear ();

		float dx = 0, dy = 0, dz = 0;

		if (clearCurrentObjects && ObjectContainer) {
			ClearChildren (ObjectContainer);
		}

		// Expected shape: an array of objects keyed Color0, Color1, ...; each color has Name and
		// Link0, Link1, ...; each link has Name and Cube0, Cube1, .... Missing or non-object
		// entries are skipped.
		var list = JsonUtil.ArrayListFromJson (json);

		if (list != null) {

			for (int i = 0; i < list.Count; i++) {

				Hashtable hashtableOne = (list [i] as Hashtable);
				if (hashtableOne == null) {
					continue;
				}

				for (int j = 0; j < hashtableOne.Count; j++) {

					Hashtable colorTable = (hashtableOne ["Color" + j.ToString ()] as Hashtable);
					if (colorTable == null) {
						continue;
					}

					var colornewParent = Instantiate (colorPrefab);
					Transform colornewParentT = colornewParent.transform;
					colornewParentT.name = colorTable ["Name"] as String; 
					colornewParentT.SetParent (ObjectContainer);

					// Count minus one because Name is also a key of colorTable; the cube loop
					// below runs to the full Count, and its extra index finds no entry and is
					// skipped.
					for (int k = 0; k < colorTable.Count - 1; k++) {

						Hashtable linkTable = (colorTable ["Link" + k.ToString ()] as Hashtable);
						if (linkTable == null) {
							continue;
						}

						var cubenewParent = Instantiate (cubeParentPrefab);
						Transform cubenewParentT = cubenewParent.transform;
						cubenewParentT.name = linkTable ["Name"] as String; 
						cubenewParentT.SetParent (colornewParentT);


						for (int l = 0; l < linkTable.Count; l++) {

							Hashtable itemObj = (linkTable ["Cube" + l.ToString ()] as Hashtable);
							if (itemObj == null) {
								continue;
							}


							// A cube needs all of i, j, x, y, z, u, v and w; if any key is
							// missing, the whole cube is skipped.
							int poolIndex;
							int prefabIndex;
							Vector3 pos;
							Vector3 euler;

							//获取编号
							if (itemObj.ContainsKey ("i")) {
								poolIndex = Convert.ToInt32 (itemObj ["i"]);
							} else {
								continue;
							}
							if (itemObj.ContainsKey ("j")) {
								prefabIndex = Convert.ToInt32 (itemObj ["j"]);
							} else {
								continue;
							}

							//获取坐标
							if (itemObj.ContainsKey ("x")) {
								pos.x = Convert.ToSingle (itemObj ["x"]);
							} else {
								continue;
							}
							if (itemObj.ContainsKey ("y")) {
								pos.y = Convert.ToSingle (itemObj ["y"]);
							} else {
								continue;
							}
							if (itemObj.ContainsKey ("z")) {
								pos.z = Convert.ToSingle (itemObj ["z"]);
							} else {
								continue;
							}

							//获取角度
							if (itemObj.ContainsKey ("u")) {
								euler.x = Convert.ToSingle (itemObj ["u"]);
							} else {
								continue;
							}
							if (itemObj.ContainsKey ("v")) {
								euler.y = Convert.ToSingle (itemObj ["v"]);
							} else {
								continue;
							}
							if (itemObj.ContainsKey ("w")) {
								euler.z = Convert.ToSingle (itemObj ["w"]);
							} else {
								continue;
							}


							// Only values not seen before are summed, compared exactly, so two
							// cubes at x = 1 add 1 once.
							if (!Deviationx.Contains (pos.x)) {
								Deviationx.Add (pos.x);
								dx = dx + pos.x;
							}

							if (!Deviationy.Contains (pos.y)) {
								Deviationy.Add (pos.y);
								dy = dy + pos.y;
							}

							if (!Deviationz.Contains (pos.z)) {
								Deviationz.Add (pos.z);
								dz = dz + pos.z;
							}

							PaintObjcectNew (poolIndex, prefabIndex, pos, Quaternion.Euler (euler), cubenewParentT);
						}
					}
				}
					
			}
			// Each component is the mean of the distinct values, except that y is divided by one
			// less than its count when it has several. Example: distinct y values 0, 1 and 2 give
			// 3 / 2 = 1.5, while x values 0 and 2 give 2 / 2 = 1.
			if (Deviationy.Count == 1) {
				Deviation = new Vector3 (dx / Deviationx.Count, dy / Deviationy.Count, dz / Deviationz.Count);
			} else {
				Deviation = new Vector3 (dx / Deviationx.Count, dy / (Deviationy.Count - 1), dz / Deviationz.Count);
			}

		}
	}

	void ClearChildren(Transform objectContainer)
	{
	}

	/// <summary>
	/// Parents the clone first, then sets world position and rotation, resets local scale to one
	/// and names it poolIndex_prefabIndex_prefabName, e.g. 0_3_Cube; returns null when no prefab
	/// matches.
	/// </summary>
	Transform PaintObjcectNew(int poolIndex,int prefabIndex,Vector3 pos,Quaternion rot,Transform parent)
	{
		var prefab = GetPrefabAtIndex (poolIndex, prefabIndex);
		if (prefab != null) {
			var objectTransform = prefab.transform;
			var newCubeT = Instantiate (objectTransform.gameObject).transform;
			newCubeT.SetParent (parent);
			newCubeT.SetAsLastSibling ();
			newCubeT.position = pos;
			newCubeT.rotation = rot;
			newCubeT.localScale = Vector3.one;
			newCubeT.name = string.Format ("{0}_{1}_{2}", poolIndex, prefabIndex, string.IsNullOrEmpty (objectTransform.name) ? " " : objectTransform.name);
			return newCubeT;
		}
		return null;
	}


	/// <summary>
	/// Only prefabIndex selects from PrefabPools; an index outside the array returns null, so that
	/// cube is not drawn.
	/// </summary>
	GameObject GetPrefabAtIndex(int poolIndex, int prefabIndex)
	{
		if (prefabIndex >= 0 && prefabIndex < PrefabPools.Length)
		{
			return PrefabPools [prefabIndex];
		}
		return null;
	}

	public void LoadLevelData(string path,string levelname)
	{
		Debug.Log (path+levelname);

		TextAsset file = (TextAsset)Resources.Load (path+levelname, typeof(TextAsset));

		LoadFromJsonNew (file.ToString());

		// Moves the camera back along its own forward axis by 2.5 × CameraZoomDistance from
		// CameraAimPivot, 20 units with the default 8, then shifts it by Deviation.
		TheCamera.transform.position = CameraAimPivot - TheCamera.transform.forward * CameraZoomDistance * 2.5f + Deviation;
	}

	string ReadText(string path)
	{
		// Any failure while opening or reading returns an empty string.
		try
		{
			StreamReader sr = File.OpenText(path);
			string text = sr.ReadToEnd();
			sr.Close();
			return text;
		}
		catch
		{
			return string.Empty;
		}
	}
}
