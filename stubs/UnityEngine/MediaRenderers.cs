// Stand-in for the Unity engine: Renderer, LineRenderer and Light. Nothing is drawn; they keep
// whether they are shown and the line's points.

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    /// <summary>A line through two points.</summary>
    public class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position) { m_positions[index] = position; }
    }

    public class Light : Behaviour
    {
    }
}
