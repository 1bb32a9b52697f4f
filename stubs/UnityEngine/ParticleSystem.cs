// Stand-in for UnityEngine.ParticleSystem (Unity core), headless: play state only, no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_EmissionRate = 10f;
        private bool playing;

        public float emissionRate
        {
            get { return m_EmissionRate; }
            set { m_EmissionRate = value; }
        }

        public bool isPlaying { get { return playing; } }
    }
}
