// Stand-in for UnityEngine.Audio.AudioMixer (part of the plain Unity engine stand-in, see README): an asset that
// stores the exposed parameters set on it.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_parameters = new Dictionary<string, float>();

        public bool SetFloat(string _name, float _value)
        {
            m_parameters[_name] = _value;
            return true;
        }

        public bool GetFloat(string _name, out float _value)
        {
            return m_parameters.TryGetValue(_name, out _value);
        }
    }
}
