// Stand-in for the Unity engine: Resources, placeholder prefabs, prefab files, Instantiate, WWW and AssetBundle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    static class Types
    {
        static Dictionary<string, List<Type>> byName;
        static int asmCount;
        static bool referencedLoaded;

        static Dictionary<string, List<Type>> Map()
        {
            if (!referencedLoaded)
            {
                referencedLoaded = true;
                Assembly entry = Assembly.GetEntryAssembly();
                if (entry != null)
                    foreach (AssemblyName n in entry.GetReferencedAssemblies())
                        try { Assembly.Load(n); } catch (Exception) { }
            }
            Assembly[] asms = AppDomain.CurrentDomain.GetAssemblies();
            if (byName != null && asms.Length == asmCount) return byName;
            asmCount = asms.Length;
            byName = new Dictionary<string, List<Type>>(StringComparer.OrdinalIgnoreCase);
            foreach (Assembly a in asms)
            {
                if (a != typeof(Object).Assembly && Array.TrueForAll(a.GetReferencedAssemblies(), n => n.Name != "UnityEngine")) continue;
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types; }
                foreach (Type t in ts)
                    if (t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters)
                    {
                        if (!byName.TryGetValue(t.Name, out List<Type> l)) byName[t.Name] = l = new List<Type>();
                        l.Add(t);
                    }
            }
            return byName;
        }
        // exact-case match first, then game types before engine types
        internal static Type Component(string name)
        {
            if (!Map().TryGetValue(name, out List<Type> l)) return null;
            Type best = null;
            int bestScore = -1;
            foreach (Type t in l)
            {
                int score = (t.Name == name ? 2 : 0) + (t.Assembly != typeof(Object).Assembly ? 1 : 0);
                if (score > bestScore) { best = t; bestScore = score; }
            }
            return best;
        }
        internal static Type Script(string name)
        {
            Type t = Component(name);
            return t != null && typeof(MonoBehaviour).IsAssignableFrom(t) ? t : null;
        }
    }

    static class Placeholders
    {
        internal static bool suppressFill;

        internal static GameObject NewChild(Transform parent, string name)
        {
            var go = new GameObject(name, false) { m_placeholder = true, m_fillDepth = parent.m_go.m_fillDepth, m_layer = parent.m_go.m_layer };
            go.m_transform.m_parent = parent;
            parent.m_children.Add(go.m_transform);
            if (parent.m_go.m_inScene) World.EnterScene(go);
            return go;
        }

        internal static void Fill(Component c)
        {
            GameObject go = c.m_go;
            if (suppressFill || go.m_fillDepth >= 4 || c is Transform) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                Type ft = f.FieldType;
                if (f.IsInitOnly || f.GetValue(c) != null) continue;
                if (ft.IsArray || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                {
                    f.SetValue(c, ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
                    continue;
                }
                if (!(ft == typeof(GameObject) || GameObject.AutoAddable(ft) || ft == typeof(Transform))) continue;
                Transform child = null;
                foreach (Transform t in go.m_transform.m_children) if (t.m_go.m_name == f.Name) { child = t; break; }
                GameObject cg = child != null ? child.m_go : NewChild(go.m_transform, f.Name);
                if (child == null) cg.m_fillDepth = go.m_fillDepth + 1;
                f.SetValue(c, ft == typeof(GameObject) ? cg : ft == typeof(Transform) ? cg.m_transform : (object)cg.GetComponent(ft));
            }
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Type> extTypes = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase)
        {
            [".wav"] = typeof(AudioClip), [".mp3"] = typeof(AudioClip), [".ogg"] = typeof(AudioClip),
            [".png"] = typeof(Texture2D), [".jpg"] = typeof(Texture2D), [".tga"] = typeof(Texture2D),
            [".txt"] = typeof(TextAsset), [".bytes"] = typeof(TextAsset), [".json"] = typeof(TextAsset), [".csv"] = typeof(TextAsset), [".xml"] = typeof(TextAsset),
        };

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (string.IsNullOrEmpty(path)) return null;
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            if (cache.TryGetValue(key, out Object o) && !Object.Dead(o)) return o;
            string file = FindFile(path, type, out Type fileType);
            string last = path.Substring(path.LastIndexOf('/') + 1);
            if (type == typeof(Object))
            {
                type = fileType ?? typeof(GameObject);
                if (cache.TryGetValue(type.FullName + "|" + path, out o) && !Object.Dead(o)) return cache[key] = o;
            }
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                // When no .prefab file matched, a new placeholder GameObject named after the last
                // path segment stands in, for GameObject loads, component loads and untyped loads
                // with no matching file alike; Unity's Resources.Load returns null when no asset
                // is at the path.
                var go = file != null && file.EndsWith(".prefab") ? PrefabFile.Load(file, last) : new GameObject(last, false) { m_placeholder = true, m_placeholderClass = last };
                o = type == typeof(GameObject) ? go : go.GetComponent(type);
            }
            else if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
            else
            {
                o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
                o.m_name = last;
                if (o is TextAsset ta && file != null) ta.m_bytes = File.ReadAllBytes(file);
            }
            cache[key] = cache[type.FullName + "|" + path] = o;
            return o;
        }
        static string FindFile(string path, Type type, out Type fileType)
        {
            fileType = null;
            string dir = Path.Combine(Application.dataPath, "Resources");
            string[] segs = path.Split('/');
            for (int i = 0; i < segs.Length - 1; i++)
            {
                string next = Path.Combine(dir, segs[i]);
                if (!Directory.Exists(next))
                {
                    if (!Directory.Exists(dir)) return null;
                    next = Array.Find(Directory.GetDirectories(dir), d => string.Equals(Path.GetFileName(d), segs[i], StringComparison.OrdinalIgnoreCase));
                    if (next == null) return null;
                }
                dir = next;
            }
            if (!Directory.Exists(dir)) return null;
            string name = segs[segs.Length - 1];
            string found = null;
            foreach (string f in Directory.GetFiles(dir))
            {
                if (!string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) continue;
                string ext = Path.GetExtension(f);
                bool prefab = ext.Equals(".prefab", StringComparison.OrdinalIgnoreCase);
                extTypes.TryGetValue(ext, out Type t);
                if (prefab) t = typeof(GameObject);
                if (t == null || (type != typeof(Object) && !type.IsAssignableFrom(t) && !(prefab && typeof(Component).IsAssignableFrom(type)))) continue;
                if (found == null || Path.GetFileNameWithoutExtension(f) == name) { found = f; fileType = t; }
            }
            return found;
        }
        /// <summary>
        /// Both do nothing: the asset stays in the cache and the returned operation is already
        /// done, whereas Unity unloads the asset and runs UnloadUnusedAssets asynchronously.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload) { }
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { m_done = true };
    }

    // Besides "<path> active = false": "<path> layer = <layer name>" sets the object's layer, and
    // "<path> placeholder = false" makes it answer like an object code made (no made-up children or
    // components), as a collider or unit the game inspects must.
    static class PrefabFile
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        internal static GameObject Load(string file, string name)
        {
            var root = new GameObject(name, false) { m_placeholder = true, m_placeholderClass = name };
            var assigns = new List<(int line, GameObject go, string lhs, bool add, string rhs)>();
            Placeholders.suppressFill = true;
            try
            {
                string[] lines = File.ReadAllLines(file);
                for (int n = 0; n < lines.Length; n++)
                {
                    string line = lines[n].Trim();
                    if (line.Length == 0 || line[0] == '#') continue;
                    try
                    {
                        string path = Token(ref line);
                        GameObject go = Path(root, path);
                        int eq = IndexOutsideQuotes(line, '=');
                        if (eq < 0)
                        {
                            foreach (string comp in line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                                ComponentOf(go, comp);
                            continue;
                        }
                        bool add = eq > 0 && line[eq - 1] == '+';
                        string lhs = line.Substring(0, add ? eq - 1 : eq).Trim();
                        assigns.Add((n + 1, go, lhs, add, line.Substring(eq + 1).Trim()));
                        if (lhs != "active" && lhs != "layer" && lhs != "placeholder") ComponentOf(go, lhs.Substring(0, lhs.IndexOf('.')));
                    }
                    catch (Exception e) { Debug.LogError(file + ":" + (n + 1) + ": " + e.Message); }
                }
                foreach (var a in assigns)
                {
                    try { Assign(root, a.go, a.lhs, a.add, a.rhs); }
                    catch (Exception e) { Debug.LogError(file + ":" + a.line + ": " + e.Message); }
                }
            }
            finally { Placeholders.suppressFill = false; }
            FillAll(root.m_transform);
            return root;
        }
        static void FillAll(Transform t)
        {
            foreach (Component c in t.m_go.m_components.ToArray()) Placeholders.Fill(c);
            foreach (Transform ch in t.m_children.ToArray()) FillAll(ch);
        }
        static string Token(ref string s)
        {
            string tok;
            if (s.StartsWith("\"")) { int e = s.IndexOf('"', 1); tok = s.Substring(1, e - 1); s = s.Substring(e + 1).Trim(); }
            else { int e = s.IndexOfAny(new[] { ' ', '\t' }); tok = e < 0 ? s : s.Substring(0, e); s = e < 0 ? "" : s.Substring(e + 1).Trim(); }
            return tok;
        }
        static int IndexOutsideQuotes(string s, char c)
        {
            bool q = false;
            for (int i = 0; i < s.Length; i++) { if (s[i] == '"') q = !q; else if (s[i] == c && !q) return i; }
            return -1;
        }
        static GameObject Path(GameObject root, string path) => path == "." || path == "" ? root : root.m_transform.Find(path).m_go;
        static Component ComponentOf(GameObject go, string name)
        {
            Type t = Types.Component(name) ?? throw new FormatException("unknown component " + name);
            return go.GetComponent(t);
        }

        static void Assign(GameObject root, GameObject go, string lhs, bool add, string rhs)
        {
            if (lhs == "active") { go.m_activeSelf = bool.Parse(rhs); return; }
            if (lhs == "layer") { go.layer = LayerMask.NameToLayer(rhs) is int l && l >= 0 ? l : throw new FormatException("unknown layer " + rhs); return; }
            if (lhs == "placeholder") { go.m_placeholder = bool.Parse(rhs); return; }
            int dot = lhs.IndexOf('.');
            Component comp = ComponentOf(go, lhs.Substring(0, dot));
            string member = lhs.Substring(dot + 1);
            FieldInfo f = null;
            PropertyInfo p = null;
            for (Type t = comp.GetType(); t != null && f == null && p == null; t = t.BaseType)
            {
                f = t.GetField(member, All | BindingFlags.DeclaredOnly);
                if (f == null) p = t.GetProperty(member, All | BindingFlags.DeclaredOnly);
            }
            if (f == null && p == null) throw new FormatException(comp.GetType().Name + " has no member " + member);
            Type mt = f?.FieldType ?? p.PropertyType;
            object cur = f != null ? f.GetValue(comp) : p.GetValue(comp);
            object value;
            if (add)
            {
                Type et = mt.IsArray ? mt.GetElementType() : mt.IsGenericType ? mt.GetGenericArguments()[0] : throw new FormatException(member + " is not a list");
                object item = Parse(root, rhs, et);
                if (mt.IsArray)
                {
                    var old = (Array)cur ?? Array.CreateInstance(et, 0);
                    var arr = Array.CreateInstance(et, old.Length + 1);
                    old.CopyTo(arr, 0);
                    arr.SetValue(item, old.Length);
                    value = arr;
                }
                else
                {
                    var list = (IList)cur ?? (IList)Activator.CreateInstance(mt);
                    list.Add(item);
                    value = list;
                }
            }
            else value = Parse(root, rhs, mt);
            if (f != null) f.SetValue(comp, value); else p.SetValue(comp, value);
        }

        static object Parse(GameObject root, string s, Type t)
        {
            if (s == "null") return null;
            if (s.StartsWith("\""))
            {
                string str = Unquote(s);
                return t.IsEnum ? Enum.Parse(t, str) : str;
            }
            if (s.StartsWith("@"))
            {
                string body = s.Substring(1);
                int colon = body.IndexOf(':');
                GameObject go = Path(root, colon < 0 ? body : body.Substring(0, colon));
                if (colon < 0)
                    return t == typeof(GameObject) || t == typeof(Object) ? go : t == typeof(Transform) ? go.m_transform : (object)go.GetComponent(t);
                string rest = body.Substring(colon + 1);
                int dot = rest.IndexOf('.');
                Component c = ComponentOf(go, dot < 0 ? rest : rest.Substring(0, dot));
                if (dot < 0) return c;
                string method = rest.Substring(dot + 1);
                foreach (ConstructorInfo ctor in t.GetConstructors(All))
                {
                    ParameterInfo[] ps = ctor.GetParameters();
                    if (ps.Length == 2 && ps[0].ParameterType.IsInstanceOfType(c) && ps[1].ParameterType == typeof(string))
                        return ctor.Invoke(new object[] { c, method });
                }
                throw new FormatException(t.Name + " has no (MonoBehaviour, string) constructor");
            }
            if (s.StartsWith("("))
            {
                string[] parts = s.Trim('(', ')').Split(',');
                float[] v = Array.ConvertAll(parts, x => float.Parse(x.Trim(), CultureInfo.InvariantCulture));
                float V(int i) => i < v.Length ? v[i] : 0f;
                if (t == typeof(Vector2)) return new Vector2(V(0), V(1));
                if (t == typeof(Vector3)) return new Vector3(V(0), V(1), V(2));
                if (t == typeof(Vector4)) return new Vector4(V(0), V(1), V(2), V(3));
                if (t == typeof(Color)) return new Color(V(0), V(1), V(2), v.Length > 3 ? v[3] : 1f);
                if (t == typeof(Quaternion)) return Quaternion.Euler(V(0), V(1), V(2));
                if (t == typeof(Rect)) return new Rect(V(0), V(1), V(2), V(3));
                throw new FormatException("cannot make a " + t.Name + " from " + s);
            }
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsEnum) return char.IsDigit(s[0]) || s[0] == '-' ? Enum.ToObject(t, int.Parse(s)) : Enum.Parse(t, s);
            if (t == typeof(string)) return s;
            return Convert.ChangeType(double.Parse(s, CultureInfo.InvariantCulture), Nullable.GetUnderlyingType(t) ?? t, CultureInfo.InvariantCulture);
        }
        static string Unquote(string s)
        {
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length - 1) { char c = s[++i]; sb.Append(c == 'n' ? '\n' : c == 't' ? '\t' : c); }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }
    }

    static class Cloner
    {
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
        {
            if (Object.Dead(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject src = original as GameObject ?? (original as Component)?.m_go;
            if (src == null)
            {
                Object copy;
                try { copy = (Object)Activator.CreateInstance(original.GetType(), true); }
                catch (MissingMethodException) { copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType()); }
                map[original] = copy;
                CopyFields(original, copy, typeof(Object), map);
                copy.m_name = original.m_name + "(Clone)";
                return copy;
            }
            var pairs = new List<(Component, Component)>();
            GameObject root = Build(src, null, map, pairs);
            root.m_name = src.m_name + "(Clone)";
            if (position != null) root.m_transform.m_localPosition = position.Value;
            if (rotation != null) root.m_transform.m_localRotation = rotation.Value;
            foreach (var (a, b) in pairs) CopyFields(a, b, a is MonoBehaviour ? typeof(MonoBehaviour) : a is Behaviour ? typeof(Behaviour) : typeof(Component), map);
            if (root.m_placeholder && root.m_placeholderClass != null)
            {
                Type script = Types.Script(root.m_placeholderClass);
                if (script != null && root.Find(script) == null) World.AddComponent(root, script);
            }
            World.roots.Add(root);
            World.EnterScene(root);
            if (root.m_activeSelf) World.Propagate(root, true);
            return (Object)map[original];
        }

        static GameObject Build(GameObject src, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var g = new GameObject(src.m_name, false)
            {
                m_activeSelf = src.m_activeSelf, m_layer = src.m_layer, m_tag = src.m_tag,
                m_placeholder = src.m_placeholder, m_placeholderClass = src.m_placeholderClass, m_fillDepth = src.m_fillDepth
            };
            Transform st = src.m_transform, gt = g.m_transform;
            map[src] = g;
            map[st] = gt;
            gt.m_localPosition = st.m_localPosition; gt.m_localRotation = st.m_localRotation; gt.m_localScale = st.m_localScale;
            if (parent != null) { gt.m_parent = parent; parent.m_children.Add(gt); }
            foreach (Component c in src.m_components)
            {
                if (c is Transform || c.m_destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.m_go = g;
                if (c is Behaviour b) ((Behaviour)copy).m_enabled = b.m_enabled;
                g.m_components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (Transform ch in st.m_children) Build(ch.m_go, gt, map, pairs);
            return g;
        }

        // Copies what the engine serializes, declared below `stop`: every field of its own components;
        // of scripts, the public or [SerializeField] fields (not [NonSerialized]) holding values,
        // Object references (into the copied hierarchy remapped), arrays, lists and [Serializable]
        // classes of those. Delegates and other objects keep the copy's own initial value.
        static void CopyFields(object src, object dst, Type stop, Dictionary<object, object> map)
        {
            for (Type t = src.GetType(); t != null && t != stop && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(Declared))
                    if (!f.IsLiteral && (t.Assembly == typeof(Object).Assembly || Serialized(f)) && Copy(f.GetValue(src), map, out object v)) f.SetValue(dst, v);
        }
        static bool Serialized(FieldInfo f) => (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute));
        static bool Copy(object v, Dictionary<object, object> map, out object r)
        {
            r = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { if (map.TryGetValue(o, out object m)) r = m; return true; }
            Type t = v.GetType();
            if (v is Array a)
            {
                Array na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) if (Copy(a.GetValue(i), map, out object e)) na.SetValue(e, i);
                r = na;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) nl.Add(Copy(e, map, out object ce) ? ce : null);
                r = nl;
                return true;
            }
            if (!t.IsDefined(typeof(SerializableAttribute), false) || v is Delegate || t.Assembly == typeof(object).Assembly) return false;
            // A [Serializable] object met twice in one Instantiate is copied once and the copy is
            // shared, and a null field of such a class stays null; Unity's serializer copies each
            // occurrence separately and fills null fields of such classes with new instances.
            if (map.TryGetValue(v, out object done)) { r = done; return true; }
            object copy = t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : RuntimeHelpers.GetUninitializedObject(t);
            map[v] = copy;
            CopyFields(v, copy, typeof(object), map);
            r = copy;
            return true;
        }
    }

    public class TextAsset : Object
    {
        internal byte[] m_bytes = new byte[0];
        public string text => WWW.Decode(m_bytes);
        public byte[] bytes => m_bytes;
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly int m_frame;
        readonly Task<byte[]> m_task;
        byte[] m_bytes;
        string m_error;
        AssetBundle m_bundle;

        public WWW(string url)
        {
            this.url = url;
            m_frame = Time.frameCount;
            string path = LocalPath(url);
            if (path != null)
            {
                // A directory path stands for an asset bundle whose assets are the files in it,
                // and a file path never gives a bundle; Unity builds the bundle from the
                // downloaded file data.
                if (Directory.Exists(path)) { m_bundle = new AssetBundle { m_dir = path, m_name = System.IO.Path.GetFileName(path) }; m_bytes = new byte[0]; }
                else if (File.Exists(path)) m_bytes = File.ReadAllBytes(path);
                else m_error = "Couldn't open file " + path;
            }
            else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                m_task = http.GetByteArrayAsync(url);
            else m_error = "<url> malformed";
        }
        static string LocalPath(string url)
        {
            const string jar = "jar:file://";
            if (url.StartsWith(jar, StringComparison.OrdinalIgnoreCase))
            {
                int i = url.IndexOf("!/assets/", StringComparison.Ordinal);
                return i < 0 ? url.Substring(jar.Length) : System.IO.Path.Combine(Application.streamingAssetsPath, url.Substring(i + 9));
            }
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase)) return Uri.UnescapeDataString(url.Substring(7));
            return null;
        }
        void Finish()
        {
            if (m_task == null || !m_task.IsCompleted || m_bytes != null || m_error != null) return;
            if (m_task.IsCompletedSuccessfully) m_bytes = m_task.Result;
            else m_error = m_task.Exception?.GetBaseException().Message ?? "canceled";
        }
        internal static string Decode(byte[] b)
        {
            if (b == null) return "";
            int skip = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
            return Encoding.UTF8.GetString(b, skip, b.Length - skip);
        }

        public string url { get; }
        public bool isDone { get { Finish(); return Time.frameCount > m_frame && (m_task == null || m_task.IsCompleted); } }
        /// <summary>
        /// Jumps straight from 0 to 1 when the request is done; Unity's WWW reports intermediate
        /// values while downloading.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error { get { Finish(); return isDone ? m_error : null; } }
        public byte[] bytes { get { Finish(); return isDone ? m_bytes ?? new byte[0] : new byte[0]; } }
        public string text => Decode(bytes);
        public AssetBundle assetBundle => isDone ? m_bundle : null;
        /// <summary>
        /// Does nothing here; Unity's Dispose stops an unfinished download and frees the request.
        /// </summary>
        public void Dispose() { }
    }

    public class AssetBundle : Object
    {
        internal string m_dir;

        public Object Load(string name) => Load(name, typeof(Object));
        public Object Load(string name, Type type)
        {
            if (m_destroyed || !Directory.Exists(m_dir)) return null;
            foreach (string f in Files()) if (System.IO.Path.GetFileNameWithoutExtension(f) == name) return Make(f, type);
            return null;
        }
        public Object[] LoadAll() => LoadAll(typeof(Object));
        public Object[] LoadAll(Type type)
        {
            if (m_destroyed || !Directory.Exists(m_dir)) return new Object[0];
            // Every file is made into the requested type, including files of other kinds; Unity's
            // LoadAll(type) returns only the assets of that type.
            return Array.ConvertAll(Files(), f => Make(f, type));
        }
        /// <summary>
        /// Only marks the bundle unloaded and ignores the argument; Unity's Unload(true) also
        /// destroys the objects already loaded from the bundle.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { m_destroyed = true; }

        string[] Files()
        {
            string[] fs = Array.FindAll(Directory.GetFiles(m_dir), f => !System.IO.Path.GetFileName(f).StartsWith("."));
            Array.Sort(fs, StringComparer.Ordinal);
            return fs;
        }
        static Object Make(string file, Type type)
        {
            if (type == null || type == typeof(Object) || type.IsAbstract) type = typeof(TextAsset);
            Object o = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : (Object)Activator.CreateInstance(type, true);
            byte[] bytes = File.ReadAllBytes(file);
            o.m_name = System.IO.Path.GetFileNameWithoutExtension(file);
            if (o is TextAsset ta) ta.m_bytes = bytes;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.FieldType == typeof(byte[])) f.SetValue(o, bytes);
                else if (f.FieldType == typeof(string)) f.SetValue(o, WWW.Decode(bytes));
            return o;
        }
    }
}
