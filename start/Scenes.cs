using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The scenes as Unity's scene files held them: one builder per scene, registered with the engine.
/// Each builder makes its roots inactive, adds the game's components, fills their fields and
/// points the buttons at their handlers, then activates the roots in the order their Awakes need.
/// Prefabs are active objects under an inactive holder, so that only their copies wake; their
/// buttons take method groups, whose target Instantiate points at the copy.
/// </summary>
static partial class Scenes
{
    public const string First = "Start";
    public static string Current, ServerUrl;
    static Transform prefabs;

    public static void Register()
    {
        Scene(First, BuildFirst);
        Scene("HomeScene", BuildHome);
        Scene("MapScene", BuildMap);
        Scene("Daily", BuildDaily);
        Scene(ButtonActionController.PlayScene, BuildPlay);
    }

    static void Scene(string name, Action build) => Host.RegisterScene(name, () =>
    {
        Current = name;
        prefabs = Go("Prefabs", null, false).transform;
        build();
    });

    /// <summary>The repository's Assets folder, found upwards from here or from the program.</summary>
    public static string AssetsDir
    {
        get
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    if (File.Exists(Path.Combine(d.FullName, "Assets", "GameData.sql"))) return Path.Combine(d.FullName, "Assets");
            throw new DirectoryNotFoundException("Assets/GameData.sql not found above " + Directory.GetCurrentDirectory());
        }
    }

    static byte[] database;
    /// <summary>The bundled database: Assets/GameData.sql run by SQLite into a file, as bytes.</summary>
    static TextAsset DatabaseFile()
    {
        if (database == null)
        {
            string file = Path.GetTempFileName();
            using (var db = new SQLite.SQLiteConnection(file))
                if (SQLitePCL.raw.sqlite3_exec(db.Handle, File.ReadAllText(Path.Combine(AssetsDir, "GameData.sql"))) != 0)
                    throw new InvalidDataException("GameData.sql: " + SQLitePCL.raw.sqlite3_errmsg(db.Handle).utf8_to_string());
            database = File.ReadAllBytes(file);
            File.Delete(file);
        }
        return new TextAsset(database);
    }

    // ---- building blocks -------------------------------------------------------------------

    static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var g = new GameObject(name);
        if (parent != null) g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    /// <summary>A UI element: a GameObject with a RectTransform.</summary>
    static GameObject Ui(string name, Transform parent, bool active = true)
    {
        var g = new GameObject(name, typeof(RectTransform));
        if (parent != null) g.transform.SetParent(parent, false);
        if (!active) g.SetActive(false);
        return g;
    }

    static GameObject Prefab(string name) => Ui(name, prefabs);

    static T Add<T>(GameObject g) where T : Component => g.AddComponent<T>();
    static T Add<T>(Transform parent, string name, bool active = true) where T : Component => Ui(name, parent, active).AddComponent<T>();

    static Text Txt(Transform parent, string name, string text = "", bool active = true)
    {
        var t = Add<Text>(parent, name, active);
        t.text = text;
        return t;
    }

    static Image Img(Transform parent, string name, bool active = true) => Add<Image>(parent, name, active);

    static Button Btn(Transform parent, string name, UnityAction click, bool active = true)
    {
        var b = Add<Button>(parent, name, active);
        if (click != null) b.onClick.AddListener(click);
        return b;
    }

    static Toggle Tgl(Transform parent, string name, UnityAction<bool> changed = null)
    {
        var t = Add<Toggle>(parent, name);
        if (changed != null) t.onValueChanged.AddListener(changed);
        return t;
    }

    static Slider Sld(Transform parent, string name, UnityAction<float> changed)
    {
        var s = Add<Slider>(parent, name);
        s.onValueChanged.AddListener(changed);
        return s;
    }

    static InputField Inp(Transform parent, string name) => Add<InputField>(parent, name);

    static AudioClip[] Clips(string prefix, int n)
    {
        var a = new AudioClip[n];
        for (int i = 0; i < n; i++) a[i] = new AudioClip { name = prefix + i };
        return a;
    }

    /// <summary>Sets a [SerializeField] private field, as the scene file does.</summary>
    static void Set(object o, string field, object value) =>
        o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(o, value);

    static T Get<T>(object o, string field) =>
        (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(o);
}
