// Part of the plain Unity engine stand-in (see README): Unity's serialization rules as Instantiate and new
// components see them. Public and [SerializeField] fields of serializable types are copied (references into the
// cloned hierarchy point at the clones); serializable fields left null get Unity's defaults ("" , empty arrays
// and lists, new instances of [Serializable] classes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Serializer
    {
        /// <summary>
        /// Recursion stops once depth passes 7, a shallower limit than the 10 levels that Unity
        /// serializes.
        /// </summary>
        const int MaxDepth = 7;
        static readonly Dictionary<Type, FieldInfo[]> s_fields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] SerializedFields(Type _type)
        {
            if (s_fields.TryGetValue(_type, out FieldInfo[] fields))
            {
                return fields;
            }
            List<FieldInfo> found = new List<FieldInfo>();
            for (Type t = _type; t != null && t != typeof(object); t = t.BaseType)
            {
                found.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsNotSerialized && !f.IsInitOnly
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && IsSerializable(f.FieldType, true)));
            }
            return s_fields[_type] = found.ToArray();
        }

        static bool IsSerializable(Type _type, bool _allowCollection)
        {
            if (_type.IsPrimitive || _type.IsEnum || _type == typeof(string) || typeof(Object).IsAssignableFrom(_type))
            {
                return true;
            }
            if (_type.IsArray)
            {
                return _allowCollection && _type.GetArrayRank() == 1 && IsSerializable(_type.GetElementType(), false);
            }
            if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
            {
                return _allowCollection && IsSerializable(_type.GetGenericArguments()[0], false);
            }
            if (_type.IsInterface || typeof(Delegate).IsAssignableFrom(_type) || (_type.Namespace ?? "").StartsWith("System"))
            {
                return false;
            }
            return _type.IsSerializable || (_type.IsValueType && (_type.Namespace ?? "").StartsWith("UnityEngine"));
        }

        static object NewInstance(Type _type)
        {
            if (_type.IsValueType || _type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return RuntimeHelpers.GetUninitializedObject(_type);
            }
            return Activator.CreateInstance(_type, true);
        }

        #region Defaults

        internal static void FillDefaults(object _obj)
        {
            FillDefaults(_obj, 0);
        }

        static void FillDefaults(object _obj, int _depth)
        {
            if (_depth > MaxDepth)
            {
                return;
            }
            foreach (FieldInfo f in SerializedFields(_obj.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(_obj);
                if (value == null)
                {
                    if (t == typeof(string))
                    {
                        value = "";
                    }
                    else if (t.IsArray)
                    {
                        value = Array.CreateInstance(t.GetElementType(), 0);
                    }
                    else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        value = NewInstance(t);
                    }
                    if (value == null)
                    {
                        continue;
                    }
                    f.SetValue(_obj, value);
                }
                // Fields of struct type are not descended into, so a null string or array inside a
                // serializable struct stays null, whereas Unity gives it its default as it does
                // inside a class.
                if (!t.IsPrimitive && !t.IsEnum && t != typeof(string) && !t.IsArray && !(value is IList) && !(value is Object) && !t.IsValueType)
                {
                    FillDefaults(value, _depth + 1);
                }
            }
        }

        #endregion

        #region Clone

        static object CloneValue(object _value, Dictionary<Object, Object> _map, int _depth)
        {
            if (_value == null || _value is string || _value.GetType().IsPrimitive || _value.GetType().IsEnum)
            {
                return _value;
            }
            if (_value is Object o)
            {
                return _map.TryGetValue(o, out Object clone) ? clone : o;
            }
            if (_depth > MaxDepth)
            {
                return null;
            }
            if (_value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), _map, _depth + 1), i);
                }
                return copy;
            }
            if (_value is IList list)
            {
                IList copy = (IList)Activator.CreateInstance(_value.GetType());
                foreach (object item in list)
                {
                    copy.Add(CloneValue(item, _map, _depth + 1));
                }
                return copy;
            }
            object result = NewInstance(_value.GetType());
            CopyFields(_value, result, _map, _depth + 1);
            return result;
        }

        static void CopyFields(object _source, object _target, Dictionary<Object, Object> _map, int _depth)
        {
            foreach (FieldInfo f in SerializedFields(_source.GetType()))
            {
                f.SetValue(_target, CloneValue(f.GetValue(_source), _map, _depth));
            }
        }

        static GameObject CloneTree(GameObject _source, Dictionary<Object, Object> _map)
        {
            GameObject go = new GameObject(_source.name);
            if (_source.transform is RectTransform)
            {
                go.AddComponent<RectTransform>();
            }
            go.SetActiveRaw(_source.activeSelf);
            go.layer = _source.layer;
            go.tag = _source.tag;
            _map[_source] = go;
            _map[_source.transform] = go.transform;
            foreach (Component c in _source.m_components.Skip(1).Where(c => !c.m_destroyed))
            {
                _map[c] = go.AddRawComponent(c.GetType());
            }
            foreach (Transform child in _source.transform.m_children)
            {
                CloneTree(child.gameObject, _map).transform.SetParent(go.transform, false);
            }
            return go;
        }

        internal static Object Instantiate(Object _original, Transform _parent, bool _worldSpace, bool _hasPose = false,
            Vector3 _position = default(Vector3), Quaternion _rotation = default(Quaternion))
        {
            if (_original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            if (!(_original is GameObject) && !(_original is Component))
            {
                Object copy = (Object)NewInstance(_original.GetType());
                CopyFields(_original, copy, map, 0);
                copy.name = _original.name + "(Clone)";
                if (copy is ScriptableObject)
                {
                    EngineLoop.SendMessage(copy, "Awake");
                    EngineLoop.SendMessage(copy, "OnEnable");
                }
                return copy;
            }
            GameObject source = _original as GameObject ?? ((Component)_original).gameObject;
            SceneData scene = _parent != null ? _parent.gameObject.m_scene : null;
            GameObject root = null;
            EngineLoop.Deferred(scene, () =>
            {
                root = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
                {
                    CopyFields(pair.Key, pair.Value, map, 0);
                }
                root.name = source.name + "(Clone)";
                if (_parent != null)
                {
                    root.transform.SetParent(_parent, _worldSpace);
                }
                if (_hasPose)
                {
                    root.transform.SetPositionAndRotation(_position, _rotation);
                }
                foreach (GameObject g in root.Subtree())
                {
                    EngineLoop.AdoptClone(g);
                }
            });
            return map[_original];
        }

        #endregion
    }
}
