// Stand-in for the Unity engine (UnityEngine.ParticleSystem): plain, headless; see README.
// No particles are simulated; settings are stored.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] uint m_RandomSeed;
        [SerializeField] bool m_EmissionEnabled = true;

        public uint randomSeed { get { return m_RandomSeed; } set { m_RandomSeed = value; } }

        public EmissionModule emission => new EmissionModule(this);

        public void Emit(int count) { }

        /// <summary>A view of the system's emission settings: setting through a copy changes the system.</summary>
        public struct EmissionModule
        {
            readonly ParticleSystem m_ParticleSystem;

            internal EmissionModule(ParticleSystem system) { m_ParticleSystem = system; }

            public bool enabled
            {
                get { return m_ParticleSystem.m_EmissionEnabled; }
                set { m_ParticleSystem.m_EmissionEnabled = value; }
            }
        }
    }
}
