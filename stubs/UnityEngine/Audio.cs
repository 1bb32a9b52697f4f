// Stand-in for UnityEngine.AudioSource (Unity core audio), headless: plays nothing, keeps its state.
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private AudioMixerGroup m_OutputMixerGroup;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private bool m_Loop;
        [SerializeField] private bool m_Mute;
        [SerializeField] private bool m_PlayOnAwake = true;
        private bool playing;
        private bool paused;
        private double startedAt;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public AudioMixerGroup outputAudioMixerGroup { get { return m_OutputMixerGroup; } set { m_OutputMixerGroup = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public float pitch { get { return m_Pitch; } set { m_Pitch = value; } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }

        /// <summary>True from Play until Stop/Pause; a non-looping clip of known length ends after it (game time).</summary>
        public bool isPlaying
        {
            get
            {
                if (!playing)
                {
                    return false;
                }
                // Unlike Unity, which follows the real audio position, the end here is the clip
                // length over the pitch, with the pitch floored at 0.01: a 2 s clip at pitch 2
                // stops after 1 s.
                if (!m_Loop && !Object.IsNull(m_Clip) && m_Clip.length > 0f && Time.s_Time - startedAt >= m_Clip.length / Mathf.Max(0.01f, m_Pitch))
                {
                    playing = false;
                }
                return playing;
            }
        }

        public void Play()
        {
            if (paused)
            {
                UnPause();
                return;
            }
            playing = true;
            startedAt = Time.s_Time;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                playing = false;
                paused = true;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                playing = true;
            }
        }
    }
}
