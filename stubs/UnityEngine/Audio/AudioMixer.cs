// Stand-in for the Unity engine: the audio mixer asset (UnityEngine.Audio.AudioMixer and
// AudioMixerGroup). It mixes nothing; it keeps the values set on its exposed parameters.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> m_values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            m_values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return m_values.TryGetValue(name, out value);
        }
    }

    public class AudioMixerGroup : Object
    {
        public AudioMixer audioMixer;
    }
}
