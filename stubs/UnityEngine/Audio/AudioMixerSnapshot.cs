// Stand-in for the Unity engine (UnityEngine.Audio.AudioMixerSnapshot): plain, headless; see README.
// TransitionTo makes it its mixer's current snapshot at once (nothing is mixed over the time).
namespace UnityEngine.Audio
{
    public class AudioMixerSnapshot : Object
    {
        internal AudioMixerSnapshot(AudioMixer mixer, string name)
        {
            audioMixer = mixer;
            this.name = name;
        }

        public AudioMixer audioMixer { get; }

        public void TransitionTo(float timeToReach)
        {
            audioMixer.currentSnapshot = this;
        }
    }
}
