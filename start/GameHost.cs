/*
 * Stands in for the player loop. Boot sets paths and the server URL, then loads the first scene.
 * Frame advances the engine by the fixed Step, paced to wall-clock time only when RealTime is on.
 * Each input command looks up an active object through the depth-first Live walk, acts on it, and
 * runs frames so scripts react. Show prints that same walk, numbering repeated names as NAME#k,
 * which Named accepts back. Reset clears the engine and the static fields of the game and DOTween
 * assemblies, so Boot can start over in the same process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// What Unity's player does around the scripts: boots the first scene, steps frames, and turns
/// commands into clicks, typing and pointer input. Tests call it directly; Program wraps it.
/// </summary>
public static class GameHost
{
    /// <summary>
    /// A 30-frame-per-second step, so Run(1) runs 30 frames.
    /// </summary>
    public const float Step = 1f / 30;
    /// <summary>Sleep each frame to real time (the interactive loop); tests leave it off.</summary>
    public static bool RealTime;
    /// <summary>
    /// The wall-clock time the next paced frame is due. It is static, so pacing carries across
    /// calls.
    /// </summary>
    static DateTime next = DateTime.UtcNow;

    public static void Boot(string dataPath, string serverUrl)
    {
        // The data folder is created and made absolute, and the server URL set, before the scene
        // loads. BuildFirst reads Scenes.ServerUrl while building.
        Directory.CreateDirectory(dataPath);
        Application.persistentDataPath = Path.GetFullPath(dataPath);
        Host.ResourcesPath = Path.Combine(Scenes.AssetsDir, "Resources");
        // TrimEnd removes every trailing slash, so a URL ending in "//" is stored without them.
        NetworkSetting.mServerUrl = serverUrl.TrimEnd('/');
        Scenes.ServerUrl = NetworkSetting.mServerUrl;
        Scenes.Register();
        SceneManager.LoadScene(Scenes.First);
    }

    public static void Frame()
    {
        if (RealTime)
        {
            var now = DateTime.UtcNow;
            // For example, if a frame was due at t and the loop reaches it at t+50 ms, next
            // becomes the current time and the following frame is due 33 ms later.
            if (next > now) Thread.Sleep(next - now); else next = now;  // behind: no catching up
            next = next.AddSeconds(Step);
        }
        Host.Frame(Step);
    }

    public static void Run(float seconds)
    {
        // Rounds to whole frames with a minimum of one. Run(0) still steps once. Run(0.05) is 1.5
        // steps, which Math.Round takes to the even 2. Run(0.1) runs 3.
        for (int i = 0, n = Math.Max(1, (int)Math.Round(seconds / Step)); i < n; i++) Frame();
    }

    /// <summary>Active GameObjects, depth first, as `show` lists them.</summary>
    static IEnumerable<GameObject> Live()
    {
        // Roots are reversed before pushing, and children are pushed last to first, so objects pop
        // in scene order. An inactive object is never pushed, so its whole subtree is skipped.
        var stack = new Stack<Transform>(Host.Roots.Where(g => g != null && g.activeSelf).Select(g => g.transform).Reverse());
        while (stack.Count > 0)
        {
            var t = stack.Pop();
            yield return t.gameObject;
            for (int i = t.childCount - 1; i >= 0; i--)
                if (t.GetChild(i).gameObject.activeSelf) stack.Push(t.GetChild(i));
        }
    }

    /// <summary>NAME, or NAME#k for the k-th active object of that name (from 1), as `show` prints.</summary>
    static GameObject Named(string name, Func<GameObject, bool> kind, string what)
    {
        int k = 1, h = name.LastIndexOf('#');
        // "OK#2" gives name "OK" and k=2. A '#' at position 0 or a non-number suffix leaves the
        // name whole. TryParse sets k to 0 on failure, hence the reset to 1.
        if (h > 0 && int.TryParse(name.Substring(h + 1), out k)) name = name.Substring(0, h); else k = 1;
        // Only objects of the wanted kind are counted toward k. Skip with a negative count skips
        // nothing, so "#0" finds the first one.
        var found = Live().Where(g => g.name == name && kind(g)).Skip(k - 1).FirstOrDefault();
        if (found == null) throw new ArgumentException("no active " + what + " named " + name);
        return found;
    }

    public static void Click(string name)
    {
        var g = Named(name, o => o.GetComponent<Toggle>() != null || o.GetComponent<Button>() != null, "button or toggle");
        var toggle = g.GetComponent<Toggle>();
        // A toggle wins over a button on the same object. Flipping isOn fires its onValueChanged
        // listeners, just as the click listeners fire for a button.
        if (toggle != null) toggle.isOn = !toggle.isOn;
        else g.GetComponent<Button>().onClick.Invoke();
        Frame();
    }

    /// <summary>Fills an input field, or sets a slider to the number typed.</summary>
    public static void Type(string name, string text)
    {
        var g = Named(name, o => o.GetComponent<InputField>() != null || o.GetComponent<Slider>() != null, "input field or slider");
        if (g.GetComponent<InputField>() != null) g.GetComponent<InputField>().text = text;
        else g.GetComponent<Slider>().value = float.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
        Frame();
    }

    public static void Tap(float x, float y)
    {
        Host.PointerDown(0, new Vector2(x, y));
        // The press is held for two frames before release, and two more frames run after the
        // release.
        Frame(); Frame();
        Host.PointerUp(0);
        Frame(); Frame();
    }

    public static void Drag(float x1, float y1, float x2, float y2)
    {
        const int steps = 10;
        Host.PointerDown(0, new Vector2(x1, y1));
        Frame();
        for (int i = 1; i <= steps; i++)
        {
            // Linear steps that end exactly on the target. For example, a drag from (0,0) to
            // (100,50) moves 10,5 per frame over 10 frames.
            Host.PointerMove(0, new Vector2(x1 + (x2 - x1) * i / steps, y1 + (y2 - y1) * i / steps));
            Frame();
        }
        Host.PointerUp(0);
        Frame();
    }

    public static void Pinch(float x, float y, float from, float to)
    {
        const int steps = 10;
        Host.PointerDown(0, new Vector2(x - from / 2, y));
        Host.PointerDown(1, new Vector2(x + from / 2, y));
        Frame();
        for (int i = 1; i <= steps; i++)
        {
            // d is half the current finger distance. For a pinch from 100 to 200, the fingers
            // start at x±50, reach x±75 at step 5 and end at x±100.
            float d = (from + (to - from) * i / steps) / 2;
            Host.PointerMove(0, new Vector2(x - d, y));
            Host.PointerMove(1, new Vector2(x + d, y));
            Frame();
        }
        Host.PointerUp(1);
        Host.PointerUp(0);
        Frame();
    }

    public static string Scene => Scenes.Current;

    /// <summary>The screen as text: scene, then every active text, button, toggle, slider and input
    /// field (and in play the cubes and the dealt colour) by GameObject name, numbered #k where a
    /// name repeats.</summary>
    public static string Show()
    {
        var sb = new StringBuilder("scene " + Scene + "\n");
        var seen = new Dictionary<string, int>();
        Camera cam = Camera.main;
        foreach (var g in Live())
        {
            string line = null, tag = null;
            var input = g.GetComponent<InputField>();
            var text = g.GetComponent<Text>();
            if (input != null) line = "input  {0} \"" + input.text + "\"";
            else if (g.GetComponent<Toggle>() != null) line = "toggle {0} " + (g.GetComponent<Toggle>().isOn ? "on" : "off");
            else if (g.GetComponent<Button>() != null) line = "button {0}";
            else if (g.GetComponent<Slider>() != null) line = "slider {0} " + g.GetComponent<Slider>().value.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture);
            else if (text != null && !IsInputChild(g)) line = "text   {0} " + Flat(text.text);
            var lo = g.GetComponent<LevelObj>();
            // A level button shows its stars and score when open and "locked" otherwise; a stage
            // shows only open or locked.
            if (lo != null && lo.level != null) tag = " level " + lo.level.ID + (lo.level.Open == 1 ? " open stars " + lo.level.Stars + " score " + lo.level.Sorce : " locked");
            var so = g.GetComponent<StageObj>();
            if (so != null && so.stage != null) tag = " stage " + so.stage.ID + (so.stage.Open == 1 ? " open" : " locked");
            var cube = g.GetComponent<CubeObj>();
            // A cube's line replaces any line already chosen for the object. It needs a main
            // camera and the "cube" tag.
            if (cube != null && g.tag == "cube" && cam != null && cube.cube != null)
                line = "cube   {0} " + Scenes.ColourName(cube.cube.PoolIndex, cube.cube.PrefabIndex) + " cell " + Cell(cube) + " at " + Screen(cam, g);
            if (line == null && tag == null) continue;
            // The second object with the same name prints as NAME#2, the same form Named takes.
            int n = seen.TryGetValue(g.name, out n) ? n + 1 : 1;
            seen[g.name] = n;
            string name = n > 1 ? g.name + "#" + n : g.name;
            // An object with only a level or stage tag prints as "item".
            sb.Append(string.Format(line ?? "item   {0}", name)).Append(tag).Append('\n');
        }
        if (Scenes.Dealt() is string dealt) sb.Append("dealt  " + dealt + "\n");
        return sb.ToString();
    }

    /// <summary>
    /// Texts inside an input field, both placeholder and typed text, are skipped because the input
    /// line already shows the field's text.
    /// </summary>
    static bool IsInputChild(GameObject g) => g.transform.parent != null && g.transform.parent.GetComponent<InputField>() != null;
    static string Flat(string s) => (s ?? "").Replace("\n", " / ");
    /// <summary>
    /// Each axis is offset by 10. For example, cell (10,11,9) prints as "0,1,-1".
    /// </summary>
    static string Cell(CubeObj c) => (int)c.cube.CubePosition.x - 10 + "," + ((int)c.cube.CubePosition.y - 10) + "," + ((int)c.cube.CubePosition.z - 10);

    static string Screen(Camera cam, GameObject g)
    {
        Vector3 p = cam.WorldToScreenPoint(g.transform.position);
        RaycastHit hit;
        // The ray is cast from the camera through the cube's screen point on all layers, ignoring
        // triggers. The cube is marked hidden when the first hit is another collider or nothing.
        bool seen = Physics.Raycast(cam.ScreenPointToRay(p), out hit, float.MaxValue, -1, QueryTriggerInteraction.Ignore) && hit.collider.gameObject == g;
        return Math.Round(p.x) + " " + Math.Round(p.y) + (seen ? "" : " (hidden)");
    }

    /// <summary>A fresh app start for the next Boot in this process: the engine's state, then the
    /// game's and plug-ins' statics: every static field to its default, then every static
    /// constructor run again (called through a small dynamic method, since reflection runs a
    /// type initializer only once).</summary>
    public static void Reset()
    {
        Host.Reset();
        // Open generic types are left out, because their static fields cannot be read or set.
        var types = new[] { typeof(PLayerInfo).Assembly, typeof(DG.Tweening.DOTween).Assembly }
            .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters).ToList();
        foreach (var t in types)
            foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        foreach (var t in types.Where(t => t.TypeInitializer != null))
        {
            // The dynamic method is owned by the type's module and skips visibility checks, so its
            // IL can call the private static constructor directly.
            var m = new DynamicMethod("reinit", null, System.Type.EmptyTypes, t.Module, true);
            var il = m.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            m.Invoke(null, null);
        }
    }
}
