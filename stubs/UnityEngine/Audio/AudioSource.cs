// Stand-in for the Unity engine (UnityEngine.AudioSource): plain, headless; see README.
// Nothing is heard. Play starts the clip; the source is playing until the clip's length has passed
// (audio runs on unscaled time, as in Unity: timeScale does not slow it), or Stop, or the source is
// disabled or deactivated; a looping clip plays on. PlayOneShot plays alongside and counts as
// playing for its clip's length. A source that is not active and enabled does not play.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_Mute;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] float m_Pitch = 1f;
        [SerializeField] float m_SpatialBlend;
        [SerializeField] float m_DopplerLevel = 1f;
        [SerializeField] float m_MaxDistance = 500f;
        [SerializeField] float m_ReverbZoneMix = 1f;
        [SerializeField] Audio.AudioMixerGroup m_OutputAudioMixerGroup;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public float spatialBlend { get { return m_SpatialBlend; } set { m_SpatialBlend = value; } }
        public float dopplerLevel { get { return m_DopplerLevel; } set { m_DopplerLevel = value; } }
        public float maxDistance { get { return m_MaxDistance; } set { m_MaxDistance = value; } }
        public float reverbZoneMix { get { return m_ReverbZoneMix; } set { m_ReverbZoneMix = value; } }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get { return m_OutputAudioMixerGroup; } set { m_OutputAudioMixerGroup = value; } }

        AudioClip playing;
        float startedAt;
        readonly List<float> oneShotsEndAt = new List<float>();

        static float Now => Time.realtimeSinceStartup;

        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = clip;
            startedAt = Now;
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (!isActiveAndEnabled || clip == null) return;
            oneShotsEndAt.Add(Now + clip.length);
        }

        public void Stop()
        {
            playing = null;
            oneShotsEndAt.Clear();
        }

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                oneShotsEndAt.RemoveAll(end => end <= Now);
                if (oneShotsEndAt.Count > 0) return true;
                if (playing == null) return false;
                if (loop) return true;
                return Now - startedAt < playing.length;
            }
        }

        void OnDisable()
        {
            Stop();
        }
    }
}
