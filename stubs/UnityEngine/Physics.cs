// Stand-in for Unity's Camera (perspective/orthographic projection), Collider/BoxCollider,
// Rigidbody (spin only), Physics.Raycast against oriented boxes and trigger entry.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, orthographicSize = 5f, depth;
        public bool orthographic;
        public RenderTexture targetTexture;

        public static Camera main
        {
            get
            {
                var all = World.Active<Camera>().Where(c => c.isEnabled).ToList();
                // With no enabled camera tagged MainCamera, this falls back to the first enabled
                // camera; Unity returns null in that case.
                return all.FirstOrDefault(c => c.tag == "MainCamera") ?? all.FirstOrDefault();
            }
        }

        /// <summary>
        /// The aspect ratio comes from the screen even when targetTexture is set; Unity uses the
        /// texture's size in that case.
        /// </summary>
        float Aspect => (float)Screen.width / Screen.height;
        float TanHalf => MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        // Camera space: x right, y up, z forward; z is the distance along the view direction.
        Vector3 ScreenToCamera(Vector3 p)
        {
            float nx = 2f * p.x / Screen.width - 1f, ny = 2f * p.y / Screen.height - 1f;
            return orthographic ? new Vector3(nx * orthographicSize * Aspect, ny * orthographicSize, p.z)
                                : new Vector3(nx * TanHalf * Aspect * p.z, ny * TanHalf * p.z, p.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + transform.rotation * ScreenToCamera(p);

        public Ray ScreenPointToRay(Vector3 p)
        {
            var near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            var c = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            float sx = orthographic ? c.x / (orthographicSize * Aspect) : c.x / (c.z * TanHalf * Aspect);
            float sy = orthographic ? c.y / orthographicSize : c.y / (c.z * TanHalf);
            return new Vector3((sx + 1f) * 0.5f * Screen.width, (sy + 1f) * 0.5f * Screen.height, c.z);
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;
        public Vector3 ClosestPointOnBounds(Vector3 p) => Vector3.Max(bounds.min, Vector3.Min(bounds.max, p));
        public Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.position, Vector3.zero);
                if (this is BoxCollider box)
                    for (int i = 0; i < 8; i++)
                        b.Encapsulate(transform.TransformPoint(box.center + Vector3.Scale(box.size * 0.5f,
                            new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero, size = Vector3.one;
    }

    public class Rigidbody : Component
    {
        public Vector3 angularVelocity;
        public float mass = 1f, angularDrag = 0.05f, maxAngularVelocity = 7f;
        public bool freezeRotation, isKinematic, useGravity = true;

        // Unit inertia: a torque over one physics step adds torque * dt to the spin.
        public void AddTorque(Vector3 torque) => Spin(torque * Time.fixedDeltaTime / mass);
        public void AddRelativeTorque(Vector3 torque) => AddTorque(transform.rotation * torque);
        void Spin(Vector3 dw)
        {
            angularVelocity += dw;
            if (angularVelocity.magnitude > maxAngularVelocity) angularVelocity = angularVelocity.normalized * maxAngularVelocity;
        }

        internal void Step(float dt)
        {
            if (freezeRotation || isKinematic) { angularVelocity = Vector3.zero; return; }
            angularVelocity *= Mathf.Clamp01(1f - dt * angularDrag);
            if (0.5f * angularVelocity.sqrMagnitude < 0.005f) angularVelocity = Vector3.zero;  // asleep
            float speed = angularVelocity.magnitude;
            if (speed > 0) transform.rotation = Quaternion.AngleAxis(speed * dt * Mathf.Rad2Deg, angularVelocity / speed) * transform.rotation;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point, normal;
        public float distance;
        public Transform transform => collider?.transform;
    }

    public static class LayerMask
    {
        static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        /// <summary>
        /// Only these built-in names are known here, so a user-defined layer name gives -1; Unity
        /// returns that layer's index.
        /// </summary>
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(builtIn, layerName);
    }

    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>
        /// Only BoxColliders are found, so raycasts and trigger checks here never see any other
        /// collider shape.
        /// </summary>
        static IEnumerable<BoxCollider> Active() =>
            World.Active<BoxCollider>().Where(c => c.isEnabled);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = default;
            float best = maxDistance;
            bool found = false;
            foreach (var box in Active())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0 || box.isTrigger && queryTriggerInteraction == QueryTriggerInteraction.Ignore) continue;
                if (HitBox(box, ray, out float t, out Vector3 n, out Vector3 p) && t <= best)
                {
                    best = t; found = true;
                    hitInfo = new RaycastHit { collider = box, distance = t, point = p, normal = (box.transform.rotation * n).normalized };
                }
            }
            return found;
        }

        // Slab test in the box's local space; the mapping is affine, so t stays a world distance.
        static bool HitBox(BoxCollider box, Ray ray, out float hitT, out Vector3 normal, out Vector3 point)
        {
            var tf = box.transform;
            Vector3 o = tf.InverseTransformPoint(ray.origin), d = tf.InverseTransformPoint(ray.origin + ray.direction) - o;
            Vector3 lo = box.center - box.size * 0.5f, hi = box.center + box.size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            normal = Vector3.zero; hitT = 0; point = Vector3.zero;
            Vector3 enterN = Vector3.zero;
            for (int a = 0; a < 3; a++)
            {
                if (MathF.Abs(d[a]) < 1e-9f) { if (o[a] < lo[a] || o[a] > hi[a]) return false; continue; }
                float t1 = (lo[a] - o[a]) / d[a], t2 = (hi[a] - o[a]) / d[a];
                var n = Vector3.zero; n[a] = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); n[a] = 1; }
                if (t1 > tmin) { tmin = t1; enterN = n; }
                tmax = MathF.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmax < 0) return false;
            // A ray that starts inside a box hits it at distance 0 here; Unity's Raycast does not
            // report colliders that contain the ray's origin.
            hitT = MathF.Max(tmin, 0);
            normal = enterN;
            // The hit point lies exactly on the entered face, so snapping beside it is not thrown by rounding.
            point = o + d * hitT;
            for (int a = 0; a < 3; a++) if (enterN[a] != 0) point[a] = enterN[a] > 0 ? hi[a] : lo[a];
            point = tf.TransformPoint(point);
            return true;
        }

        // One physics step: spin the rigidbodies, then OnTriggerEnter for boxes that begin to overlap
        // a trigger (one of the two carries a Rigidbody, as Unity requires).
        internal static void Step(float dt)
        {
            foreach (var rb in World.Active<Rigidbody>()) rb.Step(dt);
            var boxes = Active().ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in boxes.Where(b => b.isTrigger))
                foreach (var b in boxes)
                {
                    if (a == b || a.GetComponentInParent<Rigidbody>() == null && b.GetComponentInParent<Rigidbody>() == null) continue;
                    Bounds ba = a.bounds, bb = b.bounds;
                    // Overlap is tested on world-axis bounds, so rotated boxes can count as
                    // touching before their shapes meet; Unity tests the exact shapes.
                    if (ba.min.x > bb.max.x || bb.min.x > ba.max.x || ba.min.y > bb.max.y || bb.min.y > ba.max.y || ba.min.z > bb.max.z || bb.min.z > ba.max.z) continue;
                    var key = a.GetHashCode() < b.GetHashCode() ? (a, b) : ((Collider)b, (Collider)a);
                    if (!now.Add(key) || touching.Contains(key)) continue;
                    // Only OnTriggerEnter is sent; Unity also sends OnTriggerStay while the
                    // colliders overlap and OnTriggerExit when they part.
                    World.SendTo(a.gameObject, "OnTriggerEnter", b);
                    World.SendTo(b.gameObject, "OnTriggerEnter", a);
                }
            touching.Clear();
            touching.UnionWith(now);
        }
    }
}
