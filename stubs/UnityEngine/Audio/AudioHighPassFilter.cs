// Stand-in for UnityEngine.AudioHighPassFilter (part of the plain Unity engine stand-in, see README): holds its
// settings; no sound is filtered.
namespace UnityEngine
{
    public class AudioHighPassFilter : Behaviour
    {
        [SerializeField] float m_CutoffFrequency = 5000f;
        [SerializeField] float m_HighpassResonanceQ = 1f;

        public float cutoffFrequency
        {
            get { return m_CutoffFrequency; }
            set { m_CutoffFrequency = value; }
        }

        public float highpassResonanceQ
        {
            get { return m_HighpassResonanceQ; }
            set { m_HighpassResonanceQ = value; }
        }
    }
}
