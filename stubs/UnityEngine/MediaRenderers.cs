// Stand-in for the Unity engine: Renderer, LineRenderer and Light. Nothing is drawn; they keep
// whether they are shown and the line's points.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_enabled = true;

        public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
        internal override bool IsEnabledForEngine { get { return m_enabled; } }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[2];

        public int positionCount
        {
            get { return m_positions.Length; }
            set { Array.Resize(ref m_positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_positions[index]; }
    }

    public class Light : Behaviour
    {
    }
}
