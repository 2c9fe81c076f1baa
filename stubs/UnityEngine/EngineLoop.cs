// Part of the plain Unity engine stand-in (see README): the frame loop with simulated time that the Unity
// player runs (Start, FixedUpdate and physics, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, Destroy),
// the messages called by reflection, and the deferred Awake/OnEnable of scenes and instantiated hierarchies.
// The player (player/) and the tests drive it.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        // length of one simulated frame in seconds
        public static float FrameStep = 1f / 30f;
        // when set, frames are paced to the wall clock as in the Unity player
        public static bool Paced;
        public static bool QuitRequested { get; private set; }

        internal static int FixedStepCount;
        internal static event Action PhysicsStep;

        static readonly List<GameObject> s_live = new List<GameObject>();
        static readonly List<Behaviour> s_behaviours = new List<Behaviour>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<GameObject> s_pending = new List<GameObject>();
        static int s_deferDepth;
        static int s_assetDepth;
        static SceneData s_buildScene;
        static float s_fixedAccumulator;
        static readonly Stopwatch s_wall = Stopwatch.StartNew();

        internal static IEnumerable<GameObject> LiveObjects
        {
            get { return s_live.Where(g => !g.m_destroyed).ToList(); }
        }

        #region Objects

        internal static void Register(GameObject _go)
        {
            if (s_assetDepth > 0)
            {
                return;
            }
            _go.m_scene = s_buildScene ?? SceneManager.ActiveSceneData;
            s_live.Add(_go);
            if (s_deferDepth > 0)
            {
                s_pending.Add(_go);
            }
        }

        internal static void ComponentAdded(Component _c)
        {
            if (!(_c is Behaviour b) || _c.gameObject.IsAsset)
            {
                return;
            }
            s_behaviours.Add(b);
            if (s_deferDepth == 0 && _c.gameObject.activeInHierarchy)
            {
                Activate(b);
            }
        }

        // components created by Instantiate join here after their fields were copied
        internal static void AdoptClone(GameObject _go)
        {
            foreach (Component c in _go.m_components)
            {
                if (c is Behaviour b && !_go.IsAsset)
                {
                    s_behaviours.Add(b);
                }
            }
        }

        static void Activate(Behaviour _b)
        {
            if (!_b.m_awoken)
            {
                _b.m_awoken = true;
                SendMessage(_b, "Awake");
            }
            if (_b.enabled && !_b.m_enableDelivered && !_b.m_destroyed && _b.gameObject.activeInHierarchy)
            {
                _b.m_enableDelivered = true;
                SendMessage(_b, "OnEnable");
            }
        }

        static void Deactivate(Behaviour _b)
        {
            if (_b.m_enableDelivered)
            {
                _b.m_enableDelivered = false;
                SendMessage(_b, "OnDisable");
            }
        }

        internal static void RefreshBehaviour(Behaviour _b)
        {
            if (_b.gameObject == null || !_b.m_awoken || !_b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (_b.enabled)
            {
                Activate(_b);
            }
            else
            {
                Deactivate(_b);
            }
        }

        internal static void RefreshActive(List<GameObject> _subtree, List<bool> _before)
        {
            for (int i = 0; i < _subtree.Count; i++)
            {
                GameObject g = _subtree[i];
                bool now = g.activeInHierarchy;
                if (now == _before[i] || (s_deferDepth > 0 && s_pending.Contains(g)))
                {
                    continue;
                }
                foreach (Component c in g.m_components.ToList())
                {
                    if (!(c is Behaviour b) || c.m_destroyed)
                    {
                        continue;
                    }
                    if (now)
                    {
                        Activate(b);
                    }
                    else
                    {
                        Deactivate(b);
                        (b as MonoBehaviour)?.StopAllCoroutines();
                    }
                }
            }
        }

        // runs _build with Awake/OnEnable held back until it returns, as when Unity loads a scene
        internal static void Deferred(SceneData _scene, Action _build)
        {
            SceneData previous = s_buildScene;
            s_buildScene = _scene ?? s_buildScene;
            s_deferDepth++;
            try
            {
                _build();
            }
            finally
            {
                s_deferDepth--;
                s_buildScene = previous;
            }
            if (s_deferDepth == 0)
            {
                List<GameObject> pending = s_pending.ToList();
                s_pending.Clear();
                foreach (GameObject g in pending)
                {
                    if (g.activeInHierarchy)
                    {
                        foreach (Component c in g.m_components.ToList())
                        {
                            if (c is Behaviour b && !c.m_destroyed)
                            {
                                Activate(b);
                            }
                        }
                    }
                }
            }
        }

        internal static bool BuildingAsset
        {
            get { return s_assetDepth > 0; }
        }

        // builds an asset (a prefab): its GameObjects belong to no scene and get no messages
        public static T Asset<T>(Func<T> _build)
        {
            s_assetDepth++;
            try
            {
                return _build();
            }
            finally
            {
                s_assetDepth--;
            }
        }

        internal static void ScheduleDestroy(Object _obj, float _delay)
        {
            s_destroyQueue.Add(new KeyValuePair<Object, float>(_obj, Time.time + _delay));
        }

        internal static void DestroyNow(Object _obj)
        {
            if (_obj.m_destroyed)
            {
                return;
            }
            if (_obj is GameObject go)
            {
                List<GameObject> subtree = go.Subtree().ToList();
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.m_components.ToList())
                    {
                        if (c is Behaviour b)
                        {
                            Deactivate(b);
                        }
                    }
                }
                foreach (GameObject g in subtree)
                {
                    foreach (Component c in g.m_components.ToList())
                    {
                        DestroyComponent(c, false);
                    }
                    g.m_destroyed = true;
                    s_live.Remove(g);
                }
                go.transform.DetachFromParent();
                return;
            }
            if (_obj is Component comp)
            {
                // Destroying a Transform here destroys its whole GameObject. Unity refuses to
                // destroy a Transform component and logs an error that asks for the GameObject to
                // be destroyed instead.
                if (comp is Transform)
                {
                    DestroyNow(comp.gameObject);
                    return;
                }
                DestroyComponent(comp, true);
                comp.gameObject.m_components.Remove(comp);
                return;
            }
            _obj.OnDestroyedByEngine();
        }

        static void DestroyComponent(Component _c, bool _disable)
        {
            if (_c is Behaviour b)
            {
                if (_disable)
                {
                    Deactivate(b);
                }
                (b as MonoBehaviour)?.StopAllCoroutines();
                if (b.m_awoken)
                {
                    SendMessage(b, "OnDestroy");
                }
                s_behaviours.Remove(b);
            }
            _c.m_destroyed = true;
        }

        #endregion

        #region Messages

        static MethodInfo FindMethod(Type _type, string _name)
        {
            if (s_methods.TryGetValue((_type, _name), out MethodInfo found))
            {
                return found;
            }
            for (Type t = _type; t != null && t != typeof(Object); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == _name && !m.IsGenericMethodDefinition)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
                if (found != null)
                {
                    break;
                }
            }
            s_methods[(_type, _name)] = found;
            return found;
        }

        // calls the named method (any access) as Unity sends a message; returns its result
        internal static object SendMessage(Object _target, string _name, params object[] _args)
        {
            MethodInfo m = FindMethod(_target.GetType(), _name);
            if (m == null)
            {
                return null;
            }
            ParameterInfo[] pars = m.GetParameters();
            object[] args = new object[pars.Length];
            for (int i = 0; i < pars.Length; i++)
            {
                args[i] = _args != null && i < _args.Length ? _args[i] : (pars[i].HasDefaultValue ? pars[i].DefaultValue : null);
            }
            try
            {
                object result = m.Invoke(_target, args);
                if (_name == "Start" && result is System.Collections.IEnumerator routine && _target is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                    return null;
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        static IEnumerable<Behaviour> Running()
        {
            return s_behaviours.Where(b => !b.m_destroyed && b.m_enableDelivered && b.enabled && b.gameObject.activeInHierarchy && !Dying(b)).ToList();
        }

        // an object that Destroy was called on gets no more Start or Update, as in Unity
        static bool Dying(Behaviour _b)
        {
            foreach (KeyValuePair<Object, float> d in s_destroyQueue)
            {
                if (d.Value <= Time.time && (d.Key == _b || d.Key is GameObject g && _b.transform.IsChildOf(g.transform)))
                {
                    return true;
                }
            }
            return false;
        }

        static void Broadcast(string _message, bool _startedOnly)
        {
            foreach (Behaviour b in Running())
            {
                if ((!_startedOnly || b.m_started) && b.m_enableDelivered && !b.m_destroyed)
                {
                    SendMessage(b, _message);
                }
            }
        }

        // sends a message to every live behaviour (OnApplicationPause, OnApplicationQuit)
        public static void BroadcastAll(string _message, params object[] _args)
        {
            foreach (Behaviour b in s_behaviours.Where(b => !b.m_destroyed && b.m_awoken).ToList())
            {
                SendMessage(b, _message, _args);
            }
        }

        #endregion

        #region Frame

        public static void Frame()
        {
            long frameStart = s_wall.ElapsedMilliseconds;
            Time.Advance(FrameStep);
            SceneManager.ProcessPending();

            foreach (Behaviour b in Running())
            {
                if (!b.m_started && b.m_enableDelivered)
                {
                    b.m_started = true;
                    SendMessage(b, "Start");
                }
            }

            s_fixedAccumulator += Time.deltaTime;
            while (s_fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0f)
            {
                s_fixedAccumulator -= Time.fixedDeltaTime;
                Broadcast("FixedUpdate", true);
                FixedStepCount++;
                PhysicsStep?.Invoke();
                Coroutines.ResumeFixed();
            }

            Broadcast("Update", true);
            foreach (Behaviour b in Running())
            {
                (b as MonoBehaviour)?.RunInvokes();
            }
            Coroutines.ResumeUpdate();
            Broadcast("LateUpdate", true);
            GUI.BeginPass();
            // OnGUI runs once per frame here, in a single pass between GUI.BeginPass and
            // GUI.EndPass. Unity can call it several times per frame, once for each GUI event such
            // as layout, repaint and input.
            Broadcast("OnGUI", true);
            GUI.EndPass();
            Coroutines.ResumeEndOfFrame();

            foreach (KeyValuePair<Object, float> d in s_destroyQueue.Where(d => d.Value <= Time.time).ToList())
            {
                s_destroyQueue.Remove(d);
                if (d.Key)
                {
                    DestroyNow(d.Key);
                }
            }

            if (Paced)
            {
                int wait = (int)(FrameStep * 1000f) - (int)(s_wall.ElapsedMilliseconds - frameStart);
                if (wait > 0)
                {
                    Thread.Sleep(wait);
                }
            }
        }

        // runs frames for the given simulated seconds
        public static void RunFor(float _seconds)
        {
            float end = Time.unscaledTime + _seconds;
            while (Time.unscaledTime < end - 0.0001f && !QuitRequested)
            {
                Frame();
            }
        }

        // runs frames until the condition holds or the simulated seconds run out; returns the condition
        public static bool RunUntil(Func<bool> _condition, float _maxSeconds)
        {
            float end = Time.unscaledTime + _maxSeconds;
            while (!_condition())
            {
                if (Time.unscaledTime >= end || QuitRequested)
                {
                    return false;
                }
                Frame();
            }
            return true;
        }

        internal static void RequestQuit()
        {
            BroadcastAll("OnApplicationQuit");
            QuitRequested = true;
        }

        // forgets every object, scene and timer: a fresh engine for the next test
        public static void Reset()
        {
            foreach (GameObject g in s_live)
            {
                g.m_destroyed = true;
                g.m_components.ForEach(c => c.m_destroyed = true);
            }
            s_live.Clear();
            s_behaviours.Clear();
            s_destroyQueue.Clear();
            s_pending.Clear();
            Coroutines.s_all.Clear();
            ScriptableObject.s_instances.Clear();
            s_deferDepth = 0;
            s_assetDepth = 0;
            s_buildScene = null;
            s_fixedAccumulator = 0f;
            FixedStepCount = 0;
            QuitRequested = false;
            Paced = false;
            Time.ResetClock();
            SceneManager.ResetScenes();
            Resources.Clear();
            Application.ResetState();
            GUI.BeginPass();
            GUI.EndPass();
            AndroidJavaClass.ResetState();
            GameLibrary.Platform.iOS.ReplayKit.Binding.ResetState();
        }

        #endregion
    }
}
