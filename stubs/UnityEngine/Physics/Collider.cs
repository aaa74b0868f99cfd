// Stand-in for UnityEngine's Collider, BoxCollider, SphereCollider, CapsuleCollider and MeshCollider.
namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;
        public bool isTrigger;

        static Collider() => Physics.Hook();

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                m_Enabled = value;
                if (!value) Physics.Forget(this);
            }
        }

        internal bool Live => this != null && m_Enabled && gameObject.activeInHierarchy;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                {
                    var rb = t.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal override void Internal_OnDisable() => Physics.Forget(this);
        internal override void Internal_OnDestroy() => Physics.Forget(this);

        // The shape in world space; false for a collider that has none (a MeshCollider).
        internal virtual bool GetShape(out Shape s)
        {
            s = default;
            return false;
        }

        private protected Shape Around(Vector3 center)
        {
            return new Shape { c = transform.position + transform.TransformVector(center) };
        }

        private protected Vector3 Axis(int i, float len)
        {
            return transform.TransformVector(new Vector3(i == 0 ? len : 0, i == 1 ? len : 0, i == 2 ? len : 0));
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal override bool GetShape(out Shape s)
        {
            s = Around(center);
            s.a0 = Axis(0, size.x / 2);
            s.a1 = Axis(1, size.y / 2);
            s.a2 = Axis(2, size.z / 2);
            return true;
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override bool GetShape(out Shape s)
        {
            s = Around(center);
            s.r = radius * System.MathF.Max(Shape.Len(Axis(0, 1)), System.MathF.Max(Shape.Len(Axis(1, 1)), Shape.Len(Axis(2, 1))));
            return true;
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;

        internal override bool GetShape(out Shape s)
        {
            s = Around(center);
            var axis = Axis(direction, 1);
            float along = Shape.Len(axis);
            s.r = radius * System.MathF.Max(Shape.Len(Axis((direction + 1) % 3, 1)), Shape.Len(Axis((direction + 2) % 3, 1)));
            float half = height * along / 2 - s.r;
            if (half > 0) s.a0 = axis * (half / along);
            return true;
        }
    }

    // Without a mesh (none is ever loaded here) it hits nothing.
    public class MeshCollider : Collider
    {
    }

    // A convex core (a point, a segment or a box: centre plus up to three orthogonal half-axes)
    // grown by a radius.
    internal struct Shape
    {
        internal Vector3 c, a0, a1, a2;
        internal float r;

        internal float Bound => System.MathF.Sqrt(Dot(a0, a0) + Dot(a1, a1) + Dot(a2, a2)) + r;

        internal static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

        internal static float Len(Vector3 a) => System.MathF.Sqrt(Dot(a, a));

        // The nearest point of the core.
        internal Vector3 Project(Vector3 p)
        {
            Vector3 d = p - c;
            return c + Along(a0, d) + Along(a1, d) + Along(a2, d);
        }

        private static Vector3 Along(Vector3 a, Vector3 d)
        {
            float l = Dot(a, a);
            return l < 1e-12f ? Vector3.zero : a * System.Math.Clamp(Dot(a, d) / l, -1f, 1f);
        }

        // The gap between two shapes (<= 0 when they touch), by alternating projection between
        // the cores; stops early once the gap is at most `enough`. `onB` is B's surface point
        // nearest to A.
        internal static float Gap(in Shape A, in Shape B, float enough, out Vector3 onB)
        {
            Vector3 a = A.c, b = B.Project(a);
            float d = float.MaxValue;
            for (int i = 0; i < 100; i++)
            {
                a = A.Project(b);
                var nb = B.Project(a);
                float nd = Len(a - nb);
                bool still = d - nd < 1e-6f;
                b = nb;
                d = nd;
                if (d - A.r - B.r <= enough || still) break;
            }
            onB = d > 1e-6f ? b + (a - b) * (B.r / d) : b;
            return d - A.r - B.r;
        }
    }
}
