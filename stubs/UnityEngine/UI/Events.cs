// Stand-in for the Unity engine: UnityEngine.Events (UnityAction delegates and UnityEvent).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

    /// <summary>
    /// A list of listeners added at run time. They are not serialised, so a clone made by
    /// Instantiate starts with none. Invoke calls the listeners present when it starts, so a
    /// listener may add listeners or remove them all while it runs.
    /// </summary>
    [Serializable]
    public class UnityEvent
    {
        [NonSerialized]
        private List<UnityAction> m_calls = new List<UnityAction>();

        private List<UnityAction> Calls
        {
            get { return m_calls ?? (m_calls = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call)
        {
            Calls.Add(call);
        }

        public void RemoveAllListeners()
        {
            Calls.Clear();
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls.ToArray())
            {
                call();
            }
        }
    }

    /// <summary>The same with one argument passed to every listener.</summary>
    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized]
        private List<UnityAction<T0>> m_calls = new List<UnityAction<T0>>();

        private List<UnityAction<T0>> Calls
        {
            get { return m_calls ?? (m_calls = new List<UnityAction<T0>>()); }
        }

        public void AddListener(UnityAction<T0> call)
        {
            Calls.Add(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls.ToArray())
            {
                call(arg0);
            }
        }
    }
}
