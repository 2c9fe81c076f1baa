// Stand-in for UnityEngine.GameObject (part of the plain Unity engine stand-in, see README): components,
// active state driving Awake/OnEnable/OnDisable, the scene it lives in, component queries.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public enum SendMessageOptions
    {
        RequireReceiver,
        DontRequireReceiver
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal SceneData m_scene;
        bool m_activeSelf = true;

        /// <summary>
        /// Any int is kept here, while Unity's layer setter accepts only 0 to 31 and reports an
        /// error for other values.
        /// </summary>
        public int layer;
        /// <summary>
        /// Any string is kept here, while Unity's tag setter throws for a tag that is not defined
        /// in the tag manager.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string _name) : this(_name, Type.EmptyTypes)
        {
        }

        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            Transform t = new Transform();
            t.m_gameObject = this;
            m_components.Add(t);
            EngineLoop.Register(this);
            foreach (Type type in _components)
            {
                AddComponent(type);
            }
        }

        public Transform transform
        {
            get { return (Transform)m_components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Scene scene
        {
            get { return new Scene(m_scene); }
        }

        internal bool IsAsset
        {
            get { return m_scene == null; }
        }

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!m_activeSelf || m_destroyed || IsAsset)
                {
                    return false;
                }
                Transform parent = transform.parent;
                return parent == null || parent.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool _value)
        {
            if (m_activeSelf == _value)
            {
                return;
            }
            List<GameObject> subtree = Subtree().ToList();
            List<bool> before = subtree.Select(g => g.activeInHierarchy).ToList();
            m_activeSelf = _value;
            EngineLoop.RefreshActive(subtree, before);
        }

        internal void SetActiveRaw(bool _value)
        {
            m_activeSelf = _value;
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.m_children.ToList())
            {
                foreach (GameObject g in child.gameObject.Subtree())
                {
                    yield return g;
                }
            }
        }

        internal void MoveToScene(SceneData _scene)
        {
            foreach (GameObject g in Subtree())
            {
                g.m_scene = _scene;
            }
        }

        public bool CompareTag(string _tag)
        {
            return tag == _tag;
        }

        #region Components

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type _type)
        {
            foreach (RequireComponent req in _type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(req.m_Type0) == null)
                {
                    AddComponent(req.m_Type0);
                }
            }
            if (typeof(Transform).IsAssignableFrom(_type))
            {
                // a RectTransform takes the place of the plain Transform, as in Unity
                Transform old = transform;
                if (old.GetType() == _type)
                {
                    return old;
                }
                Transform t = (Transform)Activator.CreateInstance(_type, true);
                t.m_gameObject = this;
                t.TakeOver(old);
                m_components[0] = t;
                return t;
            }
            Component c = (Component)Activator.CreateInstance(_type, true);
            c.m_gameObject = this;
            Serializer.FillDefaults(c);
            m_components.Add(c);
            EngineLoop.ComponentAdded(c);
            return c;
        }

        // used by Instantiate: the component is created but not awoken, its fields come from the original
        internal Component AddRawComponent(Type _type)
        {
            if (typeof(Transform).IsAssignableFrom(_type))
            {
                return AddComponent(_type);
            }
            Component c = (Component)Activator.CreateInstance(_type, true);
            c.m_gameObject = this;
            m_components.Add(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type _type)
        {
            return m_components.FirstOrDefault(c => !c.m_destroyed && _type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>()
        {
            return m_components.Where(c => !c.m_destroyed && c is T).Cast<T>().ToArray();
        }

        public Component[] GetComponents(Type _type)
        {
            return m_components.Where(c => !c.m_destroyed && _type.IsInstanceOfType(c)).ToArray();
        }

        public T GetComponentInChildren<T>(bool _includeInactive = false)
        {
            return GetComponentsInChildren<T>(_includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool _includeInactive = false)
        {
            return Subtree().Where(g => _includeInactive || g.activeInHierarchy || (IsAsset && g.activeSelf))
                .SelectMany(g => g.GetComponents<T>()).ToArray();
        }

        /// <summary>
        /// This stub searches every object up the parent chain, while Unity's overload without
        /// includeInactive matches components only on active GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        #endregion

        /// <summary>
        /// This stub ignores _options, while under RequireReceiver Unity logs an error when no
        /// component has the method.
        /// </summary>
        public void SendMessage(string _methodName, object _value = null, SendMessageOptions _options = SendMessageOptions.RequireReceiver)
        {
            foreach (Component c in m_components.ToList())
            {
                if (c is Behaviour)
                {
                    EngineLoop.SendMessage(c, _methodName, _value);
                }
            }
        }

        /// <summary>
        /// Only the name is compared here, while Unity's Find also takes a path with '/' that walks
        /// down the hierarchy.
        /// </summary>
        public static GameObject Find(string _name)
        {
            return EngineLoop.LiveObjects.FirstOrDefault(g => g.activeInHierarchy && g.name == _name);
        }

        /// <summary>
        /// Unity throws for a tag that is not defined in the tag manager, while here an unknown tag
        /// just finds nothing.
        /// </summary>
        public static GameObject FindWithTag(string _tag)
        {
            return EngineLoop.LiveObjects.FirstOrDefault(g => g.activeInHierarchy && g.tag == _tag);
        }

        public static GameObject FindGameObjectWithTag(string _tag)
        {
            return FindWithTag(_tag);
        }
    }
}
