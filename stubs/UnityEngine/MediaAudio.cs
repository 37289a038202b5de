// Stand-in for the Unity engine: AudioSource and AudioListener. Nothing is heard; a source keeps its clip and
// settings and plays for the clip's length (forever when looping), in unscaled time times pitch.
using System;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public float pitch = 1f;
        [NonSerialized] bool m_playing, m_paused;
        [NonSerialized] float m_time;

        public void Play()
        {
            m_playing = clip != null;
            m_paused = false;
            m_time = 0f;
        }

        public void Stop()
        {
            m_playing = false;
            m_paused = false;
            m_time = 0f;
        }

        public void Pause() { if (m_playing) m_paused = true; }

        public void UnPause() { m_paused = false; }

        public bool isPlaying
        {
            get { return m_playing && !m_paused && clip != null && isActiveAndEnabled && (loop || m_time < clip.length); }
        }

        internal override void EngineUpdate()
        {
            if (!m_playing || m_paused || clip == null) return;
            m_time += Time.unscaledDeltaTime * Math.Abs(pitch);
            if (m_time < clip.length) return;
            if (loop && clip.length > 0f)
                m_time %= clip.length;
            else if (!loop)
                Stop();
        }
    }

    /// <summary>The ears of the scene; nothing is heard here, so it only marks where they are.</summary>
    public class AudioListener : Behaviour
    {
    }
}
