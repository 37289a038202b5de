// Stand-in for the Unity engine: the transform hierarchy (Transform, RectTransform).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_parent;
        [NonSerialized] internal List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition = Vector3.zero;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        public Transform() { }

        // --- hierarchy ---
        public Transform parent { get { return m_parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_parent != null) t = t.m_parent; return t; } }
        public int childCount { get { return m_children.Count; } }
        public Transform GetChild(int index) { return m_children[index]; }
        public IEnumerator GetEnumerator() { return m_children.ToArray().GetEnumerator(); }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            Vector3 pos = position; Quaternion rot = rotation; Vector3 scale = lossyScale;
            Engine.SetParentRaw(this, p);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            Engine.Refresh(m_gameObject);
        }
        static float Div(float a, float b) { return b == 0f ? a : a / b; }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is in this stub, whereas Unity's SetSiblingIndex
            // also reorders a root object among the other roots of its scene.
            if (m_parent == null) return;
            m_parent.m_children.Remove(this);
            m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
        }
        public void SetAsLastSibling() { if (m_parent != null) SetSiblingIndex(m_parent.m_children.Count); }

        /// <summary>A child (active or not) by name or by path "a/b".</summary>
        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (var c in t.m_children) if (!c.m_destroyed && c.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        // --- local values ---
        public Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }
        public Quaternion localRotation { get { return m_localRotation; } set { m_localRotation = value; } }
        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }
        public Vector3 localEulerAngles { get { return m_localRotation.eulerAngles; } set { m_localRotation = Quaternion.Euler(value); } }

        // --- world values ---
        public Vector3 position
        {
            get { return m_parent != null ? m_parent.TransformPoint(m_localPosition) : m_localPosition; }
            set { m_localPosition = m_parent != null ? m_parent.InverseTransformPoint(value) : value; }
        }
        public Quaternion rotation
        {
            get { return m_parent != null ? m_parent.rotation * m_localRotation : m_localRotation; }
            set { m_localRotation = m_parent != null ? Quaternion.Inverse(m_parent.rotation) * value : value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_parent != null ? Vector3.Scale(m_parent.lossyScale, m_localScale) : m_localScale; } }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                var m = Matrix4x4.TRS(m_localPosition, m_localRotation, m_localScale);
                return m_parent != null ? m_parent.localToWorldMatrix * m : m;
            }
        }
        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                var inv = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Div(1f, m_localScale.x), Div(1f, m_localScale.y), Div(1f, m_localScale.z)))
                    * Matrix4x4.TRS(Vector3.zero, Quaternion.Inverse(m_localRotation), Vector3.one)
                    * Matrix4x4.TRS(-m_localPosition, Quaternion.identity, Vector3.one);
                return m_parent != null ? inv * m_parent.worldToLocalMatrix : inv;
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = m_localPosition + m_localRotation * Vector3.Scale(m_localScale, p);
            return m_parent != null ? m_parent.TransformPoint(local) : local;
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (m_parent != null) p = m_parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_localRotation) * (p - m_localPosition);
            return new Vector3(Div(v.x, m_localScale.x), Div(v.y, m_localScale.y), Div(v.z, m_localScale.z));
        }

        // --- movement ---
        // along and around the object's own axes (Space.Self, the only space there is)
        public void Translate(Vector3 translation, Space relativeTo) { position += rotation * translation; }
        public void Rotate(Vector3 eulers) { m_localRotation = m_localRotation * Quaternion.Euler(eulers); }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z)); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    /// <summary>A UI transform: a rectangle placed relative to its parent's rectangle.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        /// <summary>The pivot's offset from the anchors (kept as the local x, y).</summary>
        public Vector2 anchoredPosition
        {
            // Unity's localPosition also includes where the anchors sit in the parent's rectangle
            // relative to its pivot, so there the two values differ unless the anchors meet at
            // that pivot; in this stub they are always the same numbers.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        Vector2 ParentSize()
        {
            var p = m_parent as RectTransform;
            return p != null ? p.rect.size : new Vector2(Screen.width, Screen.height);
        }

        public Rect rect
        {
            get
            {
                var ps = ParentSize();
                var size = new Vector2(ps.x * (anchorMax.x - anchorMin.x) + sizeDelta.x, ps.y * (anchorMax.y - anchorMin.y) + sizeDelta.y);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
