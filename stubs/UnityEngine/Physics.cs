// Stand-in for the Unity engine: colliders, Rigidbody, CharacterController, Physics queries and Camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        internal bool m_enabled = true;
        public bool enabled { get => m_enabled; set => m_enabled = value; }
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody
        {
            get { for (Transform t = transform; t != null; t = t.m_parent) { var rb = (Rigidbody)t.m_go.Find(typeof(Rigidbody)); if (rb != null) return rb; } return null; }
        }
        public Bounds bounds
        {
            get
            {
                Shape(out Vector3 a, out Vector3 b, out Vector3 ext, out float r);
                Vector3 e = this is BoxCollider ? Abs(m_ax) * ext.x + Abs(m_ay) * ext.y + Abs(m_az) * ext.z : new Vector3(r, r, r);
                var bb = new Bounds(a, e * 2f);
                bb.Encapsulate(b + e);
                bb.Encapsulate(b - e);
                return bb;
            }
        }
        static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));

        // World shape: a segment a-b swept by radius r (sphere, capsule), or an oriented box (ext > 0 along the axes below).
        internal Vector3 m_ax, m_ay, m_az;
        internal abstract void Shape(out Vector3 a, out Vector3 b, out Vector3 ext, out float r);

        internal Vector3 ClosestPoint(Vector3 p)
        {
            Shape(out Vector3 a, out Vector3 b, out Vector3 ext, out float r);
            if (this is BoxCollider)
            {
                Vector3 d = p - a;
                return a + m_ax * Mathf.Clamp(Vector3.Dot(d, m_ax), -ext.x, ext.x) + m_ay * Mathf.Clamp(Vector3.Dot(d, m_ay), -ext.y, ext.y) + m_az * Mathf.Clamp(Vector3.Dot(d, m_az), -ext.z, ext.z);
            }
            Vector3 c = OnSegment(a, b, p), v = p - c;
            return v.sqrMagnitude <= r * r ? p : c + v.normalized * r;
        }
        static Vector3 OnSegment(Vector3 a, Vector3 b, Vector3 p)
        {
            Vector3 ab = b - a;
            float l = ab.sqrMagnitude;
            return l < 1e-12f ? a : a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l);
        }

        // Distance along the (normalized) ray to the surface, or -1; a ray starting inside does not hit.
        internal float Raycast(Vector3 o, Vector3 d, out Vector3 normal, float maxDistance = float.PositiveInfinity)
        {
            Shape(out Vector3 a, out Vector3 b, out Vector3 ext, out float r);
            normal = Vector3.zero;
            // bounding-sphere rejection
            Vector3 mid = (a + b) * 0.5f, v = mid - o;
            float br = (b - a).magnitude * 0.5f + r + ext.magnitude, tp = Vector3.Dot(v, d);
            if (v.sqrMagnitude - tp * tp > br * br || tp - br > maxDistance) return -1;
            if (this is BoxCollider)
            {
                Vector3 lo = o - a;
                float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
                Vector3[] axes = { m_ax, m_ay, m_az };
                float[] e = { ext.x, ext.y, ext.z };
                for (int i = 0; i < 3; i++)
                {
                    float po = Vector3.Dot(lo, axes[i]), pd = Vector3.Dot(d, axes[i]);
                    if (Math.Abs(pd) < 1e-9f) { if (po < -e[i] || po > e[i]) return -1; continue; }
                    float t1 = (-e[i] - po) / pd, t2 = (e[i] - po) / pd;
                    Vector3 n = pd > 0 ? -axes[i] : axes[i];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > tmin) { tmin = t1; normal = n; }
                    if (t2 < tmax) tmax = t2;
                    if (tmin > tmax) return -1;
                }
                return tmin >= 0 ? tmin : -1;
            }
            Vector3 c0 = OnSegment(a, b, o);
            if ((o - c0).sqrMagnitude <= r * r) return -1;
            float best = -1;
            void Sphere(Vector3 c)
            {
                Vector3 m = o - c;
                float bq = Vector3.Dot(m, d), cq = m.sqrMagnitude - r * r, disc = bq * bq - cq;
                if (disc < 0) return;
                float t = -bq - (float)Math.Sqrt(disc);
                if (t >= 0 && (best < 0 || t < best)) best = t;
            }
            Sphere(a);
            Sphere(b);
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-6f)
            {
                Vector3 ax = ab / len, m = o - a;
                Vector3 dp = d - ax * Vector3.Dot(d, ax), mp = m - ax * Vector3.Dot(m, ax);
                float qa = dp.sqrMagnitude, qb = Vector3.Dot(dp, mp), qc = mp.sqrMagnitude - r * r, disc = qb * qb - qa * qc;
                if (qa > 1e-12f && disc >= 0)
                {
                    float t = (-qb - (float)Math.Sqrt(disc)) / qa, s = Vector3.Dot(m + d * t, ax);
                    if (t >= 0 && s >= 0 && s <= len && (best < 0 || t < best)) best = t;
                }
            }
            if (best >= 0) { Vector3 hp = o + d * best; normal = (hp - OnSegment(a, b, hp)).normalized; }
            return best;
        }
        internal bool Usable => !m_destroyed && m_enabled && m_go.activeInHierarchy;
        internal static float MaxAbs(float p, float q) => Math.Max(Math.Abs(p), Math.Abs(q));
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override void Shape(out Vector3 a, out Vector3 b, out Vector3 ext, out float r)
        {
            Transform t = transform;
            Quaternion q = t.rotation;
            Vector3 s = t.lossyScale;
            m_ax = q * Vector3.right; m_ay = q * Vector3.up; m_az = q * Vector3.forward;
            a = b = t.TransformPoint(center);
            ext = new Vector3(Math.Abs(size.x * s.x), Math.Abs(size.y * s.y), Math.Abs(size.z * s.z)) * 0.5f;
            r = 0;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        internal override void Shape(out Vector3 a, out Vector3 b, out Vector3 ext, out float r)
        {
            Vector3 s = transform.lossyScale;
            a = b = transform.TransformPoint(center);
            ext = Vector3.zero;
            r = radius * Math.Max(Math.Abs(s.x), MaxAbs(s.y, s.z));
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        internal override void Shape(out Vector3 a, out Vector3 b, out Vector3 ext, out float r) => Capsule(this, center, radius, height, direction, out a, out b, out ext, out r);
        internal static void Capsule(Collider col, Vector3 center, float radius, float height, int dir, out Vector3 a, out Vector3 b, out Vector3 ext, out float r)
        {
            Transform t = col.transform;
            Vector3 s = t.lossyScale;
            float hs = dir == 0 ? Math.Abs(s.x) : dir == 1 ? Math.Abs(s.y) : Math.Abs(s.z);
            float rs = dir == 0 ? MaxAbs(s.y, s.z) : dir == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y);
            r = radius * rs;
            float half = Math.Max(0f, height * hs * 0.5f - r);
            Vector3 axis = t.rotation * (dir == 0 ? Vector3.right : dir == 1 ? Vector3.up : Vector3.forward);
            Vector3 c = t.TransformPoint(center);
            a = c - axis * half; b = c + axis * half;
            ext = Vector3.zero;
        }
    }

    [Flags]
    public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

    // Collides with solid colliders that are neither another controller nor a thrown body, and
    // rests its skin width (the engine's default, 0.08) above what it stands on, as the engine's does.
    public class CharacterController : Collider
    {
        const float Skin = 0.08f;
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        internal override void Shape(out Vector3 a, out Vector3 b, out Vector3 ext, out float r) => CapsuleCollider.Capsule(this, center, radius, height, 1, out a, out b, out ext, out r);
        Vector3 Bottom { get { Shape(out Vector3 a, out _, out _, out float r); return a - Vector3.up * r; } }
        // Distance along the ray to the nearest solid collider, or -1.
        float Cast(Vector3 from, Vector3 direction, float length)
        {
            float best = -1;
            List<Collider> all = World.colliders;
            for (int i = 0; i < all.Count; i++)
            {
                Collider c = all[i];
                if (c.isTrigger || !c.Usable || c is CharacterController || c.attachedRigidbody != null || c.transform.IsChildOf(transform)) continue;
                float t = c.Raycast(from, direction, out _, length);
                if (t >= 0 && t <= length && (best < 0 || t < best)) best = t;
            }
            return best;
        }
        /// <summary>
        /// Here the ground is probed afresh on every read, unlike Unity, where isGrounded reports
        /// whether the last Move touched the ground.
        /// </summary>
        public bool isGrounded => Cast(Bottom + Vector3.up * 0.05f, Vector3.down, Skin + 0.1f) >= 0;
        // Sideways the body stops at what its lower, middle or upper part meets; downwards it lands
        // on what lies under its middle, which also lifts it out of what it has sunk into.
        public CollisionFlags Move(Vector3 motion)
        {
            Transform t = transform;
            CollisionFlags flags = CollisionFlags.None;
            Vector3 side = new Vector3(motion.x, 0f, motion.z);
            float length = side.magnitude;
            if (length > 0)
            {
                Shape(out Vector3 a, out Vector3 b, out _, out float r);
                Vector3 d = side / length;
                float free = length;
                foreach (Vector3 from in new[] { a, (a + b) * 0.5f, b })
                {
                    float hit = Cast(from, d, length + r);
                    if (hit >= 0 && hit - r < free) { free = Math.Max(0f, hit - r); flags = CollisionFlags.Sides; }
                }
                t.position += d * free;
            }
            Vector3 middle = t.TransformPoint(center);
            t.position += Vector3.up * motion.y;
            // Upward motion is applied without any collision test, so CollisionFlags.Above is
            // never returned, whereas Unity's controller stops at ceilings and reports Above.
            if (motion.y > 0) return flags;
            float drop = middle.y - Bottom.y;
            float ground = Cast(middle, Vector3.down, drop + Skin);
            if (ground < 0) return flags;
            t.position += Vector3.up * (drop + Skin - ground);
            return flags | CollisionFlags.Below;
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public Rigidbody rigidbody => collider?.attachedRigidbody;
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Vector3 relativeVelocity { get; internal set; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
        public float distance { get; internal set; }
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        readonly HashSet<Collider> contacts = new HashSet<Collider>();

        internal void Step(float dt)
        {
            Transform t = transform;
            if (useGravity) velocity += Physics.gravity * dt;
            Vector3 move = velocity * dt;
            var mine = new List<Collider>();
            foreach (Collider c in World.colliders) if (c.Usable && c.attachedRigidbody == this) mine.Add(c);
            var from = mine.ConvertAll(c => c.bounds.center);
            // The body moves the full step and may pass through what it touches, unlike Unity's
            // solver, which resolves contacts and changes velocity. Contacts here only produce the
            // enter messages below.
            t.position += move;
            var now = new HashSet<Collider>();
            for (int i = 0; i < mine.Count; i++)
            {
                Collider c = mine[i];
                float dist = move.magnitude;
                foreach (Collider o in World.colliders.ToArray())
                {
                    if (!o.Usable || o.attachedRigidbody == this || now.Contains(o)) continue;
                    bool touch = Physics.Overlap(c, o);
                    if (!touch && dist > 1e-6f) { float h = o.Raycast(from[i], move / dist, out _); touch = h >= 0 && h <= dist; }
                    if (!touch) continue;
                    now.Add(o);
                    if (contacts.Contains(o)) continue;
                    GameObject other = o.attachedRigidbody != null ? o.attachedRigidbody.gameObject : o.gameObject;
                    // Only OnTriggerEnter and OnCollisionEnter are sent. Unity also sends the Stay
                    // and Exit messages, and those never occur here.
                    if (c.isTrigger || o.isTrigger)
                    {
                        gameObject.SendMessage("OnTriggerEnter", o, SendMessageOptions.DontRequireReceiver);
                        other.SendMessage("OnTriggerEnter", c, SendMessageOptions.DontRequireReceiver);
                    }
                    else
                    {
                        Vector3 rv = velocity - (o.attachedRigidbody?.velocity ?? Vector3.zero);
                        gameObject.SendMessage("OnCollisionEnter", new Collision { collider = o, relativeVelocity = rv }, SendMessageOptions.DontRequireReceiver);
                        other.SendMessage("OnCollisionEnter", new Collision { collider = c, relativeVelocity = -rv }, SendMessageOptions.DontRequireReceiver);
                    }
                    if (m_destroyed || !m_go.activeInHierarchy) return;
                }
            }
            contacts.Clear();
            contacts.UnionWith(now);
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~4;
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        internal static void Step(float dt)
        {
            if (dt <= 0) return;
            foreach (Rigidbody rb in World.bodies.ToArray())
                if (!rb.m_destroyed && !rb.isKinematic && rb.m_go.activeInHierarchy) rb.Step(dt);
        }
        internal static bool Overlap(Collider a, Collider b)
        {
            a.Shape(out Vector3 p, out _, out _, out _);
            for (int i = 0; i < 6; i++)
            {
                Vector3 q = b.ClosestPoint(p), p2 = a.ClosestPoint(q);
                if ((p2 - q).sqrMagnitude < 1e-8f) return true;
                p = p2;
            }
            return false;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction) => Raycast(origin, direction, out _, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) => Raycast(origin, direction, out _, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) => Raycast(origin, direction, out _, maxDistance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) => Raycast(origin, direction, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) => Raycast(origin, direction, out hitInfo, maxDistance, DefaultRaycastLayers);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            List<RaycastHit> hits = Cast(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default;
            return hits.Count > 0;
        }
        public static bool Raycast(Ray ray) => Raycast(ray.origin, ray.direction);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) => Raycast(ray.origin, ray.direction, out hitInfo);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance);
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) => Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            Cast(origin, direction, maxDistance, layerMask).ToArray();
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) =>
            RaycastAll(ray.origin, ray.direction, maxDistance, layerMask);

        static List<RaycastHit> Cast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 d = direction.normalized;
            if (d == Vector3.zero) return hits;
            List<Collider> all = World.colliders;
            for (int i = 0; i < all.Count; i++)
            {
                Collider c = all[i];
                if ((layerMask & (1 << c.m_go.m_layer)) == 0 || !c.Usable) continue;
                float t = c.Raycast(origin, d, out Vector3 n, maxDistance);
                if (t >= 0 && t <= maxDistance) hits.Add(new RaycastHit { point = origin + d * t, normal = n, distance = t, collider = c });
            }
            // RaycastAll also returns its hits sorted by distance, while Unity leaves their order
            // undefined.
            hits.Sort((x, y) => x.distance.CompareTo(y.distance));
            return hits;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            var result = new List<Collider>();
            List<Collider> all = World.colliders;
            for (int i = 0; i < all.Count; i++)
            {
                Collider c = all[i];
                if ((layerMask & (1 << c.m_go.m_layer)) != 0 && c.Usable && (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius)
                    result.Add(c);
            }
            return result.ToArray();
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float depth { get; set; }
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in World.cameras)
                {
                    if (c.m_destroyed || !c.m_enabled || !c.m_go.activeInHierarchy) continue;
                    if (c.m_go.m_tag == "MainCamera") return c;
                    // If no active camera is tagged MainCamera, the first active enabled camera is
                    // returned, unlike Unity, where Camera.main is null when none is tagged
                    // MainCamera.
                    first ??= c;
                }
                return first;
            }
        }

        // half extents of the view at camera-space depth z
        Vector2 Half(float z)
        {
            float h = orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            return new Vector2(h * aspect, h);
        }
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Transform t = transform;
            Vector3 c = Quaternion.Inverse(t.rotation) * (position - t.position);
            Vector2 h = Half(c.z);
            if (h.y == 0) return new Vector3(0, 0, c.z);
            return new Vector3((c.x / h.x + 1f) * 0.5f * Screen.width, (c.y / h.y + 1f) * 0.5f * Screen.height, c.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector2 h = Half(position.z);
            Vector3 c = new Vector3((position.x / Screen.width * 2f - 1f) * h.x, (position.y / Screen.height * 2f - 1f) * h.y, position.z);
            return transform.position + transform.rotation * c;
        }
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            Vector3 d = orthographic ? transform.forward : o - transform.position;
            return new Ray(o, d);
        }
    }
}
