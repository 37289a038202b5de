// Stand-in for the Unity engine: the screen (Screen) and perspective cameras (Camera) that map
// world points to the screen and screen points to rays.
using System;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;      // vertical, degrees
        public float nearClipPlane = 0.3f;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);   // part of the screen drawn to, in 0..1

        // The first enabled camera tagged "MainCamera", or else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera c in Object.FindObjectsOfType<Camera>())
                {
                    if (!c.isActiveAndEnabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (first == null) first = c;
                }
                return first;
            }
        }

        public int pixelWidth { get { return (int)Math.Round(rect.width * Screen.width); } }
        public int pixelHeight { get { return (int)Math.Round(rect.height * Screen.height); } }
        public float aspect { get { return pixelHeight > 0 ? (float)pixelWidth / pixelHeight : 1f; } }

        float TanHalf { get { return (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); } }

        // x, y in 0..1 across the camera's view; z is the distance in front of the camera.
        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float z = Math.Abs(p.z) < 1e-6f ? (p.z < 0f ? -1e-6f : 1e-6f) : p.z;
            float t = TanHalf;
            return new Vector3(0.5f + 0.5f * p.x / (z * t * aspect), 0.5f + 0.5f * p.y / (z * t), p.z);
        }

        // Pixels from the screen's bottom-left corner; z as for the viewport.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = WorldToViewportPoint(position);
            return new Vector3(rect.x * Screen.width + v.x * pixelWidth, rect.y * Screen.height + v.y * pixelHeight, v.z);
        }

        // A ray from the near plane through a screen pixel (z of the point is ignored).
        public Ray ScreenPointToRay(Vector3 position)
        {
            float vx = (position.x - rect.x * Screen.width) / pixelWidth;
            float vy = (position.y - rect.y * Screen.height) / pixelHeight;
            float t = TanHalf;
            Vector3 local = new Vector3((vx * 2f - 1f) * t * aspect, (vy * 2f - 1f) * t, 1f);
            Quaternion q = transform.rotation;
            return new Ray(transform.position + q * (local * nearClipPlane), q * local);
        }
    }
}
