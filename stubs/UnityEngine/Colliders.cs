// Stand-in for UnityEngine (Unity engine): Collider, BoxCollider, CapsuleCollider. Real ray tests and world bounds; no physics.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        private bool Live { get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>World-space box around the collider; empty (all zero) when disabled or inactive.</summary>
        public Bounds bounds { get { return Live ? WorldBounds() : new Bounds(); } }

        /// <summary>
        /// Casts the ray against this collider only. A ray that starts inside the collider, or a disabled or
        /// inactive collider, gives no hit.
        /// </summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            if (!Live || ray.direction.sqrMagnitude == 0f) return false;
            float distance;
            Vector3 normal;
            if (!Intersect(ray, out distance, out normal) || distance > maxDistance) return false;
            hitInfo.point = ray.GetPoint(distance);
            hitInfo.normal = normal;
            hitInfo.distance = distance;
            hitInfo.collider = this;
            return true;
        }

        public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

        /// <summary>Entry distance along the (normalized) ray and the world normal there.</summary>
        internal virtual bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            return false;
        }

        internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

        protected static float MaxAbs(float a, float b) { return Math.Max(Math.Abs(a), Math.Abs(b)); }
    }

    /// <summary>A box given in the object's local space, moved, turned and scaled with its transform.</summary>
    public class BoxCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private Vector3 m_Size = Vector3.one;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public Vector3 size { get { return m_Size; } set { m_Size = value; } }
        public Vector3 extents { get { return m_Size * 0.5f; } set { m_Size = value * 2f; } }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            // The test runs in local space: the map is affine, so the ray parameter is the same in both spaces.
            Matrix4x4 toLocal = transform.worldToLocalMatrix;
            Vector3 o = toLocal.MultiplyPoint3x4(ray.origin);
            Vector3 d = toLocal.MultiplyVector(ray.direction);
            Vector3 half = new Vector3(Math.Abs(m_Size.x), Math.Abs(m_Size.y), Math.Abs(m_Size.z)) * 0.5f;
            float tEnter, tExit;
            int axis;
            if (!Bounds.Slab(o, d, m_Center - half, m_Center + half, out tEnter, out tExit, out axis)) return false;
            if (tEnter < 0f || axis < 0) return false; // starts inside or behind
            distance = tEnter;
            Vector3 n = Vector3.zero;
            n[axis] = d[axis] > 0f ? -1f : 1f;
            // Normals go through the inverse transpose of the local-to-world map.
            normal = toLocal.transpose.MultiplyVector(n).normalized;
            return true;
        }

        internal override Bounds WorldBounds()
        {
            Matrix4x4 toWorld = transform.localToWorldMatrix;
            Vector3 half = m_Size * 0.5f;
            Bounds b = new Bounds(toWorld.MultiplyPoint3x4(m_Center), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = m_Center + new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
                b.Encapsulate(toWorld.MultiplyPoint3x4(corner));
            }
            return b;
        }
    }

    /// <summary>
    /// A capsule along the local x (0), y (1) or z (2) axis. The radius scales with the larger of the two other
    /// axes' scales and the height with the axis' scale, so it stays a true capsule in world space.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        private Vector3 m_Center = Vector3.zero;
        private float m_Radius = 0.5f;
        private float m_Height = 2f;
        private int m_Direction = 1;

        public Vector3 center { get { return m_Center; } set { m_Center = value; } }
        public float radius { get { return m_Radius; } set { m_Radius = value; } }
        public float height { get { return m_Height; } set { m_Height = value; } }
        public int direction { get { return m_Direction; } set { m_Direction = value; } }

        /// <summary>The end points of the inner segment and the radius, in world space.</summary>
        private void WorldShape(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 s = transform.lossyScale;
            int axis = Mathf.Clamp(m_Direction, 0, 2);
            float axisScale = Math.Abs(s[axis]);
            float radiusScale = axis == 0 ? MaxAbs(s.y, s.z) : axis == 1 ? MaxAbs(s.x, s.z) : MaxAbs(s.x, s.y);
            r = Math.Abs(m_Radius) * radiusScale;
            float halfSegment = Math.Max(Math.Abs(m_Height) * axisScale * 0.5f - r, 0f);
            Vector3 localAxis = Vector3.zero;
            localAxis[axis] = 1f;
            Vector3 worldAxis = transform.rotation * localAxis;
            Vector3 c = transform.TransformPoint(m_Center);
            a = c - worldAxis * halfSegment;
            b = c + worldAxis * halfSegment;
        }

        internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
        {
            distance = 0f;
            normal = Vector3.zero;
            Vector3 a, b;
            float r;
            WorldShape(out a, out b, out r);
            if (r <= 0f) return false;
            Vector3 o = ray.origin, d = ray.direction;
            if (SegmentDistanceSqr(o, a, b) <= r * r) return false; // starts inside

            float best = float.PositiveInfinity;
            Vector3 ab = b - a;
            float len = ab.magnitude;
            if (len > 1e-6f)
            {
                // Side of the cylinder: solve |(o + t d - a) x axis|^2 = r^2.
                Vector3 axis = ab / len;
                Vector3 ao = o - a;
                Vector3 dPerp = d - axis * Vector3.Dot(d, axis);
                Vector3 oPerp = ao - axis * Vector3.Dot(ao, axis);
                float qa = Vector3.Dot(dPerp, dPerp), qb = 2f * Vector3.Dot(dPerp, oPerp), qc = Vector3.Dot(oPerp, oPerp) - r * r;
                float t;
                if (qa > 1e-12f && SmallestRoot(qa, qb, qc, out t))
                {
                    float along = Vector3.Dot(ao + d * t, axis);
                    if (along >= 0f && along <= len) best = t;
                }
            }
            float ts;
            if (SphereHit(o, d, a, r, out ts) && ts < best) best = ts;
            if (SphereHit(o, d, b, r, out ts) && ts < best) best = ts;
            if (float.IsPositiveInfinity(best)) return false;
            distance = best;
            Vector3 p = o + d * best;
            normal = (p - ClosestOnSegment(p, a, b)).normalized;
            return true;
        }

        internal override Bounds WorldBounds()
        {
            Vector3 a, b;
            float r;
            WorldShape(out a, out b, out r);
            Bounds bounds = new Bounds(a, Vector3.one * (2f * r));
            bounds.Encapsulate(new Bounds(b, Vector3.one * (2f * r)));
            return bounds;
        }

        private static bool SphereHit(Vector3 o, Vector3 d, Vector3 c, float r, out float t)
        {
            Vector3 oc = o - c;
            return SmallestRoot(Vector3.Dot(d, d), 2f * Vector3.Dot(d, oc), Vector3.Dot(oc, oc) - r * r, out t);
        }

        /// <summary>The smaller non-negative root of qa t^2 + qb t + qc = 0.</summary>
        private static bool SmallestRoot(float qa, float qb, float qc, out float t)
        {
            t = 0f;
            double disc = (double)qb * qb - 4.0 * qa * qc;
            if (disc < 0.0) return false;
            double sq = Math.Sqrt(disc);
            double t0 = (-qb - sq) / (2.0 * qa), t1 = (-qb + sq) / (2.0 * qa);
            if (t0 >= 0.0) { t = (float)t0; return true; }
            if (t1 >= 0.0) { t = (float)t1; return true; }
            return false;
        }

        private static Vector3 ClosestOnSegment(Vector3 p, Vector3 a, Vector3 b)
        {
            Vector3 ab = b - a;
            float l2 = Vector3.Dot(ab, ab);
            if (l2 < 1e-12f) return a;
            return a + ab * Mathf.Clamp01(Vector3.Dot(p - a, ab) / l2);
        }

        private static float SegmentDistanceSqr(Vector3 p, Vector3 a, Vector3 b) { return (p - ClosestOnSegment(p, a, b)).sqrMagnitude; }
    }
}
