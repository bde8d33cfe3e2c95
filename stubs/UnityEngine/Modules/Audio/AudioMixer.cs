// Stand-in for Unity: UnityEngine.Audio.AudioMixer, AudioMixerGroup and AudioMixerSnapshot (exposed
// parameters kept by SetFloat/GetFloat; nothing is mixed).
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        readonly List<AudioMixerGroup> m_Groups = new List<AudioMixerGroup>();
        readonly List<AudioMixerSnapshot> m_Snapshots = new List<AudioMixerSnapshot>();

        internal AudioMixer() { }

        /// <summary>
        /// Any name is accepted and stored here, whereas Unity returns false for a name that is not
        /// an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            if (name == null) return false;
            m_Floats[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            if (name != null && m_Floats.TryGetValue(name, out value)) return true;
            value = 0f;
            return false;
        }

        /// <summary>Groups whose path contains subPath ("Master" is always there).</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            // This stub only ever holds one group, named Master, made on the first call and
            // matched by name ignoring case; Unity searches the mixer's own groups by path.
            if (m_Groups.Count == 0) m_Groups.Add(new AudioMixerGroup { name = "Master", audioMixer = this });
            if (string.IsNullOrEmpty(subPath)) return m_Groups.ToArray();
            return m_Groups.FindAll(g => g.name.IndexOf(subPath, System.StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup() { }
        public AudioMixer audioMixer { get; internal set; }
    }

    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot() { }
        public AudioMixer audioMixer { get; internal set; }
    }
}
