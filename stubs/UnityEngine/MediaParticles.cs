// Stand-in for the Unity engine: ParticleSystem with its main module, and ParticleSystemStopBehavior.
// Nothing is drawn. A system keeps its own clock (scaled time times simulationSpeed): once played it
// plays until stopped when looping, else for duration + start lifetime; emitted particles live for
// the start lifetime. With playOnAwake it starts on its first frame after being switched on.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }

    public class ParticleSystem : Component
    {
        float m_duration = 5f, m_lifetime = 5f, m_simulationSpeed = 1f;
        bool m_loop = true, m_playOnAwake = true;
        [NonSerialized] bool m_playing;
        [NonSerialized] float m_clock, m_playStart;
        [NonSerialized] int m_lastFrame = -2;
        [NonSerialized] List<float> m_deaths = new List<float>();

        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        /// <summary>A view on the system's settings: setting a value changes the system.</summary>
        public struct MainModule
        {
            ParticleSystem m_ps;
            internal MainModule(ParticleSystem ps) { m_ps = ps; }

            public float duration { get { return m_ps.m_duration; } set { m_ps.m_duration = value; } }
            public bool loop { get { return m_ps.m_loop; } set { m_ps.m_loop = value; } }
            public MinMaxCurve startLifetime { get { return m_ps.m_lifetime; } set { m_ps.m_lifetime = value.constant; } }
            public float simulationSpeed { get { return m_ps.m_simulationSpeed; } set { m_ps.m_simulationSpeed = value; } }
            public bool playOnAwake { get { return m_ps.m_playOnAwake; } set { m_ps.m_playOnAwake = value; } }
        }

        public MainModule main { get { return new MainModule(this); } }

        public bool isPlaying { get { return m_playing && (m_loop || m_clock - m_playStart < m_duration + m_lifetime); } }
        public bool isEmitting { get { return m_playing && (m_loop || m_clock - m_playStart < m_duration); } }
        public bool isStopped { get { return !isPlaying && particleCount == 0; } }

        public int particleCount
        {
            get
            {
                m_deaths.RemoveAll(d => d <= m_clock);
                return m_deaths.Count;
            }
        }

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
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) ps.m_deaths.Clear();
            }
        }

        public void Clear() { Clear(true); }
        public void Clear(bool withChildren)
        {
            foreach (var ps in Family(withChildren)) ps.m_deaths.Clear();
        }

        /// <summary>Emits count particles at once, each living the start lifetime.</summary>
        public void Emit(int count)
        {
            for (int i = 0; i < count; i++) m_deaths.Add(m_clock + m_lifetime);
        }

        ParticleSystem[] Family(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
        }

        internal override void EngineUpdate()
        {
            // a gap in the frames means the object was (re)switched on: play on awake, unless a script
            // already played or stopped it this frame (the engine plays on awake before scripts run)
            if (m_lastFrame < Time.frameCount - 1 && m_playOnAwake) { m_playing = true; m_playStart = m_clock; }
            m_lastFrame = Time.frameCount;
            m_clock += Time.deltaTime * m_simulationSpeed;
        }
    }
}
