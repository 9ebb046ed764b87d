// Stand-in for Unity's services: SceneManager, Resources/TextAsset, PlayerPrefs (a file),
// Application, SystemInfo, Debug, WWW (real HTTP), Ping, audio that records what it plays,
// Android bridges that refuse, inspector attributes, and plain art/rendering objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine.SceneManagement
{
    public struct Scene { public string name; }

    public static class SceneManager
    {
        internal static string active = "";
        public static void LoadScene(string sceneName) => World.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = active };
    }
}

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset(string text) { data = Encoding.UTF8.GetBytes(text); }
        public TextAsset(byte[] bytes) { data = bytes; }
        public string text => Encoding.UTF8.GetString(data);
        public byte[] bytes => data;
    }

    public class Sprite : Object { }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }
    public class RenderTexture : Texture { public int depth; public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; } }
    /// <summary>
    /// Any name gives a new Shader here, whereas Unity's Shader.Find returns null for a shader it
    /// cannot find.
    /// </summary>
    public class Shader : Object { public static Shader Find(string name) => new Shader { name = name }; }
    public class Material : Object
    {
        public Shader shader;
        public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public Material(Shader shader) { this.shader = shader; }
        public void SetColor(string name, Color value) => colors[name] = value;
    }
    public class Renderer : Behaviour { public Material material; }
    public class MeshRenderer : Renderer { }

    public static class Resources
    {
        // Text is read from a file under Host.ResourcesPath named like the path with any extension;
        // any other asset (art) is a blank placeholder named after the path.
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        /// <summary>
        /// Where Unity returns null for a missing asset, this stub does so only for a TextAsset
        /// request.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (systemTypeInstance == typeof(TextAsset) || systemTypeInstance == typeof(Object))
            {
                var full = Path.Combine(Host.ResourcesPath, path);
                var dir = Path.GetDirectoryName(full);
                var file = File.Exists(full) ? full : !Directory.Exists(dir) ? null : Directory.GetFiles(dir)
                    .Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".meta")).OrderBy(f => f).FirstOrDefault();
                if (file != null) return new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
                if (systemTypeInstance == typeof(TextAsset)) return null;
                systemTypeInstance = typeof(Sprite);
            }
            var o = (Object)Activator.CreateInstance(systemTypeInstance, true);
            o.name = path;
            return o;
        }
        public static void UnloadUnusedAssets() { }
    }

    // Each value is kept with its kind ("i:", "f:" or "s:"), so a key read as another kind gives the default.
    public static class PlayerPrefs
    {
        internal static Dictionary<string, string> cache;
        static string file;
        static readonly System.Globalization.CultureInfo inv = System.Globalization.CultureInfo.InvariantCulture;

        static Dictionary<string, string> Prefs
        {
            get
            {
                var f = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (cache == null || f != file)
                {
                    file = f;
                    cache = File.Exists(f) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(f)) : new Dictionary<string, string>();
                }
                return cache;
            }
        }
        /// <summary>
        /// Every change is written to the file at once, whereas Unity keeps changes in memory and
        /// writes them on Save or when the application quits.
        /// </summary>
        static void Set(string key, string value) { Prefs[key] = value; Save(); }
        static string Get(string key, string kind) => Prefs.TryGetValue(key, out var v) && v.StartsWith(kind) ? v.Substring(2) : null;

        public static void SetInt(string key, int value) => Set(key, "i:" + value.ToString(inv));
        public static void SetFloat(string key, float value) => Set(key, "f:" + value.ToString("R", inv));
        public static void SetString(string key, string value) => Set(key, "s:" + value);
        public static int GetInt(string key, int defaultValue = 0) => Get(key, "i:") is string v ? int.Parse(v, inv) : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Get(key, "f:") is string v ? float.Parse(v, inv) : defaultValue;
        public static string GetString(string key, string defaultValue = "") => Get(key, "s:") ?? defaultValue;
        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static void DeleteKey(string key) { Prefs.Remove(key); Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void Save()
        {
            var prefs = Prefs;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(prefs));
        }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
        public static string streamingAssetsPath { get; set; } = Path.Combine(Directory.GetCurrentDirectory(), "Assets", "StreamingAssets");
        public static string version { get; set; } = "1.0";
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// A local network is always reported here, whatever the real connection; Unity reports the
        /// device's actual state.
        /// </summary>
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static bool isPlaying => true;

        // Quitting sends OnApplicationQuit to the live scripts; the host stops its loop on QuitRequested.
        public static void Quit()
        {
            foreach (var mb in World.behaviours.ToArray()) if (mb.isActiveAndEnabled) World.Call(mb, "OnApplicationQuit");
            Host.QuitRequested = true;
        }
    }

    public static class SystemInfo
    {
        static string id;
        public static string deviceUniqueIdentifier => id ??= Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(
            File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName))).ToLowerInvariant();
    }

    public static class Debug
    {
        public static void Log(object message) { if (Host.LogToConsole) Console.WriteLine(message); }
        public static void LogWarning(object message) { if (Host.LogToConsole) Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { if (Host.LogToConsole) Console.Error.WriteLine("Error: " + message); }
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
    }

    // WWW: a GET, or a POST of raw bytes, over HttpClient; file:// and plain paths are read from disk.
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = false });
        readonly string address;
        byte[] data = new byte[0];
        volatile bool done;
        string err;
        float prog;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData)
        {
            address = url;
            if (url.Contains("://") && !url.StartsWith("file://"))
            {
                var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null) req.Content = new ByteArrayContent(postData);
                System.Threading.Interlocked.Increment(ref Host.pending);
                Task.Run(() => Fetch(req));
                return;
            }
            try { data = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring(7) : url); }
            catch (Exception e) { err = e.Message; }
            prog = 1; done = true;
        }

        async Task Fetch(HttpRequestMessage req)
        {
            try
            {
                using var resp = await client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead);
                long? length = resp.Content.Headers.ContentLength;
                using var stream = await resp.Content.ReadAsStreamAsync();
                var ms = new MemoryStream();
                var buf = new byte[65536];
                for (int n; (n = await stream.ReadAsync(buf, 0, buf.Length)) > 0;)
                {
                    ms.Write(buf, 0, n);
                    if (length > 0) prog = (float)ms.Length / length.Value;
                }
                data = ms.ToArray();
                if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e) { err = e.Message; }
            prog = 1; done = true;
            System.Threading.Interlocked.Decrement(ref Host.pending);
        }

        public string url => address;
        public bool isDone => done;
        public float progress => prog;
        public string error => done ? err : null;
        public byte[] bytes => done ? data : new byte[0];
        public string text => Encoding.UTF8.GetString(bytes);
        public override bool keepWaiting => !done;
        public void Dispose() { }
    }

    public sealed class Ping
    {
        volatile bool done;
        public readonly string ip;
        public int time { get; private set; } = -1;
        public Ping(string address)
        {
            ip = address;
            Task.Run(async () =>
            {
                try
                {
                    var reply = await new System.Net.NetworkInformation.Ping().SendPingAsync(address, 2000);
                    if (reply.Status == System.Net.NetworkInformation.IPStatus.Success) time = (int)reply.RoundtripTime;
                }
                catch (Exception) { }
                done = true;
            });
        }
        public bool isDone => done;
        public void DestroyPing() { }
    }

    public class AudioClip : Object { public float length; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool mute, loop, playOnAwake = true;
        public bool isPlaying { get; private set; }
        // What was played, in order (clips given to Play and PlayOneShot).
        public readonly List<AudioClip> played = new List<AudioClip>();
        /// <summary>
        /// isPlaying stays true until Stop or Pause, however long the clip is; in Unity it turns
        /// false once a non-looping clip has finished.
        /// </summary>
        public void Play() { isPlaying = true; played.Add(clip); }
        public void Stop() => isPlaying = false;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add(clip);
    }

    // No Android here: as on any other platform, the Java bridge refuses.
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) => throw new PlatformNotSupportedException("AndroidJavaObject: no Android runtime");
        public T Call<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public void Call(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public T CallStatic<T>(string methodName, params object[] args) => throw new PlatformNotSupportedException();
        public T GetStatic<T>(string fieldName) => throw new PlatformNotSupportedException();
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public sealed class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute { public Type m_Type0; public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; } }
}
