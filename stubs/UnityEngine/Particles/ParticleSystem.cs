// Stand-in for UnityEngine.ParticleSystem and ParticleSystemRenderer (part of the plain Unity engine stand-in, see
// README): a system holds its main-module settings and its playing state (one that does not loop plays for its
// duration of scaled time); no particles are emitted.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MinMaxCurve
        {
            public float constant;

            public static implicit operator MinMaxCurve(float _constant)
            {
                return new MinMaxCurve { constant = _constant };
            }
        }

        public struct Particle
        {
            public Vector3 position;
            public float startSize;
        }

        // a view of the system's settings, as in Unity: writes go to the system
        public struct MainModule
        {
            readonly ParticleSystem m_system;

            internal MainModule(ParticleSystem _system)
            {
                m_system = _system;
            }

            public MinMaxCurve startSpeed
            {
                get { return m_system.m_StartSpeed; }
                set { m_system.m_StartSpeed = value; }
            }

            public MinMaxCurve startSize
            {
                get { return m_system.m_StartSize; }
                set { m_system.m_StartSize = value; }
            }

            public bool loop
            {
                get { return m_system.m_Looping; }
                set { m_system.m_Looping = value; }
            }

            public float duration
            {
                get { return m_system.m_Duration; }
                set { m_system.m_Duration = value; }
            }

            public int maxParticles
            {
                get { return m_system.m_MaxParticles; }
                set { m_system.m_MaxParticles = value; }
            }
        }

        [SerializeField] MinMaxCurve m_StartSpeed = 5f;
        [SerializeField] MinMaxCurve m_StartSize = 1f;
        [SerializeField] bool m_Looping = true;
        [SerializeField] float m_Duration = 5f;
        [SerializeField] int m_MaxParticles = 1000;
        bool m_playing;
        float m_started;
        float m_time;

        public MainModule main
        {
            get { return new MainModule(this); }
        }

        public bool isPlaying
        {
            get { return m_playing && (m_Looping || Time.time - m_started < m_Duration); }
        }

        // the playback position, which only Simulate moves here
        public float time
        {
            get { return m_time; }
            set { m_time = value; }
        }

        IEnumerable<ParticleSystem> Systems(bool _withChildren)
        {
            return _withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play(bool _withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(_withChildren).Where(ps => !ps.isPlaying))
            {
                ps.m_playing = true;
                ps.m_started = Time.time;
            }
        }

        public void Stop(bool _withChildren = true)
        {
            foreach (ParticleSystem ps in Systems(_withChildren))
            {
                ps.m_playing = false;
            }
        }

        // as in Unity, the system is paused after it was fast-forwarded
        public void Simulate(float _t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true)
        {
            foreach (ParticleSystem ps in Systems(withChildren))
            {
                ps.m_playing = false;
                ps.m_time = restart ? _t : ps.m_time + _t;
            }
        }

        public int GetParticles(Particle[] _particles)
        {
            return 0;
        }

        public void SetParticles(Particle[] _particles, int _size)
        {
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
