/*
 * Gives every saved class a base that fills its members with defaults when it is built, and
 * caches, per type, the reflected [Data] and [Child] members that DataContainerFactory walks. The
 * constructor gets the type's members from DataMember.Of, with base-class members first, and lets
 * each one set its default before the DefaultPostInitWithPropertiesCustom hook runs. DataMember
 * converts declared defaults to the member type, creates child instances and fills CryptedData
 * wrappers through their StoredValue property. Upgrade passes each version step from the factory
 * on to UpgradeCustom.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Core.Utils;

namespace GameLibrary.Core.Data
{
    /// A class whose [Data] values and [Child] containers and collections are saved and loaded.
    /// A new instance holds the declared defaults and empty children.
    public abstract class DataContainer
    {
        protected DataContainer()
        {
            // This runs in the base constructor, which comes after derived field initializers but
            // before derived constructor bodies. Defaults set here can overwrite initializer
            // values, and a derived constructor can still overwrite them.
            foreach (DataMember member in DataMember.Of(GetType()))
            {
                member.InitDefault(this);
            }
            // Runs once every member holds its default or a newly created child.
            DefaultPostInitWithPropertiesCustom();
        }

        protected virtual void DefaultPostInitWithPropertiesCustom()
        {
        }

        /// Called once the container was loaded (or newly created as a game).
        public virtual void PostLoad()
        {
        }

        /// Called for each version step when older data was read; _dataVersion is the version reached.
        protected virtual bool UpgradeCustom(DataSerializerReader _data, uint _dataVersion)
        {
            // Returning false makes DataContainerFactory.ReadContainer throw InvalidDataException
            // for that step.
            return true;
        }

        internal bool Upgrade(DataSerializerReader _data, uint _dataVersion)
        {
            return UpgradeCustom(_data, _dataVersion);
        }
    }

    /// A [Data] or [Child] member of a DataContainer type, found by reflection.
    internal sealed class DataMember
    {
        /// <summary>
        /// One cached list per type, shared by all threads under a lock on this dictionary; entries
        /// are only ever added.
        /// </summary>
        private static readonly Dictionary<Type, List<DataMember>> s_members = new Dictionary<Type, List<DataMember>>();

        private FieldInfo m_field;
        private PropertyInfo m_property;

        public string Key { get; private set; }
        public bool IsChild { get; private set; }
        public uint Version { get; private set; }
        public bool IsObsolete { get; private set; }
        public object DefaultValue { get; private set; }

        public Type Type
        {
            get { return m_field != null ? m_field.FieldType : m_property.PropertyType; }
        }

        public object Get(object _owner)
        {
            return m_field != null ? m_field.GetValue(_owner) : m_property.GetValue(_owner);
        }

        public void Set(object _owner, object _value)
        {
            if (m_field != null)
            {
                m_field.SetValue(_owner, _value);
            }
            else
            {
                m_property.SetValue(_owner, _value);
            }
        }

        public static List<DataMember> Of(Type _type)
        {
            lock (s_members)
            {
                if (s_members.TryGetValue(_type, out List<DataMember> found))
                {
                    return found;
                }
                // A DataContainer base type contributes its members first. They are copied into a
                // new list, so adding the subtype's members leaves the base type's cached list
                // unchanged. The recursive call takes the same lock again, which Monitor allows.
                found = _type.BaseType != null && typeof(DataContainer).IsAssignableFrom(_type.BaseType) ? new List<DataMember>(Of(_type.BaseType)) : new List<DataMember>();
                // DeclaredOnly stops inherited members from being found a second time, because the
                // base list already holds them.
                const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                // Sorting by MetadataToken keeps metadata order. The token's top byte names the
                // metadata table, so all fields sort before all properties.
                foreach (MemberInfo m in _type.GetFields(flags).Cast<MemberInfo>().Concat(_type.GetProperties(flags)).OrderBy(m => m.MetadataToken))
                {
                    DataAttribute data = m.GetCustomAttribute<DataAttribute>();
                    ChildAttribute child = m.GetCustomAttribute<ChildAttribute>();
                    // When a member has both attributes, IsChild is true, but Key, Version and
                    // DefaultValue come from DataAttribute.
                    if (data == null && child == null)
                    {
                        continue;
                    }
                    found.Add(new DataMember
                    {
                        m_field = m as FieldInfo,
                        m_property = m as PropertyInfo,
                        Key = data != null ? data.Key : child.Key,
                        IsChild = child != null,
                        Version = data != null ? data.Version : child.Version,
                        IsObsolete = data != null && data.IsObsolete,
                        DefaultValue = data?.DefaultValue
                    });
                }
                s_members[_type] = found;
                return found;
            }
        }

        public void InitDefault(object _owner)
        {
            Type type = Type;
            // A child is created only when it is null and its type is not abstract; non-public
            // constructors are allowed. An abstract child stays null.
            if (IsChild)
            {
                if (Get(_owner) == null && !type.IsAbstract)
                {
                    Set(_owner, Activator.CreateInstance(type, true));
                }
                return;
            }
            // An existing CryptedData wrapper is reused. Otherwise a new one is made, and
            // StoredValue is set only when a default was declared.
            if (IsCrypted(type))
            {
                object crypted = Get(_owner) ?? Activator.CreateInstance(type);
                if (DefaultValue != null)
                {
                    type.GetProperty("StoredValue").SetValue(crypted, ConvertValue(DefaultValue, type.GetGenericArguments()[0]));
                }
                Set(_owner, crypted);
            }
            else if (m_property != null || DefaultValue != null)
            {
                Set(_owner, ConvertValue(DefaultValue, type));
            }
        }

        public static bool IsCrypted(Type _type)
        {
            return _type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(CryptedData<>);
        }

        public static object ConvertValue(object _value, Type _type)
        {
            try
            {
                // Null becomes the value type's default (0, false...) or stays null for a
                // reference type. A value that already has the target type is returned as it is.
                if (_value == null || _type.IsInstanceOfType(_value))
                {
                    return _value ?? (_type.IsValueType ? Activator.CreateInstance(_type) : null);
                }
                // For example, an int default of 5 on a float member gives 5f, and 2 on an enum
                // member gives the enum value 2. Strings are parsed with the invariant culture.
                return _type.IsEnum ? Enum.ToObject(_type, _value) : Convert.ChangeType(_value, _type, CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // A value that cannot be converted, such as "abc" for an int member, gives the
                // type's default instead of an exception.
                return _type.IsValueType ? Activator.CreateInstance(_type) : null;
            }
        }
    }
}
