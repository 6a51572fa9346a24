// Stand-in for the Unity engine: Object, GameObject, Component, Transform, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string m_name = "";
        internal bool m_destroyed;

        public string name
        {
            get => this is Component c && (object)c.m_go != null ? c.m_go.m_name : m_name;
            set { if (this is Component c && (object)c.m_go != null) c.m_go.m_name = value; else m_name = value; }
        }

        internal static bool Dead(Object o) => (object)o == null || o.m_destroyed;
        public static bool operator ==(Object x, Object y) { bool a = Dead(x), b = Dead(y); return a || b ? a && b : ReferenceEquals(x, y); }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && m_destroyed;
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, null);
        public static void Destroy(Object obj) => World.Destroy(obj, 0f);
        public static void Destroy(Object obj, float t) => World.Destroy(obj, t);
        public static void DestroyObject(Object obj) => World.Destroy(obj, 0f);
        public static void DestroyObject(Object obj, float t) => World.Destroy(obj, t);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.m_go;
            if (!Dead(go)) go.transform.root.m_go.m_dontDestroy = true;
        }
        public static Object[] FindObjectsOfType(Type type) => World.FindObjects(type, false).ToArray();
        public static Object FindObjectOfType(Type type) { var l = World.FindObjects(type, true); return l.Count > 0 ? l[0] : null; }
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
    }

    public sealed class GameObject : Object
    {
        internal Transform m_transform;
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true, m_inScene, m_placeholder, m_dontDestroy;
        internal string m_placeholderClass;
        internal int m_fillDepth, m_layer;
        internal string m_tag = "Untagged";

        public GameObject() : this("New Game Object", true) { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }
        internal GameObject(string name, bool inScene)
        {
            m_name = name ?? "";
            m_inScene = inScene;
            m_transform = new Transform { m_go = this };
            m_components.Add(m_transform);
            if (inScene) World.roots.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => m_transform;
        public int layer { get => m_layer; set => m_layer = value; }
        /// <summary>
        /// Any string is stored here and null becomes "Untagged", unlike Unity, which throws a
        /// UnityException when the tag has not been defined in the tag manager.
        /// </summary>
        public string tag { get => m_tag; set => m_tag = value ?? "Untagged"; }
        public bool CompareTag(string tag) => m_tag == tag;
        public bool activeSelf => m_activeSelf;
        public bool activeInHierarchy => m_inScene && ActiveChain;
        internal bool ActiveChain { get { for (Transform t = m_transform; t != null; t = t.m_parent) if (!t.m_go.m_activeSelf) return false; return true; } }
        public void SetActive(bool value) => World.SetActive(this, value);
        public Renderer renderer => GetComponent<Renderer>();

        public T AddComponent<T>() where T : Component => (T)World.AddComponent(this, typeof(T));
        public Component AddComponent(Type componentType) => World.AddComponent(this, componentType);

        internal Component Find(Type t)
        {
            foreach (Component c in m_components) if (t.IsInstanceOfType(c) && !c.m_destroyed) return c;
            return null;
        }
        internal static bool AutoAddable(Type t) =>
            t != null && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters &&
            t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Transform);

        public Component GetComponent(Type type)
        {
            Component c = Find(type);
            // Unlike Unity, whose GetComponent never adds anything and returns null for a missing
            // component, a placeholder object here creates the missing component on demand,
            // provided the type is a concrete component type other than Component, Behaviour,
            // MonoBehaviour or Transform.
            if (c == null && m_placeholder && AutoAddable(type)) c = World.AddComponent(this, type);
            return c;
        }
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public Component[] GetComponents(Type type) => m_components.FindAll(c => type.IsInstanceOfType(c) && !c.m_destroyed).ToArray();
        public T[] GetComponents<T>() where T : Component => m_components.FindAll(c => c is T && !c.m_destroyed).ConvertAll(c => (T)c).ToArray();

        public Component GetComponentInChildren(Type type)
        {
            Component c = FindInChildren(m_transform, type);
            // The placeholder auto-add also applies here, unlike Unity, where
            // GetComponentInChildren only searches and returns null when nothing matches.
            if (c == null && m_placeholder && AutoAddable(type)) c = Find(type) ?? World.AddComponent(this, type);
            return c;
        }
        static Component FindInChildren(Transform t, Type type)
        {
            if (!t.m_go.m_activeSelf) return null;
            Component c = t.m_go.Find(type);
            if (c != null) return c;
            foreach (Transform ch in t.m_children) if ((c = FindInChildren(ch, type)) != null) return c;
            return null;
        }
        public T GetComponentInChildren<T>() where T : Component => (T)GetComponentInChildren(typeof(T));
        public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            var list = new List<T>();
            GetComponentsInChildren(includeInactive, list);
            return list.ToArray();
        }
        public void GetComponentsInChildren<T>(List<T> results) where T : Component => GetComponentsInChildren(false, results);
        public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) where T : Component
        {
            results.Clear();
            Collect(m_transform, includeInactive, results);
        }
        static void Collect<T>(Transform t, bool includeInactive, List<T> results) where T : Component
        {
            if (!includeInactive && !t.m_go.m_activeSelf) return;
            foreach (Component c in t.m_go.m_components) if (c is T x && !c.m_destroyed) results.Add(x);
            foreach (Transform ch in t.m_children) Collect(ch, includeInactive, results);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            World.SendMessage(this, methodName, value, options, false);
        public void SendMessage(string methodName, SendMessageOptions options) => World.SendMessage(this, methodName, null, options, false);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            World.SendMessage(this, methodName, parameter, options, true);

        public static GameObject Find(string name) => World.FindGameObject(name);
    }

    public class Component : Object
    {
        internal GameObject m_go;
        public GameObject gameObject => m_go;
        public Transform transform => m_go?.m_transform;
        public string tag { get => m_go.tag; set => m_go.tag = value; }
        public bool CompareTag(string tag) => m_go.CompareTag(tag);
        public Camera camera => GetComponent<Camera>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();

        public Component GetComponent(Type type) => m_go.GetComponent(type);
        public T GetComponent<T>() where T : Component => m_go.GetComponent<T>();
        public T[] GetComponents<T>() where T : Component => m_go.GetComponents<T>();
        public Component GetComponentInChildren(Type type) => m_go.GetComponentInChildren(type);
        public T GetComponentInChildren<T>() where T : Component => m_go.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() where T : Component => m_go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component => m_go.GetComponentsInChildren<T>(includeInactive);
        public void GetComponentsInChildren<T>(List<T> results) where T : Component => m_go.GetComponentsInChildren(false, results);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            m_go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => m_go.SendMessage(methodName, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            m_go.BroadcastMessage(methodName, parameter, options);
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition, m_localScale = Vector3.one;
        internal Quaternion m_localRotation = Quaternion.identity;
        // cached world pose; a dirty transform has only dirty descendants
        bool m_dirty = true, m_invDirty = true;
        Affine m_world, m_inv;
        Quaternion m_wRot;
        Vector3 m_wScale;

        internal void Dirty()
        {
            if (m_dirty) return;
            m_dirty = true;
            foreach (Transform c in m_children) c.Dirty();
        }
        ref Affine WorldM()
        {
            if (m_dirty)
            {
                Affine local = Affine.TRS(m_localPosition, m_localRotation, m_localScale);
                if (m_parent == null) { m_world = local; m_wRot = m_localRotation; m_wScale = m_localScale; }
                else { m_world = m_parent.WorldM().Mul(local); m_wRot = m_parent.m_wRot * m_localRotation; m_wScale = Vector3.Scale(m_parent.m_wScale, m_localScale); }
                m_dirty = false;
                m_invDirty = true;
            }
            return ref m_world;
        }

        public Vector3 localPosition { get => m_localPosition; set { m_localPosition = value; Dirty(); } }
        public Quaternion localRotation { get => m_localRotation; set { m_localRotation = value; Dirty(); } }
        public Vector3 localScale { get => m_localScale; set { m_localScale = value; Dirty(); } }
        public Vector3 localEulerAngles { get => m_localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => WorldM().t;
            set => localPosition = m_parent == null ? value : m_parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get { WorldM(); return m_wRot; }
            set => localRotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale { get { WorldM(); return m_wScale; } }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => WorldM().Point(p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            ref Affine w = ref WorldM();
            if (m_invDirty) { m_inv = w.Inverse(); m_invDirty = false; }
            return m_inv.Point(p);
        }
        static Vector3 Div(Vector3 a, Vector3 s) => new Vector3(s.x == 0 ? 0 : a.x / s.x, s.y == 0 ? 0 : a.y / s.y, s.z == 0 ? 0 : a.z / s.z);

        public Transform parent { get => m_parent; set => SetParent(value, true); }
        public void SetParent(Transform parent) => SetParent(parent, true);
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_parent) return;
            for (Transform p = parent; p != null; p = p.m_parent)
                if (p == this) { Debug.LogError("Cannot set the parent of '" + name + "' to one of its own children."); return; }
            GameObject go = m_go;
            bool was = go.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (m_parent != null) m_parent.m_children.Remove(this); else World.roots.Remove(go);
            m_parent = parent;
            Dirty();
            if (parent != null)
            {
                parent.m_children.Add(this);
                if (parent.m_go.m_inScene && !go.m_inScene) World.EnterScene(go);
            }
            else if (go.m_inScene) World.roots.Add(go);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScale = parent == null ? scale : Div(scale, parent.lossyScale);
            }
            bool now = go.activeInHierarchy;
            if (was != now) World.Propagate(go, now);
        }
        public Transform root { get { Transform t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount => m_children.Count;
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_children.Count) throw new UnityException("Transform child out of bounds");
            return m_children[index];
        }
        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();
        public bool IsChildOf(Transform parent) { for (Transform t = this; t != null; t = t.m_parent) if (t == parent) return true; return false; }

        public Transform FindChild(string name) => Find(name);
        public Transform Find(string name)
        {
            Transform cur = this;
            foreach (string seg in name.Split('/'))
            {
                if (seg.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.m_children) if (c.m_go.m_name == seg && !c.m_destroyed) { next = c; break; }
                if (next == null)
                {
                    // Unlike Unity, whose Transform.Find returns null for any path segment it
                    // cannot match, a placeholder parent here creates a child with that name and
                    // keeps walking the path.
                    if (!cur.m_go.m_placeholder) return null;
                    next = Placeholders.NewChild(cur, seg).m_transform;
                }
                cur = next;
            }
            return cur;
        }

        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
        public void LookAt(Transform target) => LookAt(target.position);
    }

    struct Affine
    {
        Vector3 x, y, z;
        internal Vector3 t;
        internal static Affine TRS(Vector3 p, Quaternion r, Vector3 s) =>
            new Affine { x = r * new Vector3(s.x, 0, 0), y = r * new Vector3(0, s.y, 0), z = r * new Vector3(0, 0, s.z), t = p };
        internal Vector3 Point(Vector3 p) => new Vector3(
            x.x * p.x + y.x * p.y + z.x * p.z + t.x, x.y * p.x + y.y * p.y + z.y * p.z + t.y, x.z * p.x + y.z * p.y + z.z * p.z + t.z);
        Vector3 Vec(Vector3 p) => new Vector3(x.x * p.x + y.x * p.y + z.x * p.z, x.y * p.x + y.y * p.y + z.y * p.z, x.z * p.x + y.z * p.y + z.z * p.z);
        internal Affine Mul(Affine b) => new Affine { x = Vec(b.x), y = Vec(b.y), z = Vec(b.z), t = Point(b.t) };
        internal Affine Inverse()
        {
            // rows of the inverse are the cross products of the columns over the determinant; a zero scale maps to zero
            Vector3 r0 = Vector3.Cross(y, z), r1 = Vector3.Cross(z, x), r2 = Vector3.Cross(x, y);
            float det = Vector3.Dot(x, r0);
            float k = Math.Abs(det) < 1e-20f ? 0f : 1f / det;
            var inv = new Affine { x = new Vector3(r0.x, r1.x, r2.x) * k, y = new Vector3(r0.y, r1.y, r2.y) * k, z = new Vector3(r0.z, r1.z, r2.z) * k };
            inv.t = -inv.Vec(t);
            return inv;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;
        public bool enabled
        {
            get => m_enabled;
            set { if (m_enabled == value) return; m_enabled = value; World.EnabledChanged(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken, m_started, m_onEnabled;
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine);
        public void StopAllCoroutines() => World.StopCoroutines(this);
        public void Invoke(string methodName, float time) => World.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => World.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => World.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => World.CancelInvoke(this, methodName);
        public bool IsInvoking() => World.IsInvoking(this, null);
        public bool IsInvoking(string methodName) => World.IsInvoking(this, methodName);
    }

    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var o = (ScriptableObject)Activator.CreateInstance(type, true);
            o.m_name = "";
            return o;
        }
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
    public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        /// <summary>
        /// Only the single-type constructor and m_Type0 exist here, whereas Unity's attribute also
        /// has overloads taking two or three types, filling m_Type1 and m_Type2.
        /// </summary>
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
