// Stand-in for the Unity engine: audio, animation, particles, renderers, materials, GUI, movies and the Android bridge.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public float volume { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Animator : Behaviour
    {
        public float speed { get; set; } = 1f;
        public void SetBool(string name, bool value) { }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public bool Play() => isPlaying = true;
        public bool Play(string animation) => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
    }

    public class Renderer : Component
    {
        Material[] m_materials;
        public bool enabled { get; set; } = true;
        public Material sharedMaterial
        {
            get { m_materials ??= new[] { new Material((Shader)null) }; return m_materials.Length > 0 ? m_materials[0] : null; }
            set => m_materials = new[] { value };
        }
        public Material material { get => sharedMaterial; set => sharedMaterial = value; }
        public Material[] sharedMaterials { get { _ = sharedMaterial; return m_materials; } set => m_materials = value; }
        public Material[] materials { get => sharedMaterials; set => sharedMaterials = value; }
    }
    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class MeshFilter : Component { }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        /// <summary>
        /// Any name gives a shader here, made and cached on first use and never null. Unity returns
        /// null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out Shader s)) shaders[name] = s = new Shader { m_name = name };
            return s;
        }
    }

    public class Material : Object
    {
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; color = source.color; mainTexture = source.mainTexture; mainTextureScale = source.mainTextureScale; m_name = source.m_name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureScale { get; set; } = Vector2.one;
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }
    public class Texture2D : Texture
    {
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class GUIStyleState { public Color textColor { get; set; } = Color.black; }
    public class GUIStyle { public GUIStyleState normal { get; set; } = new GUIStyleState(); }
    public class GUISkin : ScriptableObject { public GUIStyle label { get; set; } = new GUIStyle(); }
    public sealed class GUILayoutOption { }
    public static class GUI
    {
        public static GUISkin skin { get; set; } = new GUISkin();
        public static void Label(Rect position, string text) { }
    }
    public static class GUILayout
    {
        public static void Label(string text, params GUILayoutOption[] options) { }
    }
    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public static class Handheld
    {
        /// <summary>
        /// This only logs the path and returns true. Unity plays the movie.
        /// </summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Player.Log?.Invoke("Movie: " + path);
            return true;
        }
    }

    public class AndroidJavaObject : IDisposable
    {
        internal readonly string m_class;
        public AndroidJavaObject(string className, params object[] args) { m_class = className; }
        public T GetStatic<T>(string fieldName) =>
            typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(fieldName) : default;
        public void Call(string methodName, params object[] args)
        {
            string line = "Device: " + methodName + "(" + string.Join(", ", Array.ConvertAll(args ?? new object[0], a => Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
            Player.Log?.Invoke(line);
            if (methodName == "PayMoney")
                World.AtEndOfFrame(() =>
                {
                    GameObject main = World.roots.Find(g => !g.m_destroyed && g.m_name == "ManagerMain");
                    if (main != null) main.SendMessage("OnPayBack", Player.StorePays ? "0" : "1");
                    else Debug.LogError("UnitySendMessage: GameObject ManagerMain not found");
                });
        }
        public void Dispose() { }
    }
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
