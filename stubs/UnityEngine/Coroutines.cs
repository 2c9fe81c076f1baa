// Stand-in for Unity's coroutines and yield instructions (part of the plain Unity engine stand-in, see README):
// null, WaitForSeconds (scaled time), WaitForSecondsRealtime, WaitForEndOfFrame, WaitForFixedUpdate,
// WaitUntil/WaitWhile and other CustomYieldInstructions, nested IEnumerators, Coroutine and AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float _seconds)
        {
            m_Seconds = _seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_waitUntil;

        public WaitForSecondsRealtime(float _time)
        {
            m_waitUntil = Time.realtimeSinceStartup + _time;
        }

        public override bool keepWaiting
        {
            get { return Time.realtimeSinceStartup < m_waitUntil; }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> _predicate)
        {
            m_predicate = _predicate;
        }

        public override bool keepWaiting
        {
            get { return !m_predicate(); }
        }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> _predicate)
        {
            m_predicate = _predicate;
        }

        public override bool keepWaiting
        {
            get { return m_predicate(); }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool m_isDone;
        internal float m_progress;
        public bool allowSceneActivation = true;
        public int priority;

        /// <summary>
        /// A handler added after Complete is never called in this stub, unlike Unity, which calls
        /// it at once when the operation is already done.
        /// </summary>
        public event Action<AsyncOperation> completed;

        public bool isDone
        {
            get { return m_isDone; }
        }

        public float progress
        {
            get { return m_progress; }
        }

        internal void Complete()
        {
            m_progress = 1f;
            m_isDone = true;
            completed?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_owner;
        internal IEnumerator m_root;
        internal string m_methodName;
        internal readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        internal object m_waitingOn;
        internal int m_yieldFrame;
        internal float m_resumeTime;
        internal int m_fixedStepAtYield;
        internal bool m_done;

        internal void Stop()
        {
            m_done = true;
            m_owner.m_coroutines.Remove(this);
            Coroutines.s_all.Remove(this);
        }
    }

    internal static class Coroutines
    {
        internal static readonly List<Coroutine> s_all = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour _owner, IEnumerator _routine, string _methodName)
        {
            Coroutine c = new Coroutine { m_owner = _owner, m_root = _routine, m_methodName = _methodName };
            c.m_stack.Push(_routine);
            _owner.m_coroutines.Add(c);
            s_all.Add(c);
            Step(c);
            return c;
        }

        // runs the coroutine until its next yield
        static void Step(Coroutine _c)
        {
            while (!_c.m_done)
            {
                IEnumerator top = _c.m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    _c.Stop();
                    return;
                }
                if (!moved)
                {
                    _c.m_stack.Pop();
                    if (_c.m_stack.Count == 0)
                    {
                        _c.Stop();
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    _c.m_stack.Push(nested);
                    continue;
                }
                _c.m_waitingOn = y;
                _c.m_yieldFrame = Time.frameCount;
                _c.m_fixedStepAtYield = EngineLoop.FixedStepCount;
                if (y is WaitForSeconds wfs)
                {
                    _c.m_resumeTime = Time.time + wfs.m_Seconds;
                }
                return;
            }
        }

        enum Phase
        {
            Fixed,
            Update,
            EndOfFrame
        }

        static bool Ready(Coroutine _c, Phase _phase)
        {
            switch (_c.m_waitingOn)
            {
                case WaitForFixedUpdate _:
                    return _phase == Phase.Fixed && EngineLoop.FixedStepCount > _c.m_fixedStepAtYield;
                case WaitForEndOfFrame _:
                    return _phase == Phase.EndOfFrame;
                case WaitForSeconds _:
                    return _phase == Phase.Update && Time.time >= _c.m_resumeTime;
                case CustomYieldInstruction custom:
                    return _phase == Phase.Update && Time.frameCount > _c.m_yieldFrame && !custom.keepWaiting;
                case Coroutine other:
                    return _phase == Phase.Update && other.m_done;
                case AsyncOperation op:
                    return _phase == Phase.Update && op.isDone;
                default:
                    return _phase == Phase.Update && Time.frameCount > _c.m_yieldFrame;
            }
        }

        static void Resume(Phase _phase)
        {
            foreach (Coroutine c in s_all.ToList())
            {
                if (c.m_done)
                {
                    continue;
                }
                if (c.m_owner.m_destroyed || !c.m_owner.gameObject.activeInHierarchy)
                {
                    c.Stop();
                    continue;
                }
                if (Ready(c, _phase))
                {
                    Step(c);
                }
            }
        }

        internal static void ResumeFixed()
        {
            Resume(Phase.Fixed);
        }

        internal static void ResumeUpdate()
        {
            Resume(Phase.Update);
        }

        internal static void ResumeEndOfFrame()
        {
            Resume(Phase.EndOfFrame);
        }
    }
}
