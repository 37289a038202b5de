// Stand-in for the Unity engine: a body (Rigidbody) that moves its transform by its velocity and
// gravity, and turns it by its angular velocity, once a frame. Collisions are not simulated.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        // A force acts for one physics step, as the engine applies it.
        const float ForceStep = 0.02f;
        const float MaxAngularVelocity = 7f;

        public Vector3 velocity;
        public Vector3 angularVelocity;   // radians per second, world axes
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        public void AddRelativeForce(float x, float y, float z)
        {
            if (isKinematic) return;
            velocity += transform.rotation * new Vector3(x, y, z) * (ForceStep / mass);
        }

        // Taken as a unit inertia per unit mass.
        public void AddRelativeTorque(float x, float y, float z)
        {
            if (isKinematic) return;
            Vector3 w = angularVelocity + transform.rotation * new Vector3(x, y, z) * (ForceStep / mass);
            if (w.magnitude > MaxAngularVelocity) w = w.normalized * MaxAngularVelocity;
            angularVelocity = w;
        }

        internal override void EngineUpdate()
        {
            if (isKinematic) return;
            float dt = Time.deltaTime;
            if (dt <= 0f) return;
            if (useGravity) velocity += Physics.gravity * dt;
            transform.position += velocity * dt;
            float turn = angularVelocity.magnitude * dt * Mathf.Rad2Deg;
            if (turn > 0f) transform.rotation = Quaternion.AngleAxis(turn, angularVelocity) * transform.rotation;
        }
    }
}
