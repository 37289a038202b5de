// Stand-in for the Unity engine: colliders (Collider, BoxCollider, SphereCollider),
// each giving the world axis-aligned box of its shape for Physics.Raycast.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        // The shape in the object's own space: centre and half size along its local axes (unscaled).
        internal virtual void LocalBox(out Vector3 center, out Vector3 half) { center = Vector3.zero; half = Vector3.zero; }

        // World box: the local box scaled, rotated and moved by the transform, then boxed on the world axes.
        public Bounds bounds
        {
            get
            {
                Vector3 c, h;
                LocalBox(out c, out h);
                Vector3 s = transform.lossyScale;
                Quaternion q = transform.rotation;
                Vector3 hs = new Vector3(Math.Abs(h.x * s.x), Math.Abs(h.y * s.y), Math.Abs(h.z * s.z));
                Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
                Vector3 ext = new Vector3(
                    Math.Abs(ax.x) * hs.x + Math.Abs(ay.x) * hs.y + Math.Abs(az.x) * hs.z,
                    Math.Abs(ax.y) * hs.x + Math.Abs(ay.y) * hs.y + Math.Abs(az.y) * hs.z,
                    Math.Abs(ax.z) * hs.x + Math.Abs(ay.z) * hs.y + Math.Abs(az.z) * hs.z);
                Bounds b = new Bounds();
                b.center = transform.position + q * Vector3.Scale(c, s);
                b.extents = ext;
                return b;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 c, out Vector3 half) { c = center; half = size * 0.5f; }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public float radius = 0.5f;

        internal override void LocalBox(out Vector3 c, out Vector3 half)
        {
            // A sphere stays round under uneven scale: its radius follows the largest axis.
            Vector3 s = transform.lossyScale;
            float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            c = center;
            half = new Vector3(SafeDiv(radius * k, s.x), SafeDiv(radius * k, s.y), SafeDiv(radius * k, s.z));
        }

        static float SafeDiv(float a, float b) { return b == 0f ? 0f : a / Math.Abs(b); }
    }
}
