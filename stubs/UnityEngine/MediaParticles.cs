// Stand-in for the Unity engine: ParticleSystem with its main module, and ParticleSystemStopBehavior.
// Nothing is drawn. A system keeps its own clock (scaled time times simulationSpeed): once played it
// plays until stopped when looping, else for duration + the particles' 5 s lifetime. It plays on
// its first frame after being switched on.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        const float Lifetime = 5f;
        float m_duration = 5f, m_simulationSpeed = 1f;
        bool m_loop = true;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_clock, m_playStart;
        [NonSerialized] int m_lastFrame = -2;

        /// <summary>A view on the system's settings: setting a value changes the system.</summary>
        public struct MainModule
        {
            ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }

            public float duration { get { return m_ps.m_duration; } set { m_ps.m_duration = value; } }
            public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
            public float simulationSpeed { get { return m_ps.m_simulationSpeed; } set { m_ps.m_simulationSpeed = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return m_playing && (m_loop || m_clock - m_playStart < m_duration + Lifetime); } }

        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (var ps in Family(withChildren))
            {
                ps.m_lastFrame = Time.frameCount;
                if (!ps.isPlaying) { ps.m_playing = true; ps.m_playStart = ps.m_clock; }
            }
        }

        public void Stop() { Stop(true); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Family(withChildren))
            {
                ps.m_lastFrame = Time.frameCount;
                ps.m_playing = false;
            }
        }

        /// <summary>Nothing is drawn and nothing counts the particles, so there is nothing to keep.</summary>
        public void Emit(int count) { }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        internal override void EngineUpdate()
        {
            // a gap in the frames means the object was (re)switched on: play on awake, unless a script
            // already played or stopped it this frame (the engine plays on awake before scripts run)
            if (m_lastFrame < Time.frameCount - 1) { m_playing = true; m_playStart = m_clock; }
            m_lastFrame = Time.frameCount;
            m_clock += Time.deltaTime * m_simulationSpeed;
        }
    }
}
