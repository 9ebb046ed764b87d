// Stand-in for Unity's Input, Time and Screen. Input is fed by the host's pointer calls
// (finger 0 is also the mouse); keys are never pressed here.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position, deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, Delete = 127,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        class Finger { public int id; public Vector2 pos, last; public bool latched, up; public Touch touch; }

        static readonly List<Finger> fingers = new List<Finger>();
        static Touch[] current = new Touch[0];
        static Vector2 mouse;

        internal static void Down(int id, Vector2 p)
        {
            fingers.RemoveAll(f => f.id == id && f.latched);
            fingers.Add(new Finger { id = id, pos = p, last = p });
            if (id == 0) mouse = p;
        }
        internal static void Move(int id, Vector2 p)
        {
            foreach (var f in fingers) if (f.id == id && !f.up) f.pos = p;
            if (id == 0) mouse = p;
        }
        internal static void Up(int id) { foreach (var f in fingers) if (f.id == id) f.up = true; }
        internal static void Reset() { fingers.Clear(); current = new Touch[0]; mouse = Vector2.zero; }

        // Called at the start of each frame: gives each finger its phase for this frame.
        internal static void Latch()
        {
            fingers.RemoveAll(f => f.latched && f.touch.phase == TouchPhase.Ended);
            var list = new List<Touch>();
            foreach (var f in fingers.GroupBy(f => f.id).Select(g => g.First()).ToList())
            {
                TouchPhase phase;
                if (!f.latched) { f.latched = true; phase = TouchPhase.Began; f.last = f.pos; }
                else phase = f.up ? TouchPhase.Ended : f.pos != f.last ? TouchPhase.Moved : TouchPhase.Stationary;
                // tapCount is always 1 here, whereas Unity counts quick successive taps.
                f.touch = new Touch { fingerId = f.id, position = f.pos, deltaPosition = f.pos - f.last, deltaTime = Time.deltaTime, tapCount = 1, phase = phase };
                f.last = f.pos;
                list.Add(f.touch);
            }
            current = list.ToArray();
        }

        internal static TouchPhase? MousePhase => current.Where(t => t.fingerId == 0).Select(t => (TouchPhase?)t.phase).FirstOrDefault();

        public static Touch[] touches => (Touch[])current.Clone();
        public static int touchCount => current.Length;
        public static Touch GetTouch(int index) => current[index];
        public static bool touchSupported => true;
        public static bool multiTouchEnabled = true;

        public static Vector3 mousePosition => mouse;
        public static Vector2 mouseScrollDelta => Vector2.zero;
        public static bool GetMouseButton(int button) => button == 0 && MousePhase is TouchPhase p && p != TouchPhase.Ended;
        public static bool GetMouseButtonDown(int button) => button == 0 && MousePhase == TouchPhase.Began;
        public static bool GetMouseButtonUp(int button) => button == 0 && MousePhase == TouchPhase.Ended;

        public static bool GetKey(KeyCode key) => false;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetKeyUp(KeyCode key) => false;

        // "Mouse X"/"Mouse Y" follow finger 0 at Unity's default mouse sensitivity of 0.1 per pixel.
        public static float GetAxis(string axisName)
        {
            var t = current.FirstOrDefault(x => x.fingerId == 0);
            return axisName == "Mouse X" ? t.deltaPosition.x * 0.1f : axisName == "Mouse Y" ? t.deltaPosition.y * 0.1f : 0f;
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advances only when the host steps a frame, whereas Unity's realtimeSinceStartup follows
        /// wall-clock time, also between frames.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        /// <summary>
        /// Unity's fixedDeltaTime is its own setting, 0.02 by default, not the frame's delta.
        /// </summary>
        public static float fixedDeltaTime => deltaTime;
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt; unscaledTime += dt;
            // No cap here, whereas Unity limits deltaTime to Time.maximumDeltaTime, a third of a
            // second by default.
            deltaTime = dt * timeScale; time += deltaTime;
            frameCount++;
        }
        internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; frameCount = 0; timeScale = 1f; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable fields with fixed values, whereas Unity's Screen.width, height and dpi are
        /// read-only and report the actual display.
        /// </summary>
        public static int width = 1080, height = 1920;
        public static float dpi = 160;
        public static int sleepTimeout = -2;
    }
}
