// Stand-in for UnityEngine.Animator (part of the plain Unity engine stand-in, see README): records its parameters
// and the state played, and plays the clips of the controller the player gives it (states entered by Play, by a
// trigger or by a bool set to true), setting the fields their curves animate and raising their animation events
// with SendMessage as Unity does, and telling the states' behaviours.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        Normal,
        AnimatePhysics,
        UnscaledTime
    }

    public struct AnimatorStateInfo
    {
        internal int m_ShortNameHash;

        public bool IsName(string _name)
        {
            return Animator.StringToHash(_name.Substring(_name.LastIndexOf('.') + 1)) == m_ShortNameHash;
        }
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        [SerializeField] float m_Speed = 1f;
        [SerializeField] AnimatorUpdateMode m_UpdateMode;
        readonly Dictionary<int, bool> m_bools = new Dictionary<int, bool>();
        RuntimeAnimatorController.State m_state;
        int m_stateHash;
        float m_time;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                m_Controller = value;
                EnterDefaultState();
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        public AnimatorUpdateMode updateMode
        {
            get { return m_UpdateMode; }
            set { m_UpdateMode = value; }
        }

        public static int StringToHash(string _name)
        {
            uint hash = 2166136261;
            foreach (char c in _name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        #region Parameters

        /// <summary>
        /// Enters the state at once, and clears the trigger only when some state uses it; Unity
        /// instead sets the trigger and moves through the controller's transitions on a later
        /// evaluation.
        /// </summary>
        public void SetTrigger(string _name)
        {
            int id = StringToHash(_name);
            m_bools[id] = true;
            RuntimeAnimatorController.State state = StateFor(id);
            if (state != null)
            {
                m_bools[id] = false;
                Enter(state);
            }
        }

        public void SetBool(string _name, bool _value)
        {
            SetBool(StringToHash(_name), _value);
        }

        public void SetBool(int _id, bool _value)
        {
            m_bools[_id] = _value;
            RuntimeAnimatorController.State state = StateFor(_id);
            if (_value && state != null && state != m_state)
            {
                Enter(state);
            }
        }

        // a set trigger reads true until a state takes it
        public bool GetBool(string _name)
        {
            return m_bools.TryGetValue(StringToHash(_name), out bool value) && value;
        }

        RuntimeAnimatorController.State StateFor(int _parameter)
        {
            return m_Controller == null ? null : m_Controller.m_states.Find(s => s.Parameter != null && StringToHash(s.Parameter) == _parameter);
        }

        #endregion

        #region States

        public void Play(string _stateName, int _layer = -1, float _normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(_stateName), _layer, _normalizedTime);
        }

        /// <summary>
        /// The layer is ignored here, and a hash that no state carries leaves no state playing,
        /// whereas Unity logs a warning and keeps the current state.
        /// </summary>
        public void Play(int _stateNameHash, int _layer = -1, float _normalizedTime = float.NegativeInfinity)
        {
            Notify("OnStateExit");
            m_state = m_Controller != null ? m_Controller.Find(_stateNameHash) : null;
            m_stateHash = _stateNameHash;
            Notify("OnStateEnter");
            float length = m_state != null && m_state.Clip != null ? m_state.Clip.length : 0f;
            m_time = float.IsNegativeInfinity(_normalizedTime) ? 0f : _normalizedTime * length;
        }

        /// <summary>
        /// The layer index is ignored here; Unity returns the state of the given layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int _layerIndex)
        {
            return new AnimatorStateInfo { m_ShortNameHash = m_stateHash };
        }

        /// <summary>
        /// Always false here, because states switch at once; Unity returns true while a transition
        /// blends two states.
        /// </summary>
        public bool IsInTransition(int _layerIndex)
        {
            return false;
        }

        void Enter(RuntimeAnimatorController.State _state)
        {
            Notify("OnStateExit");
            m_state = _state;
            m_stateHash = StringToHash(_state.Name);
            m_time = 0f;
            Notify("OnStateEnter");
        }

        // the state's StateMachineBehaviours get OnStateEnter, OnStateUpdate and OnStateExit, as in Unity
        void Notify(string _message)
        {
            foreach (StateMachineBehaviour b in m_state != null ? m_state.Behaviours : new StateMachineBehaviour[0])
            {
                EngineLoop.SendMessage(b, _message, this, GetCurrentAnimatorStateInfo(0), 0);
            }
        }

        void EnterDefaultState()
        {
            if (m_Controller != null && m_Controller.m_states.Count > 0)
            {
                Enter(m_Controller.m_states[0]);
            }
            else
            {
                m_state = null;
                m_stateHash = 0;
            }
        }

        void OnEnable()
        {
            EnterDefaultState();
        }

        void Update()
        {
            Notify("OnStateUpdate");
            if (m_state == null || m_state.Clip == null)
            {
                return;
            }
            float from = m_time;
            m_time += (m_UpdateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime) * m_Speed;
            RuntimeAnimatorController.State state = m_state;
            float length = state.Clip.length;
            Sample(state.Clip, state.Loop && length > 0f ? m_time % length : Math.Min(m_time, length));
            int lastPass = state.Loop && length > 0f ? (int)(m_time / length) : 0;
            for (int pass = state.Loop && length > 0f ? (int)(from / length) : 0; pass <= lastPass; pass++)
            {
                foreach (AnimationEvent e in state.Clip.events)
                {
                    float t = pass * length + e.time;
                    if (t >= from && t < m_time)
                    {
                        Send(e);
                        if (m_state != state || !isActiveAndEnabled)
                        {
                            return;
                        }
                    }
                }
            }
        }

        // the clip's curves at that time set the fields they animate, on this object or the child at their path
        void Sample(AnimationClip _clip, float _time)
        {
            foreach (var curve in _clip.m_curves)
            {
                Transform target = curve.Path.Length == 0 ? transform : transform.Find(curve.Path);
                Component component = target != null ? target.GetComponent(curve.Type) : null;
                FieldInfo field = component != null ? curve.Type.GetField(curve.Property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) : null;
                field?.SetValue(component, curve.Curve.Evaluate(_time));
            }
        }

        #endregion

        #region Events

        void Send(AnimationEvent _event)
        {
            foreach (Behaviour b in GetComponents<Behaviour>())
            {
                EngineLoop.SendMessage(b, _event.functionName, Argument(b, _event));
            }
        }

        // the receiver's parameter type picks the event's parameter, as in Unity
        static object Argument(Behaviour _receiver, AnimationEvent _event)
        {
            for (Type t = _receiver.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == _event.functionName && !x.IsGenericMethodDefinition)
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault();
                if (m == null)
                {
                    continue;
                }
                Type p = m.GetParameters().Select(x => x.ParameterType).FirstOrDefault();
                return p == null ? null
                    : p == typeof(float) ? _event.floatParameter
                    : p == typeof(int) ? _event.intParameter
                    : p == typeof(string) ? _event.stringParameter
                    : p == typeof(AnimationEvent) ? _event
                    : p.IsEnum ? Enum.ToObject(p, _event.intParameter)
                    : (object)_event.objectReferenceParameter;
            }
            return null;
        }

        #endregion
    }
}
