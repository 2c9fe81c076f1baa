// Stand-in for UnityEngine.AnimationClip, AnimationEvent, RuntimeAnimatorController and StateMachineBehaviour (part
// of the plain Unity engine stand-in, see README): clips have a length, events and the float curves set on them
// (each animates a field of a component); the controller is the clip data the player gives an Animator (its first
// state is the default state), its states with their StateMachineBehaviours.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> m_events = new List<AnimationEvent>();
        internal readonly List<(string Path, Type Type, string Property, AnimationCurve Curve)> m_curves = new List<(string, Type, string, AnimationCurve)>();

        // stand-in constructor: a clip of the given length in seconds, with its events
        public AnimationClip(string _name, float _length, params AnimationEvent[] _events)
        {
            name = _name;
            length = _length;
            m_events.AddRange(_events);
        }

        public float length { get; private set; }

        public AnimationEvent[] events
        {
            get { return m_events.ToArray(); }
        }

        // the curve animates the float field _propertyName of the _type component on the object at _relativePath
        public void SetCurve(string _relativePath, Type _type, string _propertyName, AnimationCurve _curve)
        {
            m_curves.Add((_relativePath, _type, _propertyName, _curve));
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal sealed class State
        {
            public string Name;
            public AnimationClip Clip;
            public string Parameter;
            public bool Loop;
            public StateMachineBehaviour[] Behaviours;
        }

        internal readonly List<State> m_states = new List<State>();

        // stand-in: adds a state playing _clip; setting the trigger (or the bool to true) named _parameter enters it;
        // its behaviours hear it entered, updated and left
        public RuntimeAnimatorController AddState(string _state, AnimationClip _clip, string _parameter = null, bool _loop = false,
            params StateMachineBehaviour[] _behaviours)
        {
            m_states.Add(new State { Name = _state, Clip = _clip, Parameter = _parameter, Loop = _loop, Behaviours = _behaviours });
            return this;
        }

        internal State Find(int _hash)
        {
            return m_states.Find(s => Animator.StringToHash(s.Name) == _hash);
        }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
    }
}
