// Stand-in for the Unity engine: Time, Input, Screen, Application, Debug, LayerMask, PlayerPrefs and yield instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime => World.deltaTime;
        public static float time => (float)World.time;
        public static float realtimeSinceStartup => (float)World.realtime;
        public static int frameCount => World.frameCount;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float timeScale
        {
            get => World.timeScale;
            set { if (value < 0) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100."); else World.timeScale = value; }
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Screen size stays fixed at 1280 by 720 unless the host sets these fields, whereas Unity
        /// reports the real window or display size.
        /// </summary>
        internal static int m_width = 1280, m_height = 720;
        public static int width => m_width;
        public static int height => m_height;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }
    }

    /// <summary>
    /// Only eleven key codes are defined, a small part of Unity's enum, though the listed ones keep
    /// Unity's numeric values.
    /// </summary>
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319
    }

    public static class Input
    {
        static Touch? m_touch;
        static Vector3 m_mouse;
        internal static readonly HashSet<KeyCode> m_pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> m_down = new HashSet<KeyCode>();

        internal static void Reset() { m_touch = null; m_mouse = Vector3.zero; m_pressed.Clear(); m_down.Clear(); }
        internal static void SetTouch(Vector2 pos, TouchPhase phase)
        {
            Vector2 last = m_touch?.position ?? pos;
            m_touch = new Touch { position = pos, phase = phase, deltaPosition = phase == TouchPhase.Began ? Vector2.zero : pos - last };
            m_mouse = pos;
        }
        internal static void ClearTouch() { m_touch = null; }
        internal static void BeginFrame()
        {
            m_down.Clear();
            m_down.UnionWith(m_pressed);
            m_pressed.Clear();
        }
        internal static void EndFrame()
        {
            if (m_touch is Touch t)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) m_touch = null;
                else if (t.phase != TouchPhase.Stationary) m_touch = new Touch { position = t.position, phase = TouchPhase.Stationary };
            }
            m_down.Clear();
        }

        /// <summary>
        /// At most one touch exists at a time, so touchCount is 0 or 1 and only index 0 is valid,
        /// unlike Unity, which tracks several fingers at once.
        /// </summary>
        public static int touchCount => m_touch != null ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (index != 0 || m_touch == null) throw new ArgumentException("Index out of bounds.");
            return m_touch.Value;
        }
        public static Vector3 mousePosition => m_mouse;
        public static bool GetKeyDown(KeyCode key) => m_down.Contains(key);
    }

    public static class Application
    {
        public static string dataPath { get; internal set; } = "";
        public static string persistentDataPath { get; internal set; } = "";
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static int targetFrameRate { get; set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static void LoadLevel(string name) => World.LoadLevel(name, null);
        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            World.LoadLevel(name, op);
            return op;
        }
        /// <summary>
        /// Quit only raises a flag that Player.Run checks and shuts nothing down, unlike a Unity
        /// player build, which exits the application.
        /// </summary>
        public static void Quit() => Player.QuitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Log?.Invoke(Str(message));
        /// <summary>
        /// The context argument is ignored; Unity uses it to highlight that object in the editor
        /// when the message is selected.
        /// </summary>
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Player.Log?.Invoke("Warning: " + Str(message));
        public static void LogError(object message) => Player.Log?.Invoke("Error: " + Str(message));
        public static void LogException(Exception exception) => World.LogException(exception);
        /// <summary>
        /// Both DrawLine overloads do nothing here, while Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }
        static string Str(object o) => o == null ? "Null" : Convert.ToString(o, CultureInfo.InvariantCulture);
    }

    public struct LayerMask
    {
        internal static readonly string[] names = new string[32];
        internal static void ResetNames()
        {
            Array.Clear(names, 0, 32);
            names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
        }
        static LayerMask() { ResetNames(); }
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        static readonly List<string> order = new List<string>();
        static string FilePath => string.IsNullOrEmpty(Application.persistentDataPath) ? null : Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static IEnumerable<KeyValuePair<string, string>> Entries()
        {
            foreach (string k in order.ToArray()) yield return new KeyValuePair<string, string>(k, Text(prefs[k]));
        }
        static string Text(object v) => v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
        internal static void Load()
        {
            prefs.Clear(); order.Clear();
            string f = FilePath;
            if (f == null || !File.Exists(f)) return;
            foreach (string line in File.ReadAllLines(f, Encoding.UTF8))
            {
                string[] p = line.Split('\t');
                if (p.Length != 3) continue;
                string key = Unescape(p[0]), v = Unescape(p[2]);
                object val = p[1] == "int" ? int.Parse(v, CultureInfo.InvariantCulture) : p[1] == "float" ? float.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                Put(key, val, false);
            }
        }
        /// <summary>
        /// Every SetInt and SetString rewrites the whole file through Save, unlike Unity, which
        /// keeps changes in memory until Save is called or the application quits.
        /// </summary>
        static void Put(string key, object value, bool save)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (!prefs.ContainsKey(key)) order.Add(key);
            prefs[key] = value;
            if (save) Save();
        }
        public static void Save()
        {
            string f = FilePath;
            if (f == null) return;
            var sb = new StringBuilder();
            foreach (string k in order)
            {
                object v = prefs[k];
                string type = v is int ? "int" : v is float ? "float" : "string";
                sb.Append(Escape(k)).Append('\t').Append(type).Append('\t').Append(Escape(Text(v))).Append('\n');
            }
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            File.WriteAllText(f, sb.ToString(), new UTF8Encoding(false));
        }
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length) { char c = s[++i]; sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        public static int GetInt(string key) => GetInt(key, 0);
        public static int GetInt(string key, int defaultValue) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue) => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => Put(key, value, true);
        public static void SetString(string key, string value) => Put(key, value ?? "", true);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal System.Collections.IEnumerator routine;
        internal bool done;
        internal int frame;
        internal double until;
        internal object wait;
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal Coroutine() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_done;
        public bool isDone => m_done;
        /// <summary>
        /// Progress jumps straight from 0 to 1 when the load finishes, while Unity reports values
        /// in between.
        /// </summary>
        public float progress => m_done ? 1f : 0f;
    }
}
