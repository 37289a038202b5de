// Stand-in for the Unity engine: ray casts (Physics, RaycastHit) against the colliders' world boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct RaycastHit
    {
        internal Collider m_collider;

        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get { return m_collider; } }
    }

    public static class Physics
    {
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        // Nearest enabled collider of an active object whose layer is in layerMask and whose box the
        // ray enters within maxDistance. A box holding the ray's origin is not hit, as its surface
        // faces away from the ray.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity,
            int layerMask = ~0)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || !c.gameObject.activeInHierarchy) continue;
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                float d;
                if (b.Contains(ray.origin) || !b.IntersectRay(ray, out d)) continue;
                if (d > maxDistance || (found && d >= hitInfo.distance)) continue;
                found = true;
                hitInfo.m_collider = c;
                hitInfo.distance = d;
                hitInfo.point = ray.GetPoint(d);
                hitInfo.normal = FaceNormal(b, hitInfo.point);
            }
            return found;
        }

        // The outward normal of the box face nearest to a point on its surface.
        static Vector3 FaceNormal(Bounds b, Vector3 p)
        {
            Vector3 rel = p - b.center;
            int axis = 0;
            float best = -1f;
            for (int i = 0; i < 3; i++)
            {
                float e = b.extents[i] > 0f ? Math.Abs(rel[i]) / b.extents[i] : 0f;
                if (e > best) { best = e; axis = i; }
            }
            Vector3 n = Vector3.zero;
            n[axis] = rel[axis] >= 0f ? 1f : -1f;
            return n;
        }
    }
}
