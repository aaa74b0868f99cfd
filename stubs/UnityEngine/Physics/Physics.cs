// Stand-in for UnityEngine.Physics and RaycastHit: ray and capsule casts, rigidbody steps, trigger events.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Unity's RaycastHit also has a normal and a public distance; in this stub distance is
    /// internal and there is no normal.
    /// </summary>
    public struct RaycastHit
    {
        internal float distance;
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }

        public Transform transform
        {
            get
            {
                if (collider == null) return null;
                var rb = collider.attachedRigidbody;
                return rb != null ? rb.transform : collider.transform;
            }
        }
    }

    public static class Physics
    {
        internal const int DefaultRaycastLayers = ~(1 << 2);
        /// <summary>
        /// Unity's Physics.gravity is a public property that scripts can set; here it is an
        /// internal read-only field fixed at this value.
        /// </summary>
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

        private static HashSet<(Collider, Collider)> s_Pairs = new HashSet<(Collider, Collider)>();

        static Physics()
        {
            EngineLoop.AfterFixedUpdate += Step;
        }

        // Touched by colliders and rigidbodies so that the step is subscribed (once).
        internal static void Hook()
        {
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(new Shape { c = ray.origin }, ray.direction, maxDistance, layerMask, out hitInfo);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool CapsuleCast(Vector3 point1, Vector3 point2, float radius, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var s = new Shape { c = (point1 + point2) * 0.5f, a0 = (point2 - point1) * 0.5f, r = radius };
            return Cast(s, direction, maxDistance, layerMask, out hitInfo);
        }

        // Sweeps the shape along dir (conservative advancement); the nearest collider it meets.
        // As in Unity, colliders that the shape already overlaps at the start are not reported.
        private static bool Cast(Shape mover, Vector3 dir, float maxDistance, int layerMask, out RaycastHit hit)
        {
            hit = default;
            float len = Shape.Len(dir);
            if (len < 1e-12f) return false;
            dir = dir * (1 / len);
            Vector3 start = mover.c;
            float best = maxDistance;
            foreach (var col in Object.AllLive<Collider>())
            {
                if (!col.Live || (layerMask & (1 << col.gameObject.layer)) == 0 || !col.GetShape(out var s)) continue;
                // Cull by the bounding sphere of both shapes together.
                Vector3 oc = start - s.c;
                float R = mover.Bound + s.Bound, b = Shape.Dot(oc, dir), c = Shape.Dot(oc, oc) - R * R;
                if (c > 0 && (b > 0 || b * b < c)) continue;
                float root = System.MathF.Sqrt(b * b - c), t = c > 0 ? -b - root : 0, end = System.MathF.Min(best, -b + root);
                for (int i = 0; i < 200 && t <= end; i++)
                {
                    mover.c = start + dir * t;
                    float gap = Shape.Gap(mover, s, 1e-4f, out var p);
                    if (gap < 1e-4f)
                    {
                        if (i > 0 || t > 0)
                        {
                            best = t;
                            hit = new RaycastHit { collider = col, point = p, distance = t };
                        }
                        break;
                    }
                    t += gap;
                }
            }
            return hit.collider != null;
        }

        // Called when a collider is disabled, deactivated or destroyed: its pairs end without an
        // exit event, and it enters anew once it is back and overlapping.
        internal static void Forget(Collider col)
        {
            s_Pairs.RemoveWhere(p => ReferenceEquals(p.Item1, col) || ReferenceEquals(p.Item2, col));
        }

        private static void Step()
        {
            float dt = Time.fixedDeltaTime;
            foreach (var rb in new List<Rigidbody>(Object.AllLive<Rigidbody>()))
            {
                if (rb != null && rb.gameObject.activeInHierarchy) rb.Move(dt);
            }

            var cols = new List<(Collider col, Shape s, Rigidbody rb)>();
            foreach (var col in Object.AllLive<Collider>())
            {
                if (col.Live && col.GetShape(out var s)) cols.Add((col, s, col.attachedRigidbody));
            }
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < cols.Count; i++)
            {
                for (int j = i + 1; j < cols.Count; j++)
                {
                    var (a, b) = (cols[i], cols[j]);
                    if (!(a.col.isTrigger || b.col.isTrigger) || (a.rb == null && b.rb == null) || a.rb == b.rb) continue;
                    if (Shape.Len(a.s.c - b.s.c) > a.s.Bound + b.s.Bound) continue;
                    if (Shape.Gap(a.s, b.s, 1e-3f, out _) <= 1e-3f)
                    {
                        now.Add(a.col.GetInstanceID() < b.col.GetInstanceID() ? (a.col, b.col) : (b.col, a.col));
                    }
                }
            }
            var before = s_Pairs;
            s_Pairs = now;
            foreach (var p in before)
            {
                if (!now.Contains(p) && p.Item1.Live && p.Item2.Live) Both(p, "OnTriggerExit");
            }
            foreach (var p in new List<(Collider, Collider)>(now))
            {
                // A callback may have ended this pair already (a collider disabled or destroyed).
                if (s_Pairs.Contains(p)) Both(p, before.Contains(p) ? "OnTriggerStay" : "OnTriggerEnter");
            }
        }

        private static void Both((Collider, Collider) p, string message)
        {
            Send(p.Item1, message, p.Item2);
            Send(p.Item2, message, p.Item1);
        }

        // To the collider's object and, when elsewhere, to its rigidbody's object.
        private static void Send(Collider self, string message, Collider other)
        {
            if (self == null) return;
            var go = self.gameObject;
            go.SendMessage(message, other);
            var rb = self.attachedRigidbody;
            if (rb != null && rb.gameObject != go) rb.gameObject.SendMessage(message, other);
        }
    }
}
