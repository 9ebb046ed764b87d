/*
 * Exposes UnityEvents that report editor changes to listeners wired in the Inspector. Paint,
 * impending deletion, and hover and selection changes pass the affected transform, and pool or
 * prefab switches pass their indices.
 */
using UnityEngine;

[System.Serializable]
public class CyanMessage {
	 // ------ Event ------
	 [System.Serializable]
    public class CyanTransformEvent : UnityEngine.Events.UnityEvent<Transform>{}
    /// <summary>
    /// Each event type is a concrete [Serializable] subclass of a generic UnityEvent, which Unity
    /// needs in order to serialize the field and show its listener list in the Inspector.
    /// </summary>
    [System.Serializable]
    public class CyanIntEvent : UnityEngine.Events.UnityEvent<int>{}
    [System.Serializable]
    public class CyanIntIntEvent : UnityEngine.Events.UnityEvent<int, int>{}
	
	
	[Space(2)]
	[Tooltip("This message will be called once the object is painted. The painted object's transform will be passed as the param.")]
	public CyanTransformEvent OnObjectPaint;
	[Space(2)]
	[Tooltip("This message will be called before the object is deleted. The object's transform will be passed as the param.")]
	public CyanTransformEvent BeforeObjectDelete;
	[Space(2)]
	[Tooltip("This message will be called once the hovering object is changed. The new hovering object's transform will be passed as the param.")]
	public CyanTransformEvent OnHoverChange;
	[Space(2)]
	[Tooltip("This message will be called once the selecting object is changed. The new selecting object's transform will be passed as the param.")]
	public CyanTransformEvent OnSelectionChange;
	[Space(2)]
	[Tooltip("This message will be called once the showing pool is changed. The new showing pool's index will be passed as the param.")]
	public CyanIntEvent OnPoolSwitch;
	/// <summary>
	/// Passes the pool index first and the prefab index second, so (2, 5) means prefab 5 of pool 2.
	/// </summary>
	[Space(2)]
	[Tooltip("This message will be called once the showing prefab is changed. The \"new showing pool's index\" and \"new showing prefab's index\" will be passed as the params.")]
	public CyanIntIntEvent OnPrefabSwitch;
	
	
}
