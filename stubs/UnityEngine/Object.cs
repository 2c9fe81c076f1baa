// Stand-in for UnityEngine.Object and ScriptableObject (part of the plain Unity engine stand-in, see README):
// Unity's null rules, Instantiate of hierarchies, Destroy at the end of the frame, DontDestroyOnLoad, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int s_nextId = 1;
        /// <summary>
        /// Ids here count up from 1 for every object, whereas Unity gives objects created at run
        /// time negative ids.
        /// </summary>
        readonly int m_instanceId = s_nextId++;
        internal bool m_destroyed;
        [SerializeField] string m_Name = "";

        /// <summary>
        /// Unity throws when the name of a destroyed object is read or set; this stub has no such
        /// check and keeps answering.
        /// </summary>
        public virtual string name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }

        public int GetInstanceID()
        {
            return m_instanceId;
        }

        static bool IsNull(Object _o)
        {
            return ReferenceEquals(_o, null) || _o.m_destroyed;
        }

        public static bool operator ==(Object _a, Object _b)
        {
            bool an = IsNull(_a), bn = IsNull(_b);
            if (an || bn)
            {
                return an && bn;
            }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b)
        {
            return !(_a == _b);
        }

        public static implicit operator bool(Object _o)
        {
            return !IsNull(_o);
        }

        public override bool Equals(object _other)
        {
            return _other is Object o ? this == o : _other == null && m_destroyed;
        }

        public override int GetHashCode()
        {
            return m_instanceId;
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        #region Instantiate

        public static Object Instantiate(Object _original)
        {
            return Serializer.Instantiate(_original, null, false);
        }

        public static Object Instantiate(Object _original, Transform _parent)
        {
            return Serializer.Instantiate(_original, _parent, false);
        }

        public static Object Instantiate(Object _original, Transform _parent, bool _instantiateInWorldSpace)
        {
            return Serializer.Instantiate(_original, _parent, _instantiateInWorldSpace);
        }

        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
        {
            return Instantiate(_original, _position, _rotation, null);
        }

        public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation, Transform _parent)
        {
            return Serializer.Instantiate(_original, _parent, false, true, _position, _rotation);
        }

        public static T Instantiate<T>(T _original) where T : Object
        {
            return (T)Instantiate((Object)_original);
        }

        public static T Instantiate<T>(T _original, Transform _parent) where T : Object
        {
            return (T)Instantiate((Object)_original, _parent);
        }

        public static T Instantiate<T>(T _original, Transform _parent, bool _worldPositionStays) where T : Object
        {
            return (T)Instantiate((Object)_original, _parent, _worldPositionStays);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
        {
            return (T)Instantiate((Object)_original, _position, _rotation);
        }

        public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation, Transform _parent) where T : Object
        {
            return (T)Instantiate((Object)_original, _position, _rotation, _parent);
        }

        #endregion

        #region Destroy

        public static void Destroy(Object _obj)
        {
            Destroy(_obj, 0f);
        }

        public static void Destroy(Object _obj, float _t)
        {
            if (!IsNull(_obj))
            {
                EngineLoop.ScheduleDestroy(_obj, _t);
            }
        }

        public static void DestroyImmediate(Object _obj)
        {
            if (!IsNull(_obj))
            {
                EngineLoop.DestroyNow(_obj);
            }
        }

        /// <summary>
        /// This stub moves the root of any hierarchy the object is in, whereas Unity only accepts a
        /// root GameObject or a component on one, and for other objects logs a warning and leaves
        /// them as they are.
        /// </summary>
        public static void DontDestroyOnLoad(Object _target)
        {
            GameObject go = _target as GameObject ?? (_target as Component)?.gameObject;
            if (go != null)
            {
                go.transform.root.gameObject.MoveToScene(SceneManagement.SceneManager.DontDestroyScene);
            }
        }

        // called when the object is really destroyed (end of frame, scene unload, DestroyImmediate)
        internal virtual void OnDestroyedByEngine()
        {
            m_destroyed = true;
        }

        #endregion

        #region Find

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type _type)
        {
            return FindAll(_type).FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return FindAll(typeof(T)).Cast<T>().ToArray();
        }

        public static Object[] FindObjectsOfType(Type _type)
        {
            return FindAll(_type).ToArray();
        }

        static IEnumerable<Object> FindAll(Type _type)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(_type))
            {
                return ScriptableObject.s_instances.Where(o => !o.m_destroyed && _type.IsInstanceOfType(o)).Cast<Object>().ToList();
            }
            List<Object> found = new List<Object>();
            foreach (GameObject go in EngineLoop.LiveObjects)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                if (_type == typeof(GameObject))
                {
                    found.Add(go);
                    continue;
                }
                foreach (Component c in go.m_components)
                {
                    if (_type.IsInstanceOfType(c) && !c.m_destroyed)
                    {
                        found.Add(c);
                    }
                }
            }
            return found;
        }

        #endregion
    }

    public class ScriptableObject : Object
    {
        internal static readonly List<ScriptableObject> s_instances = new List<ScriptableObject>();

        public ScriptableObject()
        {
            s_instances.Add(this);
        }

        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        public static ScriptableObject CreateInstance(Type _type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(_type, true);
            Serializer.FillDefaults(so);
            EngineLoop.SendMessage(so, "Awake");
            EngineLoop.SendMessage(so, "OnEnable");
            return so;
        }

        internal override void OnDestroyedByEngine()
        {
            EngineLoop.SendMessage(this, "OnDisable");
            EngineLoop.SendMessage(this, "OnDestroy");
            base.OnDestroyedByEngine();
            s_instances.Remove(this);
        }
    }
}
