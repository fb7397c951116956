// Stand-in for the Unity engine (UnityEngine.Audio.AudioMixer): plain, headless; see README.
// Nothing is mixed. A mixer is a resource that lists its snapshots, its groups by path and its
// exposed parameters, e.g. { "type": "AudioMixer", "name": "MainMixer", "snapshots": ["InGame"],
// "groups": ["Master", "Master/Gameplay Music"], "parameters": { "MusicVolume": 0 } }.
// currentSnapshot (stand-in only) is the snapshot last given TransitionTo, for tests to read.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        public List<string> snapshots = new List<string>();
        public List<string> groups = new List<string>();
        public Dictionary<string, float> parameters = new Dictionary<string, float>();

        readonly Dictionary<string, AudioMixerSnapshot> snapshotObjects = new Dictionary<string, AudioMixerSnapshot>();
        readonly Dictionary<string, AudioMixerGroup> groupObjects = new Dictionary<string, AudioMixerGroup>();

        public AudioMixerSnapshot currentSnapshot { get; internal set; }

        public AudioMixerSnapshot FindSnapshot(string name)
        {
            if (!snapshots.Contains(name)) return null;
            if (!snapshotObjects.TryGetValue(name, out AudioMixerSnapshot s)) {
                s = new AudioMixerSnapshot(this, name);
                snapshotObjects[name] = s;
            }
            return s;
        }

        /// <summary>The groups whose path contains subPath, in the listed order.</summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            var found = new List<AudioMixerGroup>();
            foreach (string path in groups) {
                if (!path.Contains(subPath)) continue;
                if (!groupObjects.TryGetValue(path, out AudioMixerGroup g)) {
                    g = new AudioMixerGroup(this, path.Substring(path.LastIndexOf('/') + 1));
                    groupObjects[path] = g;
                }
                found.Add(g);
            }
            return found.ToArray();
        }

        public bool SetFloat(string name, float value)
        {
            if (!parameters.ContainsKey(name)) return false;
            parameters[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}
