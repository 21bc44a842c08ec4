// Stand-in for Unity's Bounds: an axis-aligned box by center and extents.
namespace UnityEngine
{
    /// <summary>
    /// Unity's Bounds also has size, Encapsulate, Expand and ClosestPoint, which this stub leaves
    /// out.
    /// </summary>
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            extents = size * 0.5f;
        }

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds other)
        {
            Vector3 a = min, b = max, c = other.min, d = other.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }

        public bool Contains(Vector3 point)
        {
            Vector3 a = min, b = max;
            return point.x >= a.x && point.x <= b.x && point.y >= a.y && point.y <= b.y && point.z >= a.z && point.z <= b.z;
        }

        /// <summary>Distance along the ray to where it enters the box; false if it misses or starts inside.</summary>
        public bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            if (Contains(ray.origin))
            {
                return false;
            }
            float tMin = float.NegativeInfinity, tMax = float.PositiveInfinity;
            Vector3 lo = min, hi = max;
            for (int i = 0; i < 3; i++)
            {
                float o = Axis(ray.origin, i), d = Axis(ray.direction, i), l = Axis(lo, i), h = Axis(hi, i);
                if (Mathf.Abs(d) < 1e-8f)
                {
                    if (o < l || o > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (l - o) / d, t2 = (h - o) / d;
                tMin = Mathf.Max(tMin, Mathf.Min(t1, t2));
                tMax = Mathf.Min(tMax, Mathf.Max(t1, t2));
            }
            if (tMax < tMin || tMin < 0f)
            {
                return false;
            }
            distance = tMin;
            return true;
        }

        private static float Axis(Vector3 v, int i)
        {
            return i == 0 ? v.x : i == 1 ? v.y : v.z;
        }
    }
}
