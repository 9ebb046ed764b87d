/*
 * Holds the scene references the editor works with: the camera, the ground collider, two highlight
 * transforms, the painted-object container, and the prefab UI template and container. It also has
 * helpers that build a default ground and default highlights. CreateDefaultGround stores its
 * result in DefaultGround itself, while CreateDefaultHighLight returns the new transform for the
 * caller to keep.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class CyanComponent {
	[Header("Basic")]
	[Tooltip("The camera which move, rotate and zoom by this editor, will use MainCamera if nothing was linked. (MainCamera is the camera which has \"MainCamera\" tag.")]
	public Camera MainCamera;
	[Tooltip("Ground collider for this editor, will create a default one if nothing was linked.")]
	public Collider DefaultGround;
	[Tooltip("Hover high Light for cyan-editor. Will be scale based on the localScale on cyan-editor awake.")]
	public Transform HoveringHighLight;
	[Tooltip("Select high Light for cyan-editor. Will be scale based on the localScale on cyan-editor awake.")]
	public Transform SelectingHighLight;
	[Tooltip("The container for the objects painted by cyan-editor.")]
	public Transform ObjectContainer;
	
	[Header("UI")]
	[Tooltip("The container for the prefab UI buttons, PrefabItemTemplate will spawn into this transform.")]
	public RectTransform PrefabUIContainer;
	[Tooltip("The prefab-item's template, will spawn into PrefabUIContainer.")]
	public Toggle PrefabItemTemplate;
	public Transform GuanXingHe;

	// ------------------------------------------
	public void CreateDefaultGround(Transform root) {
		Transform tf = GameObject.CreatePrimitive(PrimitiveType.Plane).transform;
		tf.SetParent(root);
		tf.localPosition = Vector3.zero;
		tf.localRotation = Quaternion.identity;
		tf.localScale = Vector3.one;
		// The plane's own mesh collider is destroyed at once, so the thin box added next is its
		// only collider. The box is 10x10 to match the plane primitive, and center -0.01 with
		// height 0.02 puts its top face at the plane surface, local y = 0.
		Object.DestroyImmediate(tf.GetComponent<Collider>(), false);
		BoxCollider bc = tf.gameObject.AddComponent<BoxCollider>();
		bc.size = new Vector3(10, 0.02f, 10);
		bc.center = new Vector3(0, -0.01f, 0);
		DefaultGround = bc;
	}
	public Transform CreateDefaultHighLight(Transform root, string name, Color tint) {
		Transform tf = GameObject.CreatePrimitive(PrimitiveType.Cube).transform;
		tf.name = name;
		tf.SetParent(root);
		// Sets the world position rather than the local one, so the highlight starts at the world
		// origin whatever root's pose. Scale 1.12 makes it slightly larger than the unit cube it
		// surrounds.
		tf.position = Vector3.zero;
		tf.localRotation = Quaternion.identity;
		tf.localScale = Vector3.one * 1.12f;
		// With no collider, physics raycasts cannot hit the highlight. The additive material
		// tinted through _TintColor draws it, and it starts inactive.
		Object.DestroyImmediate(tf.GetComponent<Collider>(), false);
		Renderer rd = tf.GetComponent<Renderer>();
		if (rd) {
			rd.material = new Material(Shader.Find("Particles/Additive"));
			rd.material.SetColor("_TintColor", tint);
		}
		tf.gameObject.SetActive(false);
		return tf;
	}

}
