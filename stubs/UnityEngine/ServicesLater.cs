// Stand-in helper for the service SDKs (ads): their answers reach the game later, on a following
// frame, as an SDK's callbacks arrive from the device. A hidden object kept across scene loads
// runs the queued answers once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal class ServicesLater : Component
    {
        static ServicesLater s_runner;
        static readonly List<Action> s_queue = new List<Action>();

        internal static void Post(Action answer)
        {
            if (s_runner == null)
            {
                // A new engine (or none yet): what was queued for the old one is dropped.
                s_queue.Clear();
                GameObject obj = new GameObject("ServicesLater");
                Object.DontDestroyOnLoad(obj);
                s_runner = obj.AddComponent<ServicesLater>();
            }
            s_queue.Add(answer);
        }

        internal override void EngineUpdate()
        {
            if (this != s_runner)
                return;
            Action[] due = s_queue.ToArray();
            s_queue.Clear();
            foreach (Action answer in due)
                answer();
        }
    }
}
