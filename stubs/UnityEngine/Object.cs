// Stand-in for Unity's object model: Object (lifetime, Instantiate, Destroy), GameObject,
// Component and Behaviour. The live objects are kept in World (Host.cs), which runs their life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        // A destroyed object compares equal to null and is false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object o) => o is Object x ? ReferenceEquals(this, x) : o == null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static Object Instantiate(Object original)
        {
            if (original is GameObject g) return Cloner.Clone(g, out _);
            if (original is Component c)
            {
                Cloner.Clone(c.gameObject, out var map);
                return (Object)map[c];
            }
            var copy = (Object)original.MemberwiseClone();
            copy.name = original.name + "(Clone)";
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (obj is null) return;
            World.doomed.Add((obj, Time.time + t));
        }
        /// <summary>
        /// allowDestroyingAssets is ignored, so any object is destroyed at once; Unity refuses to
        /// destroy an asset unless this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) => World.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Unity applies DontDestroyOnLoad only to root objects and just warns when given a
            // child; this stub instead keeps the child's whole root tree.
            if (go != null) World.kept.Add(go.transform.root.gameObject);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool selfActive = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(transform);
            World.roots.Add(this);
            foreach (var t in components)
                if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        internal void Attach(Component c) { c.go = this; components.Add(c); }

        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !destroyed && selfActive && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }
        public GameObject gameObject => this;

        public void SetActive(bool value)
        {
            if (value == selfActive) return;
            bool was = activeInHierarchy;
            selfActive = value;
            World.ActiveChanged(this, was);
        }

        /// <summary>
        /// Any string is compared here, with no check that the tag is defined; Unity reports an
        /// error for an undefined tag.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (!(transform is RectTransform)) transform = transform.BecomeRect();
                return transform;
            }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            // Only the first type named by each RequireComponent is added here; Unity's attribute
            // can name up to three types, and all of them are added.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            if (c is MonoBehaviour mb)
            {
                World.behaviours.Add(mb);
                if (activeInHierarchy) World.Awaken(mb);
            }
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        // The object called on is searched even when inactive; below it, inactive ones only on request.
        static void Collect<T>(GameObject g, bool inactive, List<T> list)
        {
            list.AddRange(g.components.OfType<T>());
            foreach (var ch in g.transform.children.ToArray()) if (inactive || ch.gameObject.activeSelf) Collect(ch.gameObject, inactive, list);
        }
        /// <summary>
        /// Objects on the way up are searched here even when inactive; Unity's default call skips
        /// components on inactive GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        public static GameObject Find(string name)
        {
            if (name.Contains('/'))
            {
                string first = name.TrimStart('/').Split('/')[0];
                foreach (var r in World.roots.ToArray())
                    if (r.name == first && r.activeInHierarchy)
                    {
                        var t = r.transform.Find(name.TrimStart('/').Substring(first.Length).TrimStart('/'));
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            foreach (var r in World.roots.ToArray())
            {
                var hit = r.transform.Walk().FirstOrDefault(t => t.name == name && t.gameObject.activeInHierarchy);
                if (hit != null) return hit.gameObject;
            }
            return null;
        }

        /// <summary>
        /// Here every primitive gets a MeshRenderer and a BoxCollider and no MeshFilter; Unity
        /// gives each shape its own collider, such as a SphereCollider for a sphere or a
        /// MeshCollider for a plane or quad.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            var g = new GameObject(type.ToString());
            g.AddComponent<MeshRenderer>();
            var box = g.AddComponent<BoxCollider>();
            if (type == PrimitiveType.Plane || type == PrimitiveType.Quad)
                box.size = type == PrimitiveType.Plane ? new Vector3(10, 0, 10) : new Vector3(1, 1, 0);
            return g;
        }
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        /// <summary>
        /// This tag is read-only in this stub; Unity's Component.tag can also be set.
        /// </summary>
        public string tag => go?.tag;
        public bool CompareTag(string t) => go != null && go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        internal bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set { if (isEnabled == value) return; isEnabled = value; if (this is MonoBehaviour mb) World.EnabledChanged(mb); }
        }
        public bool isActiveAndEnabled => isEnabled && go != null && go.activeInHierarchy;
    }

    // Instantiate: copies a GameObject tree with its components and their serialized fields;
    // references into the original tree are pointed at the copies.
    static class Cloner
    {
        static readonly HashSet<Type> internalTypes = new HashSet<Type> { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(Transform) };

        internal static GameObject Clone(GameObject original, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var root = CopyTree(original, null, map);
            root.name = original.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component src && !(src is Transform)) CopyFields(src, pair.Value, src.GetType(), map);
            if (root.activeInHierarchy) World.Activate(root);
            return root;
        }

        static GameObject CopyTree(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            var c = new GameObject(g.name) { tag = g.tag, layer = g.layer, selfActive = g.selfActive };
            if (g.transform is RectTransform) c.AddComponent(typeof(RectTransform));
            map[g] = c; map[g.transform] = c.transform;
            c.transform.CopyLocal(g.transform);
            if (parent != null) c.transform.Adopt(parent);
            foreach (var comp in g.components)
            {
                if (comp is Transform) continue;
                var copy = (Component)Activator.CreateInstance(comp.GetType(), true);
                c.Attach(copy);
                if (copy is MonoBehaviour mb) World.behaviours.Add(mb);
                map[comp] = copy;
            }
            foreach (var ch in g.transform.children) CopyTree(ch.gameObject, c.transform, map);
            return c;
        }

        static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (internalTypes.Contains(t) || f.IsInitOnly || f.IsNotSerialized) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField)) && t.Namespace != "UnityEngine" && t.Namespace?.StartsWith("UnityEngine.") != true) continue;
                    object v = f.GetValue(src);
                    if (Copy(v, f.FieldType, map, out var nv)) f.SetValue(dst, nv);
                }
        }

        // Serialized values: plain values, engine objects (remapped), arrays, lists, [Serializable] classes, delegates.
        static bool Copy(object v, Type declared, Dictionary<object, object> map, out object result)
        {
            result = v;
            if (v is Delegate d)
            {
                result = Delegate.Combine(d.GetInvocationList().Select(x => x.Target is Object t && map.TryGetValue(t, out var nt)
                    ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x).ToArray());
                return true;
            }
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { result = map.TryGetValue(o, out var m) ? m : o; return true; }
            if (map.TryGetValue(v, out var done)) { result = done; return true; }
            if (v is Array a)
            {
                var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                map[v] = na;
                for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), null, map, out var e)) na.SetValue(e, i);
                result = na; return true;
            }
            var vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(vt);
                map[v] = nl;
                foreach (var e in (IList)v) nl.Add(Copy(e, null, map, out var ne) ? ne : null);
                result = nl; return true;
            }
            if ((vt.IsSerializable && vt.Namespace?.StartsWith("System") != true || vt.Namespace?.StartsWith("UnityEngine") == true) && vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var n = Activator.CreateInstance(vt, true);
                map[v] = n;
                for (var t = vt; t != null && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && Copy(f.GetValue(v), f.FieldType, map, out var fv)) f.SetValue(n, fv);
                result = n; return true;
            }
            return false;
        }
    }
}
