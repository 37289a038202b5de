// Stand-in for the Unity engine's network services: RemoteSettings and WWW. This device has no
// network: RemoteSettings holds no fetched values, so each Get answers the default its caller
// passes, and a fetch (ForceUpdate) completes without an update; WWW is only the answer's type.
using System;

namespace UnityEngine
{
    public static class RemoteSettings
    {
        public delegate void UpdatedEventHandler();

        /// <summary>Raised when fetched values change the settings; nothing is ever fetched here.</summary>
        public static event UpdatedEventHandler Updated;
        /// <summary>Raised when a fetch ends: (wasUpdatedFromServer, settingsChanged, serverResponse).</summary>
        public static event Action<bool, bool, int> Completed;

        public static int GetInt(string key, int defaultValue) { return defaultValue; }

        public static string GetString(string key, string defaultValue) { return defaultValue; }

        public static void ForceUpdate()
        {
            // No server answers: the fetch ends at once, not updated, with no HTTP response code.
            if (Completed != null)
                Completed(false, false, 0);
        }
    }

    /// <summary>A finished request's answer; nothing sends one on this device, which has no network.</summary>
    public class WWW
    {
        public string text { get { return string.Empty; } }
    }
}
