// Stand-in for the Unity engine: the player loop (messages, coroutines, invokes, destroys, level loads) and the host API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Player
    {
        public static Action<string> Log = Console.WriteLine;
        public static Action<string> SceneLoader;
        public static bool QuitRequested;
        public static bool StorePays;

        public static void Init(string assetsPath, string persistentDataPath)
        {
            World.Reset();
            Application.dataPath = assetsPath ?? "";
            Application.persistentDataPath = persistentDataPath ?? "";
            PlayerPrefs.Load();
        }
        public static void SetLayerName(int index, string name) => LayerMask.names[index] = name;
        public static void Frame() => World.Frame();
        public static void Run(float seconds)
        {
            double end = World.realtime + seconds - 1e-6;
            while (World.realtime < end && !QuitRequested) World.Frame();
        }
        public static void SetTouch(Vector2 pos, TouchPhase phase) => Input.SetTouch(pos, phase);
        public static void ClearTouch() => Input.ClearTouch();
        public static void PressKey(KeyCode key) => Input.m_pressed.Add(key);
        public static List<GameObject> Roots => World.roots.FindAll(g => !g.m_destroyed);
        public static IEnumerable<KeyValuePair<string, string>> Prefs => PlayerPrefs.Entries();
    }

    sealed class InvokeEntry
    {
        public MonoBehaviour target;
        public string method;
        public double time;
        public float rate;
        public int frame;
        public bool dead;
    }

    static class World
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static List<Coroutine> endOfFrame = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<(Object obj, double time)> timedDestroys = new List<(Object, double)>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Action> endActions = new List<Action>();
        static readonly List<(string name, AsyncOperation op, int frame)> levelLoads = new List<(string, AsyncOperation, int)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static double time, realtime;
        internal static float deltaTime, timeScale = 1f;
        internal static int frameCount;
        static bool dirty;

        internal static void Reset()
        {
            foreach (GameObject g in roots.ToArray()) Kill(g.m_transform);
            roots.Clear(); behaviours.Clear(); colliders.Clear(); cameras.Clear(); bodies.Clear(); coroutines.Clear(); endOfFrame.Clear();
            invokes.Clear(); timedDestroys.Clear(); pendingDestroy.Clear(); endActions.Clear(); levelLoads.Clear();
            time = realtime = 0; deltaTime = 0; timeScale = 1f; frameCount = 0;
            Application.targetFrameRate = -1; Application.loadedLevelName = "";
            Player.QuitRequested = false;
            LayerMask.ResetNames(); Input.Reset(); Resources.cache.Clear(); Random.seed = 0;
            Screen.m_width = 1280; Screen.m_height = 720;
        }
        static void Kill(Transform t)
        {
            foreach (Transform c in t.m_children) Kill(c);
            foreach (Component c in t.m_go.m_components) c.m_destroyed = true;
            t.m_go.m_destroyed = true;
        }

        // ---- frame ----
        internal static void Frame()
        {
            // Each frame advances a fixed 1/targetFrameRate seconds, or 1/30 with no target, so
            // both time and realtimeSinceStartup are simulated, unlike Unity, where they follow
            // measured wall-clock time; for example targetFrameRate 60 and timeScale 0.5 give
            // deltaTime of about 0.00833 and advance realtime by about 0.0167.
            int fps = Application.targetFrameRate > 0 ? Application.targetFrameRate : 30;
            float dt = 1f / fps;
            frameCount++;
            realtime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            Input.BeginFrame();
            // Physics is stepped once per frame by the scaled deltaTime, and fixedDeltaTime is not
            // read here, whereas Unity runs zero or more fixed steps of fixedDeltaTime before
            // Update.
            Physics.Step(deltaTime);
            for (int pass = 0, started = 1; started > 0 && pass < 10; pass++)
            {
                started = 0;
                foreach (MonoBehaviour b in behaviours.ToArray())
                    if (!b.m_started && b.m_awoken && Live(b)) { b.m_started = true; started++; Call(b, "Start"); }
            }
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.m_started && Live(b)) Call(b, "Update");
            int n = coroutines.Count;
            for (int i = 0; i < n; i++) { Coroutine c = coroutines[i]; if (Ready(c)) Step(c); }
            n = invokes.Count;
            for (int i = 0; i < n; i++) RunInvoke(invokes[i]);
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.m_started && Live(b)) Call(b, "LateUpdate");
            List<Coroutine> eof = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (Coroutine c in eof) if (!c.done) { if (Object.Dead(c.owner)) c.done = true; else Step(c); }
            EndOfFrame();
            Input.EndFrame();
        }
        static bool Live(MonoBehaviour b) => !b.m_destroyed && b.m_enabled && b.m_go.activeInHierarchy;

        static void EndOfFrame()
        {
            foreach (Action a in endActions.ToArray()) { endActions.Remove(a); Guard(a); }
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
                if (timedDestroys[i].time <= time + 1e-6) { pendingDestroy.Add(timedDestroys[i].obj); timedDestroys.RemoveAt(i); }
            FlushDestroys();
            foreach (var l in levelLoads.ToArray())
            {
                if (l.op != null && l.frame >= frameCount) continue;
                levelLoads.Remove(l);
                foreach (GameObject g in roots.ToArray()) if (!g.m_dontDestroy) DestroyNow(g);
                Application.loadedLevelName = l.name;
                // Scene contents come only from the host's SceneLoader callback, which gets the
                // level name, rather than from scene assets as in Unity; with no callback set, the
                // new level holds only the objects that survived the unload.
                Guard(() => Player.SceneLoader?.Invoke(l.name));
                if (l.op != null) { l.op.m_done = true; }
                FlushDestroys();
            }
            if (dirty)
            {
                dirty = false;
                behaviours.RemoveAll(b => b.m_destroyed); colliders.RemoveAll(c => c.m_destroyed);
                cameras.RemoveAll(c => c.m_destroyed); bodies.RemoveAll(b => b.m_destroyed);
            }
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(e => e.dead);
        }
        static void FlushDestroys()
        {
            while (pendingDestroy.Count > 0)
            {
                Object[] list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (Object o in list) DestroyNow(o);
            }
        }
        internal static void AtEndOfFrame(Action a) => endActions.Add(a);
        internal static void LoadLevel(string name, AsyncOperation op) => levelLoads.Add((name, op, frameCount));

        // ---- objects ----
        internal static void EnterScene(GameObject go)
        {
            go.m_inScene = true;
            foreach (Component c in go.m_components) Register(c);
            foreach (Transform t in go.m_transform.m_children) EnterScene(t.m_go);
        }
        static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour b: behaviours.Add(b); break;
                case Collider col: colliders.Add(col); break;
                case Camera cam: cameras.Add(cam); break;
                case Rigidbody rb: bodies.Add(rb); break;
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (Object.Dead(go)) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform))
            {
                Debug.LogError("AddComponent asking for invalid type " + type);
                return null;
            }
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 != null && !r.m_Type0.IsAbstract && go.Find(r.m_Type0) == null) AddComponent(go, r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c.m_go = go;
            go.m_components.Add(c);
            if (go.m_placeholder) Placeholders.Fill(c);
            if (go.m_inScene)
            {
                Register(c);
                if (c is MonoBehaviour mb && go.activeInHierarchy)
                {
                    Awake(mb);
                    if (mb.m_enabled && !mb.m_destroyed && go.activeInHierarchy) Enable(mb);
                }
            }
            return c;
        }
        static void Awake(MonoBehaviour b) { b.m_awoken = true; Call(b, "Awake"); }
        static void Enable(MonoBehaviour b) { if (!b.m_onEnabled) { b.m_onEnabled = true; Call(b, "OnEnable"); } }
        static void Disable(MonoBehaviour b) { if (b.m_onEnabled) { b.m_onEnabled = false; Call(b, "OnDisable"); } }

        internal static void SetActive(GameObject go, bool value)
        {
            if (Object.Dead(go) || go.m_activeSelf == value) return;
            bool was = go.activeInHierarchy;
            go.m_activeSelf = value;
            if (was != go.activeInHierarchy) Propagate(go, !was);
        }
        internal static void Propagate(GameObject go, bool active)
        {
            if (active) Activate(go); else Deactivate(go);
        }
        static void Activate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.m_components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b.m_destroyed || !go.activeInHierarchy) continue;
                if (!b.m_awoken) Awake(b);
                if (b.m_enabled && !b.m_destroyed && go.activeInHierarchy) Enable(b);
            }
            foreach (Transform t in go.m_transform.m_children.ToArray()) if (t.m_go.m_activeSelf) Activate(t.m_go);
        }
        static void Deactivate(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour b) { Disable(b); StopCoroutines(b); }
            foreach (Transform t in go.m_transform.m_children.ToArray()) if (t.m_go.m_activeSelf) Deactivate(t.m_go);
        }
        internal static void EnabledChanged(Behaviour b)
        {
            if (b is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed && mb.m_go.activeInHierarchy)
            {
                if (mb.m_enabled) Enable(mb); else Disable(mb);
            }
        }

        internal static void Destroy(Object obj, float t)
        {
            if (Object.Dead(obj)) return;
            if (t > 0) timedDestroys.Add((obj, time + t)); else pendingDestroy.Add(obj);
        }
        internal static void DestroyNow(Object obj)
        {
            if (Object.Dead(obj)) return;
            switch (obj)
            {
                case GameObject go:
                    if (!go.m_inScene) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
                    if (go.activeInHierarchy) Deactivate(go);
                    DestroyMessages(go.m_transform);
                    if (go.m_destroyed) return;
                    Transform p = go.m_transform.m_parent;
                    if (p != null) p.m_children.Remove(go.m_transform); else roots.Remove(go);
                    Kill(go.m_transform);
                    dirty = true;
                    break;
                case Transform _:
                    Debug.LogError("Destroying the transform component is not permitted. Cannot destroy the Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                    break;
                case Component c:
                    if (c is MonoBehaviour b)
                    {
                        if (b.m_go.activeInHierarchy) Disable(b);
                        StopCoroutines(b);
                        if (b.m_awoken) Call(b, "OnDestroy");
                    }
                    c.m_go.m_components.Remove(c);
                    c.m_destroyed = true;
                    dirty = true;
                    break;
                default:
                    obj.m_destroyed = true;
                    break;
            }
        }
        static void DestroyMessages(Transform t)
        {
            foreach (Component c in t.m_go.m_components.ToArray())
                if (c is MonoBehaviour b && !b.m_destroyed)
                {
                    StopCoroutines(b);
                    if (b.m_awoken) Call(b, "OnDestroy");
                }
            foreach (Transform ch in t.m_children.ToArray()) DestroyMessages(ch);
        }

        internal static GameObject FindGameObject(string path)
        {
            if (string.IsNullOrEmpty(path)) return null;
            bool anchored = path[0] == '/';
            string[] segs = path.Trim('/').Split('/');
            foreach (GameObject r in roots.ToArray())
            {
                GameObject g = FindIn(r.m_transform, segs, anchored);
                if (g != null) return g;
            }
            return null;
        }
        static GameObject FindIn(Transform t, string[] segs, bool anchored)
        {
            GameObject go = t.m_go;
            if (go.m_destroyed || !go.m_activeSelf) return null;
            if (go.m_name == segs[segs.Length - 1])
            {
                Transform p = t;
                int i = segs.Length - 1;
                while (i > 0 && p.m_parent != null && p.m_parent.m_go.m_name == segs[i - 1]) { p = p.m_parent; i--; }
                if (i == 0 && (!anchored || p.m_parent == null)) return go;
            }
            if (anchored && t.m_parent == null && go.m_name != segs[0]) return null;
            foreach (Transform c in t.m_children)
            {
                GameObject g = FindIn(c, segs, anchored);
                if (g != null) return g;
            }
            return null;
        }

        internal static List<Object> FindObjects(Type type, bool first)
        {
            var result = new List<Object>();
            foreach (GameObject r in roots.ToArray()) Collect(r.m_transform, type, result, first);
            return result;
        }
        static void Collect(Transform t, Type type, List<Object> result, bool first)
        {
            if (!t.m_go.m_activeSelf || (first && result.Count > 0)) return;
            if (type.IsInstanceOfType(t.m_go)) result.Add(t.m_go);
            foreach (Component c in t.m_go.m_components) if (type.IsInstanceOfType(c) && !c.m_destroyed) result.Add(c);
            foreach (Transform ch in t.m_children) Collect(ch, type, result, first);
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type type, string name, bool withArg)
        {
            if (methods.TryGetValue((type, name, withArg), out MethodInfo m)) return m;
            MethodInfo zero = null, one = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && zero == null && one == null; t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (mi.Name != name || mi.IsGenericMethodDefinition) continue;
                    int n = mi.GetParameters().Length;
                    if (n == 0 && zero == null) zero = mi;
                    else if (n == 1 && one == null) one = mi;
                }
            m = withArg ? one ?? zero : zero ?? one;
            methods[(type, name, withArg)] = m;
            return m;
        }
        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(b.GetType(), name, withArg);
            if (m == null) return false;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = null;
            if (ps.Length == 1)
            {
                Type pt = ps[0].ParameterType;
                if (arg != null && !pt.IsInstanceOfType(arg)) { Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + "\nCalling function " + name + " with no parameters but the function requires 1."); return true; }
                args = new[] { arg ?? (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
            }
            try
            {
                if (m.Invoke(b, args) is IEnumerator e && !b.m_destroyed && b.m_go.activeInHierarchy) StartCoroutine(b, e);
            }
            catch (TargetInvocationException e) { LogException(e.InnerException ?? e); }
            return true;
        }
        internal static void SendMessage(GameObject go, string name, object arg, SendMessageOptions options, bool broadcast)
        {
            if (Object.Dead(go)) return;
            bool found = Send(go.m_transform, name, arg, broadcast);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }
        static bool Send(Transform t, string name, object arg, bool broadcast)
        {
            bool found = false;
            if (broadcast && !t.m_go.activeInHierarchy) return false;
            foreach (Component c in t.m_go.m_components.ToArray())
                if (c is MonoBehaviour b && !b.m_destroyed) found |= Call(b, name, arg, arg != null);
            if (broadcast) foreach (Transform ch in t.m_children.ToArray()) found |= Send(ch, name, arg, true);
            return found;
        }
        internal static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { LogException(e); }
        }
        /// <summary>
        /// Only the exception type, message and up to four non-blank stack-trace lines are logged
        /// as one error, whereas Unity's LogException reports the whole exception with its full
        /// stack trace.
        /// </summary>
        internal static void LogException(Exception e)
        {
            var sb = new StringBuilder(e.GetType().Name + ": " + e.Message);
            string[] lines = (e.StackTrace ?? "").Split('\n');
            for (int i = 0; i < lines.Length && i < 4; i++) if (lines[i].Trim().Length > 0) sb.Append("\n  " + lines[i].Trim());
            Debug.LogError(sb.ToString());
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (b.m_destroyed || !b.m_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = b, routine = routine };
            b.m_coroutines.Add(co);
            coroutines.Add(co);
            Step(co);
            return co;
        }
        internal static void StopCoroutines(MonoBehaviour b)
        {
            foreach (Coroutine c in b.m_coroutines) c.done = true;
            b.m_coroutines.Clear();
        }
        static void Step(Coroutine co)
        {
            if (co.done) return;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (co.done) return;
            if (!more)
            {
                co.done = true;
                co.owner.m_coroutines.Remove(co);
                foreach (Coroutine w in co.waiters.ToArray()) Step(w);
                return;
            }
            object y = co.routine.Current;
            co.frame = frameCount;
            co.wait = y;
            switch (y)
            {
                case WaitForSeconds w: co.until = time + w.m_seconds; break;
                case WaitForEndOfFrame _: endOfFrame.Add(co); break;
                case Coroutine c: if (!c.done) c.waiters.Add(co); else co.wait = null; break;
                case IEnumerator e:
                    Coroutine nested = StartCoroutine(co.owner, e);
                    co.wait = nested;
                    if (nested != null && !nested.done) nested.waiters.Add(co); else co.wait = null;
                    break;
            }
        }
        static bool Ready(Coroutine c)
        {
            if (c.done) return false;
            if (Object.Dead(c.owner)) { c.done = true; return false; }
            if (c.frame >= frameCount) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return time >= c.until - 1e-5;
                case WaitForEndOfFrame _: return false;
                case Coroutine _: return false;
                case WWW w: return w.isDone;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour b, string name, float t, float rate) =>
            invokes.Add(new InvokeEntry { target = b, method = name, time = time + t, rate = rate, frame = frameCount });
        internal static void CancelInvoke(MonoBehaviour b, string name)
        {
            foreach (InvokeEntry e in invokes) if (e.target == (object)b && (name == null || e.method == name)) e.dead = true;
        }
        internal static bool IsInvoking(MonoBehaviour b, string name) =>
            invokes.Exists(e => !e.dead && e.target == (object)b && (name == null || e.method == name));
        static void RunInvoke(InvokeEntry e)
        {
            if (e.dead) return;
            if (Object.Dead(e.target)) { e.dead = true; return; }
            if (e.frame >= frameCount || time < e.time - 1e-5) return;
            if (e.rate > 0) e.time += e.rate; else e.dead = true;
            if (FindMethod(e.target.GetType(), e.method, false) == null)
                Debug.LogError("Trying to Invoke method: " + e.target.GetType().Name + "." + e.method + " couldn't be called.");
            else Call(e.target, e.method);
        }
    }
}
