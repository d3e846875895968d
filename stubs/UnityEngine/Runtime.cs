// Stand-in for the Unity engine (UnityEngine): time, the application (a desktop platform unless the
// player plays as Android), logging, PlayerPrefs kept in a file, Resources (blank placeholder
// prefabs), TextAsset, WWW over file: and http:, input (keys the player presses), screen and device
// settings. Written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;

namespace UnityEngine
{
    public static class Time
    {
        static readonly Stopwatch s_Clock = Stopwatch.StartNew();
        static float s_LastFrameStart;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1;
        public static int frameCount { get; private set; }
        public static float realtimeSinceStartup { get { return (float)s_Clock.Elapsed.TotalSeconds; } }

        // The engine's start: its clock from naught.
        internal static void Restart()
        {
            s_Clock.Restart();
            s_LastFrameStart = time = deltaTime = 0;
            frameCount = 0;
        }

        internal static void BeginFrame()
        {
            float now = realtimeSinceStartup;
            deltaTime = (frameCount == 0 ? 0 : now - s_LastFrameStart) * timeScale;
            s_LastFrameStart = now;
            time += deltaTime;
            frameCount++;
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer = 2, IPhonePlayer = 8, Android = 11
    }

    public enum NetworkReachability { NotReachable = 0, ReachableViaLocalAreaNetwork = 2 }

    public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        static string s_PersistentDataPath;
        internal static LogCallback s_LogCallback;

        /// <summary>A desktop platform; settable by the player, which can play as Android.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
        public static bool runInBackground { get; set; }
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always reports a local-network connection, unlike Unity, which reports the device's
        /// actual reachability.
        /// </summary>
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

        /// <summary>The folder for the game's files; settable by the player, by default under the user's home.</summary>
        public static string persistentDataPath
        {
            get
            {
                if (s_PersistentDataPath == null)
                {
                    string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                    s_PersistentDataPath = Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, ".gameclient");
                }
                Directory.CreateDirectory(s_PersistentDataPath);
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }
        public static string streamingAssetsPath { get { return Path.Combine(persistentDataPath, "StreamingAssets"); } }

        public static void LoadLevel(int index) { Engine.RequestLevel(index); }

        public static void Quit() { Engine.QuitRequested = true; }
        /// <summary>
        /// Only logs the address, unlike Unity, which opens it in the system's browser or handler.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
        public static void RegisterLogCallback(LogCallback handler) { s_LogCallback = handler; }
    }

    public static class Debug
    {
        static void Write(LogType type, object message, string stackTrace)
        {
            string text = message == null ? "Null" : message.ToString();
            // Writes to standard error, where Unity writes to its console and player log.
            Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text + (type == LogType.Exception ? "\n" + stackTrace : ""));
            Application.LogCallback callback = Application.s_LogCallback;
            if (callback != null) callback(text, stackTrace ?? "", type);
        }

        public static void Log(object message) { Write(LogType.Log, message, null); }
        public static void LogWarning(object message) { Write(LogType.Warning, message, null); }
        public static void LogError(object message) { Write(LogType.Error, message, null); }
        public static void LogException(Exception exception) { Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace); }
    }

    // Kept as key=value lines in prefs.txt under Application.persistentDataPath; written on each change.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> s_Values;
        static string s_File;

        static Dictionary<string, string> Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "prefs.txt");
                if (s_Values != null && file == s_File) return s_Values;
                s_File = file;
                s_Values = new Dictionary<string, string>();
                if (File.Exists(file))
                    foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
                    {
                        int eq = line.IndexOf('=');
                        if (eq > 0) s_Values[Unescape(line.Substring(0, eq))] = Unescape(line.Substring(eq + 1));
                    }
                return s_Values;
            }
        }

        static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }
        static string Unescape(string s)
        {
            StringBuilder b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c);
            }
            return b.ToString();
        }

        static void Set(string key, string value) { Values[key] = value; Save(); }

        public static void SetString(string key, string value) { Set(key, value ?? ""); }
        public static void SetInt(string key, int value) { Set(key, value.ToString()); }
        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { string v; return Values.TryGetValue(key, out v) ? v : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void Save()
        {
            if (s_Values == null) return;
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in s_Values) lines.Add(Escape(kv.Key) + "=" + Escape(kv.Value));
            File.WriteAllLines(s_File, lines.ToArray(), new UTF8Encoding(false));
        }
    }

    // No art ships: any path gives a blank placeholder prefab named after its last part, in no
    // scene. Objects copied from it grow the children and components that are looked up on them.
    // With no type given, a path the code casts to an asset type (a texture) gives a blank one.
    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>
        /// Unity returns null for a path with no asset; this stub never does.
        /// </summary>
        public static Object Load(string path) { return Load(path, CodeScan.LoadedAs(path) ?? typeof(GameObject)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            string key = systemTypeInstance.FullName + ":" + path;
            Object found;
            if (s_Loaded.TryGetValue(key, out found) && found) return found;
            string name = path.Substring(path.LastIndexOf('/') + 1);
            if (systemTypeInstance == typeof(GameObject) || systemTypeInstance == typeof(Object) || typeof(Component).IsAssignableFrom(systemTypeInstance))
            {
                GameObject prefab = new GameObject(name);
                prefab.m_Prefab = true;
                prefab.m_Placeholder = true;
                prefab.m_Root = true;
                found = prefab;
                if (systemTypeInstance != typeof(GameObject) && systemTypeInstance != typeof(Object)) found = prefab.GetComponent(systemTypeInstance);
            }
            else
            {
                found = (Object)Activator.CreateInstance(systemTypeInstance, true);
                found.name = name;
            }
            s_Loaded[key] = found;
            return found;
        }

        /// <summary>
        /// Unloads nothing and returns a new operation, unlike Unity, which frees assets no longer
        /// referenced.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
    }

    public class AsyncOperation : YieldInstruction { }

    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        public TextAsset(string text) : this(Encoding.UTF8.GetBytes(text ?? "")) { }
        public TextAsset(byte[] bytes) { m_Bytes = bytes ?? new byte[0]; }

        public byte[] bytes { get { return m_Bytes; } }
        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public override string ToString() { return text; }
    }

    // Loads a file: or http: address on a worker thread; a coroutine may yield it until isDone.
    public sealed class WWW
    {
        readonly object m_Lock = new object();
        byte[] m_Bytes;
        string m_Error;
        float m_Progress;
        bool m_Done;

        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            Thread worker = new Thread(() => Load(postData, headers));
            worker.IsBackground = true;
            worker.Start();
        }

        public string url { get; private set; }
        public bool isDone { get { lock (m_Lock) return m_Done; } }
        public float progress { get { lock (m_Lock) return m_Progress; } }
        public string error { get { lock (m_Lock) return m_Error; } }
        public byte[] bytes { get { lock (m_Lock) return m_Bytes ?? new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }

        void Load(byte[] postData, Hashtable headers)
        {
            byte[] result = null;
            string error = null;
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile) result = File.ReadAllBytes(uri.LocalPath);
                else
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
                    if (headers != null)
                        foreach (DictionaryEntry h in headers) request.Headers[h.Key.ToString()] = h.Value.ToString();
                    if (postData != null)
                    {
                        request.Method = "POST";
                        using (Stream s = request.GetRequestStream()) s.Write(postData, 0, postData.Length);
                    }
                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    using (Stream s = response.GetResponseStream())
                    {
                        MemoryStream buffer = new MemoryStream();
                        byte[] chunk = new byte[8192];
                        long length = response.ContentLength;
                        int n;
                        while ((n = s.Read(chunk, 0, chunk.Length)) > 0)
                        {
                            buffer.Write(chunk, 0, n);
                            if (length > 0) lock (m_Lock) m_Progress = Math.Min(0.99f, (float)buffer.Length / length);
                        }
                        result = buffer.ToArray();
                    }
                }
            }
            catch (WebException e)
            {
                HttpWebResponse response = e.Response as HttpWebResponse;
                error = response != null ? (int)response.StatusCode + " " + response.StatusDescription
                    : e.Status == WebExceptionStatus.ConnectFailure ? "couldn't connect to host" : e.Message;
            }
            catch (Exception e) { error = e.Message; }
            lock (m_Lock)
            {
                m_Bytes = result;
                m_Error = error;
                m_Progress = 1;
                m_Done = true;
            }
        }
    }

    public enum KeyCode { Escape = 27 }

    // No devices: no button or axis is ever pressed; a key the player presses is down for the
    // frame that follows, as a press would be.
    public static class Input
    {
        static readonly HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        static int s_PressedFrame = -1;

        /// <summary>Called by the player: the key is down during the next frame.</summary>
        public static void PressKey(KeyCode key)
        {
            if (s_PressedFrame != Time.frameCount + 1) s_Pressed.Clear();
            s_PressedFrame = Time.frameCount + 1;
            s_Pressed.Add(key);
        }

        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static float GetAxis(string axisName) { return 0; }
        public static bool GetKeyDown(KeyCode key) { return Time.frameCount == s_PressedFrame && s_Pressed.Contains(key); }
        public static bool GetMouseButton(int button) { return false; }
        public static bool GetMouseButtonDown(int button) { return false; }
        public static bool GetMouseButtonUp(int button) { return false; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// Settable and fixed at 960 by 640, unlike Unity, where width and height are read-only and
        /// report the actual screen or window size.
        /// </summary>
        public static int width { get; set; } = 960;
        public static int height { get; set; } = 640;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        /// <summary>
        /// A fixed string, unlike Unity, which reports the actual device model.
        /// </summary>
        public static string deviceModel { get { return "PC"; } }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    // Nothing is drawn.
    public static class GUI
    {
        public static void Label(Rect position, string text) { }
    }
}
