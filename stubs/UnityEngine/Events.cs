// Stand-in for UnityEngine.Events (part of the plain Unity engine stand-in, see README): UnityEvent with runtime
// listeners and persistent calls. Persistent calls are what Unity's Inspector wires (a target object and a
// method name); they are serialized, so Instantiate points them at the clones. The player adds them with
// AddPersistentListener.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 _arg0);
    public delegate void UnityAction<T0, T1>(T0 _arg0, T1 _arg1);
    public delegate void UnityAction<T0, T1, T2>(T0 _arg0, T1 _arg1, T2 _arg2);

    /// <summary>
    /// Unity stores a call state, skipping calls set to Off, and keeps the argument in a separate
    /// cache that has its own bool field. Here every call whose target is alive runs, and a bool
    /// argument becomes 1 or 0 in m_FloatArgument.
    /// </summary>
    [Serializable]
    public class PersistentCall
    {
        public Object m_Target;
        public string m_MethodName;
        public string m_StringArgument;
        public bool m_HasArgument;
        public float m_FloatArgument;
        public Object m_ObjectArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] readonly List<Delegate> m_calls = new List<Delegate>();

        public int GetPersistentEventCount()
        {
            return m_PersistentCalls.Count;
        }

        // the Inspector's part: calls _method on _target when the event is raised (with the event's arguments,
        // or with the one argument given here)
        public void AddPersistentListener(Object _target, string _method, object _argument = null)
        {
            m_PersistentCalls.Add(new PersistentCall
            {
                m_Target = _target,
                m_MethodName = _method,
                m_HasArgument = _argument != null,
                m_StringArgument = _argument as string,
                m_FloatArgument = _argument is float f ? f : _argument is int i ? i : _argument is bool b && b ? 1f : 0f,
                m_ObjectArgument = _argument as Object
            });
        }

        protected void AddCall(Delegate _call)
        {
            m_calls.Add(_call);
        }

        protected void RemoveCall(Delegate _call)
        {
            m_calls.Remove(_call);
        }

        public void RemoveAllListeners()
        {
            m_calls.Clear();
        }

        protected void InvokeAll(params object[] _args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToList())
            {
                if (call.m_Target)
                {
                    InvokePersistent(call, _args);
                }
            }
            foreach (Delegate d in m_calls.ToList())
            {
                d.DynamicInvoke(_args);
            }
        }

        static void InvokePersistent(PersistentCall _call, object[] _args)
        {
            MethodInfo m = null;
            for (Type t = _call.m_Target.GetType(); t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == _call.m_MethodName || x.Name == "set_" + _call.m_MethodName)
                    .OrderByDescending(x => x.GetParameters().Length == (_call.m_HasArgument ? 1 : _args.Length)).FirstOrDefault();
            }
            if (m == null)
            {
                Debug.LogError("Persistent call: no method " + _call.m_MethodName + " on " + _call.m_Target);
                return;
            }
            ParameterInfo[] pars = m.GetParameters();
            object[] args = _args;
            if (pars.Length == 0)
            {
                args = new object[0];
            }
            else if (_call.m_HasArgument)
            {
                Type p = pars[0].ParameterType;
                object value = _call.m_ObjectArgument != null ? _call.m_ObjectArgument
                    : p == typeof(string) ? _call.m_StringArgument
                    : p == typeof(bool) ? _call.m_FloatArgument != 0f
                    : p.IsEnum ? Enum.ToObject(p, (int)_call.m_FloatArgument)
                    : Convert.ChangeType(_call.m_FloatArgument, p);
                args = new[] { value };
            }
            try
            {
                m.Invoke(_call.m_Target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction _call)
        {
            AddCall(_call);
        }

        public void RemoveListener(UnityAction _call)
        {
            RemoveCall(_call);
        }

        public void Invoke()
        {
            InvokeAll();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> _call)
        {
            AddCall(_call);
        }

        public void RemoveListener(UnityAction<T0> _call)
        {
            RemoveCall(_call);
        }

        public void Invoke(T0 _arg0)
        {
            InvokeAll(_arg0);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> _call)
        {
            AddCall(_call);
        }

        public void RemoveListener(UnityAction<T0, T1> _call)
        {
            RemoveCall(_call);
        }

        public void Invoke(T0 _arg0, T1 _arg1)
        {
            InvokeAll(_arg0, _arg1);
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0, T1, T2> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1, T2> _call)
        {
            AddCall(_call);
        }

        public void RemoveListener(UnityAction<T0, T1, T2> _call)
        {
            RemoveCall(_call);
        }

        public void Invoke(T0 _arg0, T1 _arg1, T2 _arg2)
        {
            InvokeAll(_arg0, _arg1, _arg2);
        }
    }
}
