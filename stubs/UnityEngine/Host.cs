// Stand-in for Unity's player loop: Host is what the start program drives (scenes, frames,
// pointer input); World keeps the live objects and sends the life-cycle messages by name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        public static string ResourcesPath = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "Resources");
        public static bool LogToConsole = true;
        // Exceptions thrown by scripts: logged as Unity does, and kept here for tests to look at.
        public static readonly List<Exception> Errors = new List<Exception>();
        public static bool QuitRequested { get; internal set; }
        // HTTP requests (WWW) still in flight, so that a host stepping frames faster than real time can wait for them.
        public static int PendingRequests => pending;
        internal static int pending;
        public static event Action<float> OnFrame;
        public static IEnumerable<GameObject> Roots => World.roots.ToArray();

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void Frame(float deltaTime)
        {
            World.inFrame = true;
            try
            {
                Time.Advance(deltaTime);
                Input.Latch();
                World.RunStarts();
                // FixedUpdate and the physics step run exactly once per frame with the frame's
                // delta, whereas Unity runs them zero or more times per frame, on a fixed step of
                // Time.fixedDeltaTime (0.02 by default), to keep up with elapsed time.
                World.Send("FixedUpdate");
                Physics.Step(Time.deltaTime);
                World.RunCoroutines(Coroutine.Pass.Fixed);
                World.MouseEvents();
                World.RunStarts();
                World.Send("Update");
                World.RunCoroutines(Coroutine.Pass.Update);
                World.RunInvokes();
                World.Send("LateUpdate");
                OnFrame?.Invoke(Time.deltaTime);
                World.RunCoroutines(Coroutine.Pass.EndOfFrame);
                World.EndOfFrame();
            }
            finally { World.inFrame = false; }
        }

        public static void PointerDown(int fingerId, Vector2 screenPos) => Input.Down(fingerId, screenPos);
        public static void PointerMove(int fingerId, Vector2 screenPos) => Input.Move(fingerId, screenPos);
        public static void PointerUp(int fingerId) => Input.Up(fingerId);

        public static void Reset()
        {
            foreach (var g in World.roots.ToArray()) World.DestroyNow(g);
            World.roots.Clear(); World.behaviours.Clear(); World.coroutines.Clear(); World.invokes.Clear();
            World.doomed.Clear(); World.kept.Clear(); World.pendingScene = null; World.mouseTarget = null;
            scenes.Clear(); Errors.Clear(); OnFrame = null; QuitRequested = false;
            SceneManager.active = "";
            Time.Reset(); Input.Reset(); PlayerPrefs.cache = null; Physics.touching.Clear();
        }
    }

    static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<(Object obj, float at)> doomed = new List<(Object, float)>();
        internal static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        internal static string pendingScene;
        internal static bool inFrame;
        internal static GameObject mouseTarget;
        /// <summary>The components of type T under the active root objects (an inactive root's children are skipped).</summary>
        internal static IEnumerable<T> Active<T>() => roots.ToArray().Where(r => r.activeSelf).SelectMany(r => r.GetComponentsInChildren<T>());
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (methods.TryGetValue((type, name, args), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return methods[(type, name, args)] = m;
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Host.Errors.Add(e);
            Debug.LogError(e);
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = FindMethod(mb.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                if (m.Invoke(mb, args) is IEnumerator e && (name == "Start" || name.StartsWith("On"))) mb.StartCoroutine(e);
            }
            catch (Exception e) { Report(e); }
        }

        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.isEnabled && mb.go != null && mb.go.activeInHierarchy;

        internal static void Send(string message)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.started && Live(mb)) Call(mb, message);
        }

        internal static void RunStarts()
        {
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in behaviours.ToArray())
                    if (!mb.started && mb.awoken && Live(mb)) { mb.started = any = true; Call(mb, "Start"); }
            }
        }

        internal static void Awaken(MonoBehaviour mb)
        {
            if (!mb.awoken) { mb.awoken = true; Call(mb, "Awake"); }
            if (mb.isEnabled && !mb.enableSent && !mb.destroyed && mb.go.activeInHierarchy) { mb.enableSent = true; Call(mb, "OnEnable"); }
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.enableSent) return;
            mb.enableSent = false;
            Call(mb, "OnDisable");
        }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed && g.activeInHierarchy) Awaken(mb);
            foreach (var ch in g.transform.children.ToArray()) if (ch.gameObject.activeInHierarchy) Activate(ch.gameObject);
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb) { Disable(mb); StopCoroutines(mb); }
            foreach (var ch in g.transform.children.ToArray()) if (ch.gameObject.selfActive) Deactivate(ch.gameObject);
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            bool now = g.activeInHierarchy;
            if (now == was) return;
            if (now) Activate(g); else Deactivate(g);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.go == null || !mb.go.activeInHierarchy) return;
            if (mb.isEnabled) Awaken(mb); else Disable(mb);
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (var c in coroutines) if (c.owner == mb) c.done = true;
        }

        internal static void RunCoroutines(Coroutine.Pass pass)
        {
            foreach (var c in coroutines.ToArray())
                if (!c.done && c.owner.destroyed) c.done = true;
                else if (!c.done && c.Ready(pass)) c.Step();
            coroutines.RemoveAll(c => c.done);
        }

        internal static void RunInvokes()
        {
            foreach (var i in invokes.ToArray())
            {
                if (!invokes.Contains(i) || i.at > Time.time) continue;
                if (i.rate < 0 || i.owner.destroyed) invokes.Remove(i); else i.at += Math.Max(i.rate, Time.deltaTime);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
        }

        internal static void MouseEvents()
        {
            var phase = Input.MousePhase;
            if (phase == TouchPhase.Began)
            {
                var cam = Camera.main;
                mouseTarget = null;
                if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out var hit))
                    mouseTarget = hit.collider.gameObject;
                SendTo(mouseTarget, "OnMouseDown");
            }
            else if (phase == TouchPhase.Ended)
            {
                SendTo(mouseTarget, "OnMouseUp");
                // A Button on the pressed collider is clicked, as the EventSystem's physics raycaster does.
                if (mouseTarget != null && mouseTarget.activeInHierarchy) mouseTarget.GetComponent<UI.Button>()?.onClick.Invoke();
                mouseTarget = null;
            }
        }

        internal static void SendTo(GameObject g, string message, params object[] args)
        {
            if (g == null) return;
            foreach (var c in g.components.ToArray()) if (c is MonoBehaviour mb && Live(mb)) Call(mb, message, args);
        }

        internal static void EndOfFrame()
        {
            foreach (var d in doomed.ToArray())
                if (d.at <= Time.time) { doomed.Remove(d); DestroyNow(d.obj); }
            if (pendingScene != null) { var s = pendingScene; pendingScene = null; inFrame = false; LoadScene(s); }
        }

        internal static void LoadScene(string name)
        {
            // An unknown scene throws here, whereas Unity logs an error and keeps the current
            // scene.
            if (!Host.scenes.TryGetValue(name, out var build)) throw new ArgumentException("Scene '" + name + "' is not registered by the host");
            // Outside a frame the new scene is built at once, and inside one at the end of that
            // frame, whereas Unity completes a LoadScene in the next frame.
            if (inFrame) { pendingScene = name; return; }
            foreach (var g in roots.ToArray()) if (!kept.Contains(g)) DestroyNow(g);
            doomed.RemoveAll(d => d.obj.destroyed);
            SceneManager.active = name;
            build();
        }

        internal static void DestroyNow(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                if (g.activeInHierarchy) Deactivate(g);
                var all = g.transform.Walk().ToList();
                foreach (var t in all)
                    foreach (var c in t.gameObject.components.ToArray())
                        if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy");
                var p = g.transform.parentT;
                if (p != null) p.children.Remove(g.transform); else roots.Remove(g);
                g.transform.parentT = null;
                kept.Remove(g);
                if (mouseTarget == g) mouseTarget = null;
                foreach (var t in all)
                {
                    t.gameObject.destroyed = true;
                    foreach (var c in t.gameObject.components) Forget(c);
                }
            }
            else if (o is Component c && !(o is Transform))
            {
                if (c is MonoBehaviour mb)
                {
                    Disable(mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                c.go?.components.Remove(c);
                Forget(c);
            }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                StopCoroutines(mb);
                invokes.RemoveAll(i => i.owner == mb);
            }
        }
    }
}
