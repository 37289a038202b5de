// Stand-in for the Unity engine: rectangles (Rect), boxes (Bounds), rays (Ray), layers (LayerMask), Space.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only Self exists here, with value 0. Unity's Space also has World, which is 0, and there
    /// Self is 1.
    /// </summary>
    public enum Space { Self }

    public struct Rect
    {
        public float x;
        public float y;
        public float width;
        public float height;

        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public Rect(Vector2 position, Vector2 size) : this(position.x, position.y, size.x, size.y) { }

        public Vector2 size { get { return new Vector2(width, height); } }
        public float xMin { get { return x; } }
        public float yMin { get { return y; } }
        public float yMax { get { return y + height; } }
    }

    // An axis-aligned box.
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }

        // Slab test: true when the ray meets the box, with the distance along the ray (0 when it starts inside).
        public bool IntersectRay(Ray ray, out float distance)
        {
            distance = 0f;
            float tmin = 0f, tmax = float.PositiveInfinity;
            Vector3 lo = min, hi = max, o = ray.origin, d = ray.direction;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-12f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                if (t1 > t2) { float t = t1; t1 = t2; t2 = t; }
                if (t1 > tmin) tmin = t1;
                if (t2 < tmax) tmax = t2;
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public struct Ray
    {
        Vector3 m_origin;
        Vector3 m_direction;

        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

        public Vector3 origin { get { return m_origin; } set { m_origin = value; } }
        public Vector3 direction { get { return m_direction; } set { m_direction = value.normalized; } }
        public Vector3 GetPoint(float distance) { return m_origin + m_direction * distance; }
    }

    public struct LayerMask
    {
        // The game's own layers, numbered from 8 (objects are on layer 0 unless set).
        static readonly string[] s_names = { "Structure", "Floor", "EnemyHead", "EnemyBody", "Soldier" };

        public static int NameToLayer(string layerName)
        {
            // Unity's built-in layer names, such as "Default", give -1 in this stub, whereas Unity
            // maps them to their layers, for example Default to 0.
            int i = Array.IndexOf(s_names, layerName);
            return i < 0 ? -1 : 8 + i;
        }
    }
}
