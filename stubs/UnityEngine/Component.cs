// Stand-in for UnityEngine.Component, Behaviour and MonoBehaviour (part of the plain Unity engine stand-in, see
// README): messages, enabled state, coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public override string name
        {
            get { return m_gameObject != null ? m_gameObject.name : base.name; }
            set { m_gameObject.name = value; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public bool CompareTag(string _tag)
        {
            return m_gameObject.CompareTag(_tag);
        }

        public T GetComponent<T>()
        {
            return m_gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type _type)
        {
            return m_gameObject.GetComponent(_type);
        }

        public T[] GetComponents<T>()
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>(bool _includeInactive = false)
        {
            return m_gameObject.GetComponentInChildren<T>(_includeInactive);
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            return m_gameObject.GetComponentsInChildren<T>(_includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return m_gameObject.GetComponentInParent<T>();
        }

        public void SendMessage(string _methodName, object _value = null, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
        {
            m_gameObject.SendMessage(_methodName, _value, _options);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal bool m_awoken;
        internal bool m_enableDelivered;
        internal bool m_started;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value)
                {
                    return;
                }
                m_Enabled = value;
                EngineLoop.RefreshBehaviour(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return m_Enabled && m_gameObject != null && m_gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal readonly List<InvokeCall> m_invokes = new List<InvokeCall>();

        internal sealed class InvokeCall
        {
            public string Method;
            public float Due;
            public float Repeat;
        }

        public static void print(object _message)
        {
            Debug.Log(_message);
        }

        #region Coroutines

        public Coroutine StartCoroutine(IEnumerator _routine)
        {
            if (m_gameObject == null || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, _routine, null);
        }

        public Coroutine StartCoroutine(string _methodName)
        {
            return StartCoroutine(_methodName, null);
        }

        public Coroutine StartCoroutine(string _methodName, object _value)
        {
            IEnumerator routine = (IEnumerator)EngineLoop.SendMessage(this, _methodName, _value);
            if (routine == null)
            {
                return null;
            }
            Coroutine c = StartCoroutine(routine);
            if (c != null)
            {
                c.m_methodName = _methodName;
            }
            return c;
        }

        public void StopCoroutine(Coroutine _routine)
        {
            if (_routine != null)
            {
                _routine.Stop();
            }
        }

        public void StopCoroutine(IEnumerator _routine)
        {
            foreach (Coroutine c in m_coroutines.Where(c => c.m_root == _routine).ToList())
            {
                c.Stop();
            }
        }

        public void StopCoroutine(string _methodName)
        {
            foreach (Coroutine c in m_coroutines.Where(c => c.m_methodName == _methodName).ToList())
            {
                c.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in m_coroutines.ToList())
            {
                c.Stop();
            }
        }

        #endregion

        #region Invoke

        public void Invoke(string _methodName, float _time)
        {
            m_invokes.Add(new InvokeCall { Method = _methodName, Due = Time.time + _time, Repeat = -1f });
        }

        public void InvokeRepeating(string _methodName, float _time, float _repeatRate)
        {
            m_invokes.Add(new InvokeCall { Method = _methodName, Due = Time.time + _time, Repeat = _repeatRate });
        }

        public void CancelInvoke()
        {
            m_invokes.Clear();
        }

        public void CancelInvoke(string _methodName)
        {
            m_invokes.RemoveAll(i => i.Method == _methodName);
        }

        public bool IsInvoking()
        {
            return m_invokes.Count > 0;
        }

        public bool IsInvoking(string _methodName)
        {
            return m_invokes.Any(i => i.Method == _methodName);
        }

        internal void RunInvokes()
        {
            foreach (InvokeCall call in m_invokes.Where(i => i.Due <= Time.time).ToList())
            {
                if (call.Repeat > 0f)
                {
                    call.Due += call.Repeat;
                }
                else
                {
                    m_invokes.Remove(call);
                }
                EngineLoop.SendMessage(this, call.Method);
            }
        }

        #endregion
    }
}
