// Stand-in for Unity's AudioMixer: its groups and exposed parameters, mixing nothing.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly List<AudioMixerGroup> groups = new List<AudioMixerGroup>();
        private readonly Dictionary<string, float> parameters = new Dictionary<string, float>();

        /// <summary>
        /// Stand-in only: a mixer whose first group is the master and the rest its children
        /// (paths "Master", "Master/Music", ...), with the named exposed parameters at 0 dB.
        /// </summary>
        public AudioMixer(string name, string[] groupNames, params string[] exposedParameters)
        {
            this.name = name;
            for (int i = 0; i < groupNames.Length; i++)
            {
                string path = i == 0 ? groupNames[0] : groupNames[0] + "/" + groupNames[i];
                groups.Add(new AudioMixerGroup(groupNames[i], path, this));
            }
            foreach (string parameter in exposedParameters)
            {
                parameters[parameter] = 0f;
            }
        }

        /// <summary>Groups whose path contains subPath ("" gives all).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            return groups.FindAll(g => g.path.Contains(subPath)).ToArray();
        }

        /// <summary>Sets an exposed parameter; false if the mixer has none of that name.</summary>
        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name))
            {
                return false;
            }
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return parameters.TryGetValue(name, out value);
        }
    }
}
