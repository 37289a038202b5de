// Stand-in for the Unity engine: coroutines and what they can wait for (yield instructions,
// AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                // the same instance can be yielded again: each wait starts when it is first asked
                if (m_until < 0f) m_until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < m_until - 1e-5f) return true;
                m_until = -1f;
                return false;
            }
        }
    }

    /// <summary>A scene load in progress (SceneManager.LoadSceneAsync).</summary>
    public class AsyncOperation : YieldInstruction
    {
        internal Action m_load;
        int m_frames;
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public bool allowSceneActivation { get; set; } = true;

        // one frame to "read" the scene (progress 0.9), the next to activate it
        internal void Advance()
        {
            if (isDone) return;
            if (++m_frames < 2) { progress = 0.9f; return; }
            progress = 0.9f;
            if (!allowSceneActivation) return;
            Engine.s_asyncOps.Remove(this);
            m_load();
            progress = 1f;
            isDone = true;
        }
    }

    /// <summary>A running coroutine: a stack of iterators (nested IEnumerators run inside).</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }

        internal readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        object m_wait;
        int m_waitFrame;
        Phase m_waitPhase;
        double m_resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
        }

        internal bool Ready(Phase phase)
        {
            bool sameStep = m_waitFrame == Time.frameCount && m_waitPhase == phase;
            if (m_wait is WaitForEndOfFrame) return phase == Phase.EndOfFrame && !sameStep;
            if (m_wait is WaitForFixedUpdate) return phase == Phase.Fixed && !sameStep;
            if (phase != Phase.Update) return false;
            if (m_wait is WaitForSeconds) return m_waitFrame < Time.frameCount && Time.s_time >= m_resumeAt - 1e-5;
            if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
            if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).isDone;
            if (m_wait is CustomYieldInstruction) return m_waitFrame < Time.frameCount && !((CustomYieldInstruction)m_wait).keepWaiting;
            return m_waitFrame < Time.frameCount;
        }

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal void Advance(Phase phase)
        {
            while (!m_done)
            {
                var top = m_stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(); return; }
                if (m_done) return;
                if (!moved)
                {
                    m_stack.Pop();
                    if (m_stack.Count == 0) { Stop(); return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator && !(cur is CustomYieldInstruction)) { m_stack.Push((IEnumerator)cur); continue; }
                if (cur is CustomYieldInstruction) { bool starts = ((CustomYieldInstruction)cur).keepWaiting; }
                m_wait = cur;
                m_waitFrame = Time.frameCount;
                m_waitPhase = phase;
                if (cur is WaitForSeconds) m_resumeAt = Time.s_time + ((WaitForSeconds)cur).m_seconds;
                return;
            }
        }
    }
}
