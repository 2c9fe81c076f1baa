// Stand-in for UnityEngine.AudioSource and AudioClip (part of the plain Unity engine stand-in, see README): no
// sound is made; playback is simulated on the unscaled clock, so a playing clip that does not loop stops after
// its length.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        [SerializeField] int m_Samples;
        [SerializeField] int m_Frequency;

        AudioClip()
        {
        }

        public float length
        {
            get { return m_Frequency > 0 ? (float)m_Samples / m_Frequency : 0f; }
        }

        /// <summary>
        /// The channel count and the stream flag are ignored here; Unity's clip keeps the channel
        /// count in its channels property.
        /// </summary>
        public static AudioClip Create(string _name, int _lengthSamples, int _channels, int _frequency, bool _stream)
        {
            return new AudioClip { name = _name, m_Samples = _lengthSamples, m_Frequency = _frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] AudioClip m_Clip;
        [SerializeField] float m_Volume = 1f;
        [SerializeField] bool m_Loop;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] float m_SpatialBlend;
        [SerializeField] float m_DopplerLevel = 1f;
        [SerializeField] float m_MinDistance = 1f;
        [SerializeField] float m_MaxDistance = 500f;
        bool m_playing;
        bool m_paused;
        float m_time;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp(value, 0f, 1f); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool playOnAwake
        {
            get { return m_PlayOnAwake; }
            set { m_PlayOnAwake = value; }
        }

        public float spatialBlend
        {
            get { return m_SpatialBlend; }
            set { m_SpatialBlend = Mathf.Clamp(value, 0f, 1f); }
        }

        public float dopplerLevel
        {
            get { return m_DopplerLevel; }
            set { m_DopplerLevel = value; }
        }

        public float minDistance
        {
            get { return m_MinDistance; }
            set { m_MinDistance = value; }
        }

        public float maxDistance
        {
            get { return m_MaxDistance; }
            set { m_MaxDistance = value; }
        }

        public bool isPlaying
        {
            get { return m_playing; }
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            m_time = 0f;
            m_paused = false;
            m_playing = m_Clip != null;
        }

        public void Stop()
        {
            m_playing = m_paused = false;
            m_time = 0f;
        }

        public void Pause()
        {
            m_paused = m_paused || m_playing;
            m_playing = false;
        }

        public void UnPause()
        {
            m_playing = m_playing || m_paused;
            m_paused = false;
        }

        void OnEnable()
        {
            if (m_PlayOnAwake)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        void Update()
        {
            if (!m_playing)
            {
                return;
            }
            m_time += Time.unscaledDeltaTime;
            float length = m_Clip != null ? m_Clip.length : 0f;
            if (m_time < length)
            {
                return;
            }
            if (m_Loop && length > 0f)
            {
                m_time %= length;
            }
            else
            {
                Stop();
            }
        }
    }
}
