// Stand-in for the Unity engine: coroutines and what they can wait for (WaitForSeconds,
// WaitForSecondsRealtime, AsyncOperation, another Coroutine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class WaitForSeconds
    {
        internal float m_seconds;
        public WaitForSeconds(float seconds) { m_seconds = seconds; }
    }

    /// <summary>Waits in real time, whatever timeScale is; the same instance can be yielded again.</summary>
    public sealed class WaitForSecondsRealtime
    {
        internal float m_seconds;
        public WaitForSecondsRealtime(float time) { m_seconds = time; }
    }

    /// <summary>A scene load in progress (SceneManager.LoadSceneAsync).</summary>
    public class AsyncOperation
    {
        internal Action m_load;
        internal bool m_done;
        int m_frames;

        // one frame to "read" the scene, the next to load it
        internal void Advance()
        {
            if (++m_frames < 2) return;
            Engine.s_asyncOps.Remove(this);
            m_load();
            m_done = true;
        }
    }

    /// <summary>A running coroutine: a stack of iterators (nested IEnumerators run inside).</summary>
    public sealed class Coroutine
    {
        internal readonly MonoBehaviour m_owner;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal bool m_done;
        object m_wait;
        int m_waitFrame;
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

        internal bool Ready()
        {
            if (m_wait is Coroutine) return ((Coroutine)m_wait).m_done;
            if (m_wait is AsyncOperation) return ((AsyncOperation)m_wait).m_done;
            if (m_waitFrame >= Time.frameCount) return false;
            if (m_wait is WaitForSeconds) return Time.s_time >= m_resumeAt - 1e-5;
            if (m_wait is WaitForSecondsRealtime) return Time.s_unscaledTime >= m_resumeAt - 1e-5;
            return true;
        }

        /// <summary>Runs the coroutine to its next yield.</summary>
        internal void Advance()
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
                if (cur is IEnumerator) { m_stack.Push((IEnumerator)cur); continue; }
                m_wait = cur;
                m_waitFrame = Time.frameCount;
                if (cur is WaitForSeconds) m_resumeAt = Time.s_time + ((WaitForSeconds)cur).m_seconds;
                if (cur is WaitForSecondsRealtime) m_resumeAt = Time.s_unscaledTime + ((WaitForSecondsRealtime)cur).m_seconds;
                return;
            }
        }
    }
}
