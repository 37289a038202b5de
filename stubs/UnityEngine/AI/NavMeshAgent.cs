// Stand-in for the Unity engine: UnityEngine.AI.NavMeshAgent. There is no navigation mesh; the
// agent walks straight toward its destination at its speed each frame, stopping within
// stoppingDistance, and turns its transform to face the way it walks when updateRotation is on.
using System;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        public float stoppingDistance;
        public bool updateRotation = true;
        Vector3 m_destination;
        bool m_hasPath;

        /// <summary>Only an active, enabled agent takes a destination, as on the engine.</summary>
        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled) return false;
            m_destination = target;
            m_hasPath = true;
            return true;
        }

        internal override void EngineUpdate()
        {
            if (!m_hasPath) return;
            Vector3 to = m_destination - transform.position;
            float dist = to.magnitude;
            float step = Math.Min(speed * Time.deltaTime, dist - stoppingDistance);
            if (step <= 0f || dist <= 0f) return;
            Vector3 dir = to / dist;
            transform.position += dir * step;
            Vector3 flat = new Vector3(dir.x, 0f, dir.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
        }
    }
}
