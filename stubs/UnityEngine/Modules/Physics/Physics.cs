// Stand-in for Unity: UnityEngine.Physics. Nothing is simulated; queries are real against the enabled
// colliders of active GameObjects: rays (Raycast, RaycastAll, RaycastNonAlloc, Linecast) hit boxes, spheres,
// capsules and mesh triangles; sphere/box casts and overlaps use the colliders' world bounds. Layer masks
// (GameObject.layer) and triggers (QueryTriggerInteraction, queriesHitTriggers) are honoured; IgnoreCollision is kept.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum QueryTriggerInteraction { UseGlobal = 0, Ignore = 1, Collide = 2 }

    public class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
        public const int AllLayers = ~0;

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool queriesHitTriggers { get; set; } = true;
        public static bool queriesHitBackfaces { get; set; }

        static readonly HashSet<(int, int)> s_IgnoredPairs = new HashSet<(int, int)>();

        // ---- collider set ----

        static List<Collider> Candidates(int layerMask, QueryTriggerInteraction qti)
        {
            bool triggers = qti == QueryTriggerInteraction.Collide || (qti == QueryTriggerInteraction.UseGlobal && queriesHitTriggers);
            List<Collider> r = new List<Collider>();
            foreach (Object o in EngineRuntime.FindObjectsOfType(typeof(Collider), false))
            {
                Collider c = (Collider)o;
                if (!c.IsQueryable) continue;
                if (c.isTrigger && !triggers) continue;
                int layer = c.gameObject.layer;
                if (((1 << layer) & layerMask) == 0) continue;
                r.Add(c);
            }
            return r;
        }

        static List<RaycastHit> CastRay(Vector3 origin, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction qti, bool all)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f || float.IsNaN(maxDistance) || maxDistance < 0f) return hits;
            Vector3 d = direction.normalized;
            foreach (Collider c in Candidates(layerMask, qti))
            {
                if (c.RaycastShape(origin, d, maxDistance, out RaycastHit h))
                {
                    h.m_Collider = c;
                    hits.Add(h);
                }
            }
            // Hits are always sorted nearest first here, so RaycastAll and RaycastNonAlloc return
            // the same order; Unity gives their results in no set order.
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            if (!all && hits.Count > 1) hits.RemoveRange(1, hits.Count - 1);
            return hits;
        }

        // ---- Raycast ----

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastRay(origin, direction, maxDistance, layerMask, queryTriggerInteraction, false).Count > 0;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            List<RaycastHit> h = CastRay(origin, direction, maxDistance, layerMask, queryTriggerInteraction, false);
            hitInfo = h.Count > 0 ? h[0] : default;
            return h.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return CastRay(origin, direction, maxDistance, layerMask, queryTriggerInteraction, true).ToArray();
        }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return RaycastAll(ray.origin, ray.direction, maxDistance, layerMask, queryTriggerInteraction);
        }

        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(CastRay(origin, direction, maxDistance, layerMask, queryTriggerInteraction, true), results);
        }

        static int Fill(List<RaycastHit> hits, RaycastHit[] results)
        {
            if (results == null) return 0;
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Vector3 d = end - start;
            return Raycast(start, d, out hitInfo, d.magnitude, layerMask, queryTriggerInteraction);
        }

        // ---- sweeps (against world bounds grown by the swept shape) ----

        // includeStartOverlaps: the NonAlloc/All sweeps report shapes overlapping at the start (distance 0, point zero,
        // normal against the sweep); the single casts skip them, as Unity does.
        static List<RaycastHit> Sweep(Vector3 origin, Vector3 halfExtents, Vector3 direction, float maxDistance, int layerMask, QueryTriggerInteraction qti, bool includeStartOverlaps)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            if (direction.sqrMagnitude < 1e-12f || maxDistance < 0f) return hits;
            Vector3 d = direction.normalized;
            Bounds start = new Bounds(origin, halfExtents * 2f);
            foreach (Collider c in Candidates(layerMask, qti))
            {
                Bounds b = c.WorldBounds();
                if (b.Intersects(start))
                {
                    if (!includeStartOverlaps) continue;
                    RaycastHit h0 = default;
                    h0.m_Collider = c;
                    h0.m_Normal = -d;
                    hits.Add(h0);
                    continue;
                }
                Bounds grown = new Bounds(b.center, b.size + halfExtents * 2f);
                if (!Collider.RayAabb(origin, d, grown.min, grown.max, out float t, out Vector3 n) || t > maxDistance) continue;
                RaycastHit h = default;
                h.m_Collider = c;
                h.m_Distance = t;
                h.m_Normal = n;
                Vector3 centerAtHit = origin + d * t;
                h.m_Point = b.ClosestPoint(centerAtHit);
                hits.Add(h);
            }
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        public static bool SphereCast(Vector3 origin, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            // The sphere is swept as a cube with a half-size of radius, against the collider's
            // world box. A hit can therefore come sooner here than in Unity, which sweeps a true
            // sphere against the collider's real shape.
            List<RaycastHit> h = Sweep(origin, Vector3.one * radius, direction, maxDistance, layerMask, queryTriggerInteraction, false);
            hitInfo = h.Count > 0 ? h[0] : default;
            return h.Count > 0;
        }

        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Sweep(origin, Vector3.one * radius, direction, maxDistance, layerMask, queryTriggerInteraction, true), results);
        }

        static Vector3 OrientedHalfExtents(Vector3 halfExtents, Quaternion orientation)
        {
            return Collider.TransformBoundsExtents(halfExtents, orientation);
        }

        public static int BoxCastNonAlloc(Vector3 center, Vector3 halfExtents, Vector3 direction, RaycastHit[] results, Quaternion orientation = default, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return Fill(Sweep(center, OrientedHalfExtents(halfExtents, orientation), direction, maxDistance, layerMask, queryTriggerInteraction, true), results);
        }

        // ---- overlaps ----

        static List<Collider> OverlapBounds(Func<Collider, bool> test, int layerMask, QueryTriggerInteraction qti)
        {
            List<Collider> r = new List<Collider>();
            foreach (Collider c in Candidates(layerMask, qti))
                if (test(c)) r.Add(c);
            return r;
        }

        static bool SphereTouches(Collider c, Vector3 position, float radius)
        {
            Vector3 q = c.ClosestPoint(position);
            return (q - position).sqrMagnitude <= radius * radius;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            return OverlapBounds(c => SphereTouches(c, position, radius), layerMask, queryTriggerInteraction).ToArray();
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation = default, int layerMask = AllLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            Bounds box = new Bounds(center, OrientedHalfExtents(halfExtents, orientation) * 2f);
            return OverlapBounds(c => c.WorldBounds().Intersects(box), layerMask, queryTriggerInteraction).ToArray();
        }

        // ---- collision filtering (kept) ----

        static (int, int) Pair(Collider a, Collider b)
        {
            int x = a.GetInstanceID(), y = b.GetInstanceID();
            return x < y ? (x, y) : (y, x);
        }

        public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
        {
            if (collider1 == null || collider2 == null) return;
            if (ignore) s_IgnoredPairs.Add(Pair(collider1, collider2));
            else s_IgnoredPairs.Remove(Pair(collider1, collider2));
        }

    }
}
