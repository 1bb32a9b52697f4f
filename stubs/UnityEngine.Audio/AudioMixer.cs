// Stand-in for UnityEngine.Audio.AudioMixer and AudioMixerGroup (Unity audio), headless: exposed parameters are kept, nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        private readonly Dictionary<string, AudioMixerGroup> groups = new Dictionary<string, AudioMixerGroup>();

        public bool SetFloat(string name, float value)
        {
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }

        /// <summary>One group named subPath (the same one each time).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            if (!groups.TryGetValue(subPath ?? "", out AudioMixerGroup g))
            {
                g = new AudioMixerGroup { name = subPath };
                groups[subPath ?? ""] = g;
            }
            return new[] { g };
        }
    }

    public class AudioMixerGroup : Object
    {
    }
}
