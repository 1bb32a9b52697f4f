// Stand-in for UnityEngine.ParticleSystem (Unity core), headless: play state only, no particles.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        [SerializeField] private float m_EmissionRate = 10f;
        private bool playing;
        private bool paused;

        public float emissionRate
        {
            get { return m_EmissionRate; }
            set { m_EmissionRate = value; }
        }

        public bool isPlaying { get { return playing; } }
        public bool isPaused { get { return paused; } }
        public bool isStopped { get { return !playing && !paused; } }

        public void Play(bool withChildren = true) { playing = true; paused = false; }
        public void Pause(bool withChildren = true) { paused = playing; playing = false; }
        public void Stop(bool withChildren = true) { playing = false; paused = false; }
        public void Clear(bool withChildren = true) { }
    }
}
