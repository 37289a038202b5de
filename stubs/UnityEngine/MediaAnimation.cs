// Stand-in for the Unity engine: Animation (legacy clip player) with AnimationState, and Animator
// with AnimatorStateInfo. No pose is computed; they keep which clip plays and for how long.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>One clip's playback inside an Animation: time runs from Time.time while enabled.</summary>
    public class AnimationState
    {
        internal Animation m_owner;
        float m_speed = 1f, m_time, m_stamp;
        bool m_enabled;

        internal AnimationState(Animation owner, AnimationClip clip)
        {
            m_owner = owner;
            this.clip = clip;
        }

        public AnimationClip clip { get; private set; }
        public float length { get { return clip.length; } }

        public float speed
        {
            get { return m_speed; }
            set { m_time = time; m_stamp = Time.time; m_speed = value; }
        }

        public float time
        {
            get { return m_enabled ? m_time + (Time.time - m_stamp) * m_speed : m_time; }
            set { m_time = value; m_stamp = Time.time; }
        }

        public bool enabled
        {
            get { return m_enabled; }
            set { m_time = time; m_stamp = Time.time; m_enabled = value; }
        }

        /// <summary>Playing while enabled, until the clip's end unless the animation loops.</summary>
        internal bool Playing
        {
            get
            {
                if (!m_enabled) return false;
                if (m_owner.wrapMode == WrapMode.Loop) return true;
                float t = time;
                return m_speed >= 0f ? t < length : t > 0f;
            }
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>The default clip, played by Play().</summary>
        public AnimationClip clip;
        public WrapMode wrapMode;
        [NonSerialized] Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();

        /// <summary>The state of the clip of that name (the default clip, now or when first asked for), null if none.</summary>
        public AnimationState this[string name]
        {
            get
            {
                AnimationState s;
                if (m_states.TryGetValue(name, out s)) return s;
                if (clip == null || clip.name != name) return null;
                s = new AnimationState(this, clip);
                m_states[name] = s;
                return s;
            }
        }

        public bool Play()
        {
            return clip != null && Play(clip.name);
        }

        /// <summary>Stops the other clips and starts this one from its beginning, unless it is already playing.</summary>
        public bool Play(string animation)
        {
            AnimationState s = this[animation];
            if (s == null) return false;
            foreach (var o in m_states.Values)
                if (o != s) o.enabled = false;
            if (!s.Playing)
            {
                s.enabled = true;
                s.time = s.speed >= 0f ? 0f : s.length;
            }
            return true;
        }

        public void Stop()
        {
            foreach (var s in m_states.Values) { s.enabled = false; s.time = 0f; }
        }

        public bool isPlaying
        {
            get
            {
                foreach (var s in m_states.Values)
                    if (s.Playing) return true;
                return false;
            }
        }
    }

    public struct AnimatorStateInfo
    {
        int m_hash;
        float m_normalizedTime;

        internal AnimatorStateInfo(int hash, float normalizedTime)
        {
            m_hash = hash;
            m_normalizedTime = normalizedTime;
        }

        public bool IsName(string name) { return Animator.StringToHash(name) == m_hash; }
        /// <summary>Time in the state as a fraction of its length; 1.5 is halfway through a second pass.</summary>
        public float normalizedTime { get { return m_normalizedTime; } }
    }

    /// <summary>
    /// Keeps one layer's current state. The controller's first clip is the entry state; a trigger
    /// enters the state named by it on the next frame the animator runs. A state lasts its clip's
    /// length when the controller has a clip of that name, 1 s otherwise; time runs by speed.
    /// </summary>
    public class Animator : Behaviour
    {
        RuntimeAnimatorController m_controller;
        float m_speed = 1f;
        [NonSerialized] bool m_entered;
        [NonSerialized] int m_stateHash;
        [NonSerialized] float m_stateTime, m_stateLength;
        [NonSerialized] List<int> m_triggers = new List<int>();

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_controller; }
            set { m_controller = value; Rebind(); }
        }

        public float speed { get { return m_speed; } set { m_speed = value; } }

        public bool isInitialized { get { return m_controller != null && gameObject != null && gameObject.activeInHierarchy; } }

        /// <summary>Back to the entry state, with no trigger pending.</summary>
        public void Rebind()
        {
            m_entered = false;
            m_triggers.Clear();
        }

        public void SetTrigger(int id) { m_triggers.Add(id); }

        /// <summary>FNV-1a over the name's characters.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char c in name)
            {
                h ^= c;
                h *= 16777619;
            }
            return (int)h;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            EnterEntryState();
            return new AnimatorStateInfo(m_stateHash, m_stateLength > 0f ? m_stateTime / m_stateLength : 0f);
        }

        void EnterEntryState()
        {
            if (m_entered || m_controller == null) return;
            AnimationClip[] clips = m_controller.animationClips;
            Enter(clips != null && clips.Length > 0 && clips[0] != null ? StringToHash(clips[0].name) : 0);
        }

        void Enter(int hash)
        {
            m_entered = true;
            m_stateHash = hash;
            m_stateTime = 0f;
            m_stateLength = 1f;
            if (m_controller != null && m_controller.animationClips != null)
                foreach (var c in m_controller.animationClips)
                    if (c != null && StringToHash(c.name) == hash) { m_stateLength = c.length; break; }
        }

        internal override void EngineUpdate()
        {
            if (m_controller == null) return;
            EnterEntryState();
            foreach (int id in m_triggers) Enter(id);
            m_triggers.Clear();
            m_stateTime += Time.deltaTime * m_speed;
        }
    }
}
