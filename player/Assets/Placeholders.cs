using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ECDS2017.Player
{
    /// Fills every serialized UnityEngine.Object reference that a prefab's own (game) components leave null with a
    /// blank placeholder, so that a prefab sets by hand only what its code needs: a child GameObject named after the
    /// field (with the component the field needs), a ScriptableObject instance, a blank sprite…
    public static class Placeholders
    {
        /// Call it inside EngineLoop.Asset; the fields named in _leaveNull stay null (where null means "none").
        public static GameObject Fill(GameObject _prefab, params string[] _leaveNull)
        {
            foreach (Component c in _prefab.GetComponentsInChildren<Component>(true).Where(c => c.GetType().Assembly != typeof(Object).Assembly).ToList())
            {
                for (Type t = c.GetType(); t.Assembly != typeof(Object).Assembly; t = t.BaseType)
                {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (typeof(Object).IsAssignableFrom(f.FieldType) && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField)))
                            && !_leaveNull.Contains(f.Name) && f.GetValue(c) as Object == null)
                        {
                            f.SetValue(c, Placeholder(f.FieldType, f.Name, c.transform));
                        }
                    }
                }
            }
            return _prefab;
        }

        private static Object Placeholder(Type _type, string _name, Transform _parent)
        {
            Type type = _type.IsAbstract ? _type.Assembly.GetTypes().Where(t => _type.IsAssignableFrom(t) && !t.IsAbstract).OrderBy(t => t.Name).First() : _type;
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject child = new GameObject(_name, typeof(RectTransform));
                child.transform.SetParent(_parent, false);
                return type == typeof(GameObject) ? child : typeof(Transform).IsAssignableFrom(type) ? child.transform : (Object)child.AddComponent(type);
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                return ScriptableObject.CreateInstance(type);
            }
            return type.GetConstructor(Type.EmptyTypes) != null ? (Object)Activator.CreateInstance(type) : null;
        }
    }
}
