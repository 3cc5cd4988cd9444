// Stand-in for Unity's physics queries: sphere and box colliders, Raycast, OverlapSphere, CheckSphere (no simulation).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public abstract Bounds bounds { get; }
        internal abstract bool Cast(Ray ray, out float distance, out Vector3 normal);
        internal abstract bool Touches(Vector3 point, float radius);
        internal bool Live(int mask) => enabled && !destroyed && gameObject.activeInHierarchy && (mask & (1 << gameObject.layer)) != 0;
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default;
            if (!Cast(ray, out float d, out Vector3 n) || d > distance) return false;
            hitInfo = new RaycastHit { collider = this, distance = d, point = ray.GetPoint(d), normal = n };
            return true;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        Vector3 WorldCenter => transform.TransformPoint(center);
        float WorldRadius { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
        public override Bounds bounds => new Bounds(WorldCenter, Vector3.one * (2 * WorldRadius));
        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 c = WorldCenter, oc = ray.origin - c; float r = WorldRadius;
            float b = Vector3.Dot(oc, ray.direction), q = oc.sqrMagnitude - r * r, disc = b * b - q;
            distance = 0; normal = Vector3.zero;
            if (q <= 0) return false;
            if (disc < 0 || b > 0) return false;
            distance = -b - (float)Math.Sqrt(disc);
            normal = (ray.GetPoint(distance) - c).normalized;
            return true;
        }
        internal override bool Touches(Vector3 point, float r) => (point - WorldCenter).magnitude <= r + WorldRadius;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds
        {
            get
            {
                var b = new Bounds(transform.TransformPoint(center), Vector3.zero);
                for (int i = 0; i < 8; i++)
                    b.Encapsulate(transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) == 0 ? -1 : 1, (i & 2) == 0 ? -1 : 1, (i & 4) == 0 ? -1 : 1))));
                return b;
            }
        }
        internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center, d = transform.InverseTransformPoint(ray.origin + ray.direction) - center - o, h = size * 0.5f;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity; int axis = -1; float sign = 0;
            distance = 0; normal = Vector3.zero;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f) { if (Math.Abs(o[i]) > h[i]) return false; continue; }
                float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
                float s = -1;
                if (t1 > t2) { (t1, t2) = (t2, t1); s = 1; }
                if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            if (tmin < 0 || axis < 0) return false;
            distance = tmin;
            var n = Vector3.zero; n[axis] = sign;
            normal = transform.TransformDirection(n).normalized;
            return true;
        }
        internal override bool Touches(Vector3 point, float r)
        {
            Vector3 p = transform.InverseTransformPoint(point) - center, h = size * 0.5f;
            var q = new Vector3(Mathf.Clamp(p.x, -h.x, h.x), Mathf.Clamp(p.y, -h.y, h.y), Mathf.Clamp(p.z, -h.z, h.z));
            return (transform.TransformPoint(q + center) - point).magnitude <= r;
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2, DefaultRaycastLayers = ~IgnoreRaycastLayer, AllLayers = ~0;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);
        internal static void Reset() => gravity = new Vector3(0, -9.81f, 0);

        static IEnumerable<Collider> All(int mask) =>
            Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Collider>()).Where(c => c.Live(mask)).ToList();

        public static RaycastHit[] RaycastAll(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in All(layerMask)) if (c.Raycast(ray, out var h, distance)) hits.Add(h);
            return hits.OrderBy(h => h.distance).ToArray();
        }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            var hits = RaycastAll(ray, distance, layerMask);
            hitInfo = hits.FirstOrDefault();
            return hits.Length > 0;
        }
        public static bool Raycast(Ray ray, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) => Raycast(ray, out _, distance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(new Ray(origin, direction), out _, distance, layerMask);

        // As in Unity 3/4, OverlapSphere tests the colliders' bounding boxes.
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers) =>
            All(layerMask).Where(c => { var b = c.bounds; var q = Vector3.Max(b.min, Vector3.Min(position, b.max)); return (q - position).magnitude <= radius; }).ToArray();
        public static bool CheckSphere(Vector3 position, float radius, int layerMask = DefaultRaycastLayers) => All(layerMask).Any(c => c.Touches(position, radius));
    }
}
