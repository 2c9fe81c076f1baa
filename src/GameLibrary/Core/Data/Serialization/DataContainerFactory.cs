/*
 * Turns a DataContainer tree into nested keyed nodes of a DataContextWriter and reads it back from
 * a DataContextReader. Serialize and Deserialize open the named context, handle the master header,
 * and start the recursive WriteChild or ReadChild at path "" with the caller's key. Each node's
 * path is its parent's path plus "/" plus its key, and references point to these paths. Value-like
 * types go straight through WriteValue and ReadValue by TypeCode. Anything else becomes a
 * begun-and-ended node holding a type marker, and reading walks the same keys and nesting that
 * writing produced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Data.Serialization.Implementation;

namespace GameLibrary.Core.Data.Serialization
{
    /// Writes and reads DataContainers through a serializer's context: each container is a node with its concrete
    /// type, its class version and its [Data] values and [Child] children; lists and dictionaries are nodes of
    /// numbered entries. Older data is upgraded version by version through UpgradeCustom. A container that one call
    /// meets again is written as a reference to the path where it was first written and read back as that object.
    public static class DataContainerFactory
    {
        /// <summary>
        /// Each node's TYPE_KEY holds one of four markers: a full type name, an empty string for
        /// null, COLLECTION_TYPE for a list or dictionary, or REFERENCE_TYPE for a container
        /// already written.
        /// </summary>
        private const string TYPE_KEY = "#type";
        private const string VERSION_KEY = "#version";
        private const string COUNT_KEY = "Count";
        private const string COLLECTION_TYPE = "*";
        private const string REFERENCE_TYPE = "&";
        private const string REFERENCE_KEY = "#ref";

        /// <summary>
        /// The lookup does not inherit, so a subclass without its own DataClass attribute reports 0
        /// even when its base type declares a version.
        /// </summary>
        public static uint VersionOf(Type _type)
        {
            DataClassAttribute attribute = _type.GetCustomAttribute<DataClassAttribute>(false);
            return attribute != null ? attribute.Version : 0u;
        }

        #region Serialize

        public static bool Serialize<T>(DataSerializerWriter _writer, string _context, string _key, T _data) where T : DataContainer
        {
            DataContextWriter context = _writer.GetContext(_context);
            if (context == null || !context.IsValid)
            {
                return false;
            }
            // The master header goes in before the root node, and Flush runs only after the whole
            // tree has been written.
            context.WriteMasterHeader();
            // The map compares by reference, so two equal but distinct containers are both written
            // out in full.
            WriteChild(context, string.Empty, _key, _data, typeof(T), new Dictionary<DataContainer, string>(ReferenceEqualityComparer.Instance));
            context.Flush();
            return true;
        }

        private static void WriteContainer(DataContextWriter _context, string _path, DataContainer _data, Dictionary<DataContainer, string> _written)
        {
            // FullName carries no assembly name, which is why ReadChild searches every loaded
            // assembly when Type.GetType fails.
            _context.WriteString(TYPE_KEY, _data.GetType().FullName);
            _context.WriteUInt(VERSION_KEY, VersionOf(_data.GetType()));
            // Obsolete members are not written. ReadContainer still reads them whenever their
            // Version allows.
            foreach (DataMember member in DataMember.Of(_data.GetType()).Where(m => !m.IsObsolete))
            {
                WriteChild(_context, _path, member.Key, member.Get(_data), member.Type, _written);
            }
        }

        private static void WriteChild(DataContextWriter _context, string _parent, string _key, object _value, Type _type, Dictionary<DataContainer, string> _written)
        {
            // Value-like types are written inline under their key without a node of their own, so
            // they add no path segment.
            if (IsValue(_type))
            {
                WriteValue(_context, _key, _value, _type);
                return;
            }
            // For example, root key "Save" gives "/Save", its member "Items" gives "/Save/Items",
            // and list entry 2 gives "/Save/Items/2".
            string path = _parent + "/" + _key;
            _context.BeginWrite(_key);
            if (_value == null)
            {
                _context.WriteString(TYPE_KEY, string.Empty);
            }
            else if (_value is DataContainer container)
            {
                // A container already met in this call is written as the path where it first
                // appeared. It is recorded before its members are written, so a cycle back to an
                // ancestor ends in a reference rather than endless recursion.
                if (_written.TryGetValue(container, out string first))
                {
                    _context.WriteString(TYPE_KEY, REFERENCE_TYPE);
                    _context.WriteString(REFERENCE_KEY, first);
                }
                else
                {
                    _written.Add(container, path);
                    WriteContainer(_context, path, container, _written);
                }
            }
            else if (_value is IDictionary dictionary)
            {
                // The key and value types come from the declared type's generic arguments, so the
                // member must be declared with a generic dictionary type.
                Type[] args = _type.GetGenericArguments();
                _context.WriteString(TYPE_KEY, COLLECTION_TYPE);
                _context.WriteInt(COUNT_KEY, dictionary.Count);
                int i = 0;
                // Each entry is a node named by its index that holds "Key" and "Value" children.
                // For example, entry 0's key sits at path ".../0/Key".
                foreach (DictionaryEntry entry in dictionary)
                {
                    _context.BeginWrite(i.ToString());
                    string entryPath = path + "/" + i;
                    WriteChild(_context, entryPath, "Key", entry.Key, args[0], _written);
                    WriteChild(_context, entryPath, "Value", entry.Value, args[1], _written);
                    // The post-increment closes the node under the same index it was opened with,
                    // then advances i.
                    _context.EndWrite((i++).ToString());
                }
            }
            else if (_value is IList list)
            {
                // Arrays implement IList and take this branch. Dictionaries are tested first, so a
                // type that is both a dictionary and a list is written as a dictionary.
                Type element = ElementType(_type);
                _context.WriteString(TYPE_KEY, COLLECTION_TYPE);
                _context.WriteInt(COUNT_KEY, list.Count);
                for (int i = 0; i < list.Count; i++)
                {
                    // List entries are direct children keyed by index, without the per-entry node
                    // that dictionary entries get.
                    WriteChild(_context, path, i.ToString(), list[i], element, _written);
                }
            }
            _context.EndWrite(_key);
        }

        private static void WriteValue(DataContextWriter _context, string _key, object _value, Type _type)
        {
            // A CryptedData member is written as its StoredValue, using the inner type's format.
            if (DataMember.IsCrypted(_type))
            {
                _type = _type.GetGenericArguments()[0];
                _value = _value == null ? null : _value.GetType().GetProperty("StoredValue").GetValue(_value);
            }
            // Enums are stored as long, so an enum value 3 is written as 3L whatever its
            // underlying type.
            if (_type.IsEnum)
            {
                _context.WriteLong(_key, Convert.ToInt64(_value));
                return;
            }
            // Each cast unboxes and needs the exact runtime type. For a numeric type, a null value
            // throws here.
            switch (Type.GetTypeCode(_type))
            {
                case TypeCode.Byte: _context.WriteByte(_key, (byte)_value); break;
                case TypeCode.SByte: _context.WriteSByte(_key, (sbyte)_value); break;
                case TypeCode.Int16: _context.WriteShort(_key, (short)_value); break;
                case TypeCode.UInt16: _context.WriteUShort(_key, (ushort)_value); break;
                case TypeCode.Int32: _context.WriteInt(_key, (int)_value); break;
                case TypeCode.UInt32: _context.WriteUInt(_key, (uint)_value); break;
                case TypeCode.Int64: _context.WriteLong(_key, (long)_value); break;
                case TypeCode.UInt64: _context.WriteULong(_key, (ulong)_value); break;
                case TypeCode.Single: _context.WriteFloat(_key, (float)_value); break;
                case TypeCode.Double: _context.WriteDouble(_key, (double)_value); break;
                case TypeCode.Boolean: _context.WriteBool(_key, (bool)_value); break;
                case TypeCode.Char: _context.WriteChar(_key, (char)_value); break;
                case TypeCode.String: _context.WriteString(_key, (string)_value); break;
                case TypeCode.Decimal: _context.WriteDecimal(_key, (decimal)_value); break;
                case TypeCode.DateTime: _context.WriteDateTime(_key, (DateTime)_value); break;
                // byte[] is the IsValue type that has TypeCode.Object.
                default: _context.WriteBytes(_key, (byte[])_value); break;
            }
        }

        #endregion

        #region Deserialize

        public static bool Deserialize<T>(DataSerializerReader _reader, string _context, string _key, ref T _data) where T : DataContainer
        {
            DataContextReader context = _reader.GetContext(_context);
            // Returns false, leaving _data untouched, when the context is missing, invalid or its
            // master header does not read.
            if (context == null || !context.IsValid || !context.ReadMasterHeader())
            {
                return false;
            }
            // Passing _data as the current value lets an existing root of the same concrete type
            // be filled in place. References are resolved through a map keyed by path.
            object value = ReadChild(_reader, context, string.Empty, _key, _data, typeof(T), new Dictionary<string, DataContainer>());
            // A null result, such as from an empty marker, or a result of another type gives
            // false, and _data keeps its old value.
            if (!(value is T))
            {
                return false;
            }
            _data = (T)value;
            return true;
        }

        private static object ReadChild(DataSerializerReader _reader, DataContextReader _context, string _parent, string _key, object _current, Type _type, Dictionary<string, DataContainer> _read)
        {
            if (IsValue(_type))
            {
                return ReadValue(_context, _key, _current, _type);
            }
            string path = _parent + "/" + _key;
            _context.BeginRead(_key);
            try
            {
                string typeName = _context.ReadString(TYPE_KEY);
                if (typeName == null)
                {
                    // A null marker leaves the current value as it was.
                    return _current;
                }
                if (typeName.Length == 0)
                {
                    return null;
                }
                if (typeName == REFERENCE_TYPE)
                {
                    // A reference resolves to the container read at that path earlier in this
                    // call. Containers are registered before their members are read, so a cycle
                    // resolves to the object still being filled. An unknown path falls back to the
                    // current value.
                    return _read.TryGetValue(_context.ReadString(REFERENCE_KEY), out DataContainer first) ? first : _current;
                }
                if (typeName != COLLECTION_TYPE)
                {
                    // The type is tried in four ways: Type.GetType, then each loaded assembly,
                    // then the current value's type, and last the declared type.
                    Type type = Type.GetType(typeName) ?? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null)
                        ?? _current?.GetType() ?? _type;
                    // The current object is reused only when its type matches exactly. A new
                    // instance gets constructor defaults, so members absent from the data keep
                    // them.
                    DataContainer container = _current != null && _current.GetType() == type ? (DataContainer)_current : (DataContainer)Activator.CreateInstance(type, true);
                    _read[path] = container;
                    ReadContainer(_reader, _context, path, container, _read);
                    return container;
                }
                int count = _context.ReadInt(COUNT_KEY);
                if (typeof(IDictionary).IsAssignableFrom(_type))
                {
                    // An existing dictionary is reused and cleared. Entries are read with no
                    // current value, so each key and value is newly built, and a repeated key
                    // keeps the later value.
                    IDictionary dictionary = (IDictionary)(_current ?? Activator.CreateInstance(_type));
                    Type[] args = _type.GetGenericArguments();
                    dictionary.Clear();
                    for (int i = 0; i < count; i++)
                    {
                        _context.BeginRead(i.ToString());
                        string entryPath = path + "/" + i;
                        object key = ReadChild(_reader, _context, entryPath, "Key", null, args[0], _read);
                        dictionary[key] = ReadChild(_reader, _context, entryPath, "Value", null, args[1], _read);
                        _context.EndRead(i.ToString());
                    }
                    return dictionary;
                }
                Type element = ElementType(_type);
                // An array is gathered in an ArrayList and then copied into a new array of exactly
                // count elements. For example, count 3 for int[] gives Array.CreateInstance(int,
                // 3).
                IList list = _type.IsArray ? new ArrayList() : (IList)(_current ?? Activator.CreateInstance(_type));
                // Clearing makes reading replace the list's content instead of appending to it.
                list.Clear();
                for (int i = 0; i < count; i++)
                {
                    list.Add(ReadChild(_reader, _context, path, i.ToString(), null, element, _read));
                }
                if (_type.IsArray)
                {
                    Array array = Array.CreateInstance(element, count);
                    list.CopyTo(array, 0);
                    return array;
                }
                return list;
            }
            finally
            {
                // Every BeginRead is matched by EndRead, including on the early returns and on
                // exceptions from nested reads.
                _context.EndRead(_key);
            }
        }

        private static void ReadContainer(DataSerializerReader _reader, DataContextReader _context, string _path, DataContainer _container, Dictionary<string, DataContainer> _read)
        {
            uint version = _context.ReadUInt(VERSION_KEY);
            // Members newer than the stored version are skipped and keep their constructor
            // defaults. For example, with stored version 1, a member with Version 2 is not read.
            foreach (DataMember member in DataMember.Of(_container.GetType()).Where(m => m.Version <= version))
            {
                // Each member's current value is passed in, so a child of the same type is filled
                // in place rather than replaced.
                member.Set(_container, ReadChild(_reader, _context, _path, member.Key, member.Get(_container), member.Type, _read));
            }
            // For example, stored version 1 and class version 3 run Upgrade(2) and then
            // Upgrade(3). A stored version equal to or above the class version runs no steps.
            for (uint step = version + 1; step <= VersionOf(_container.GetType()); step++)
            {
                if (!_container.Upgrade(_reader, step))
                {
                    throw new System.IO.InvalidDataException(_container.GetType().FullName + " could not be upgraded to version " + step);
                }
            }
        }

        private static object ReadValue(DataContextReader _context, string _key, object _current, Type _type)
        {
            if (DataMember.IsCrypted(_type))
            {
                // An existing wrapper is reused, and its inner value is read through the same
                // method using the generic argument's type.
                object crypted = _current ?? Activator.CreateInstance(_type);
                _type.GetProperty("StoredValue").SetValue(crypted, ReadValue(_context, _key, null, _type.GetGenericArguments()[0]));
                return crypted;
            }
            if (_type.IsEnum)
            {
                return Enum.ToObject(_type, _context.ReadLong(_key));
            }
            switch (Type.GetTypeCode(_type))
            {
                case TypeCode.Byte: return _context.ReadByte(_key);
                case TypeCode.SByte: return _context.ReadSByte(_key);
                case TypeCode.Int16: return _context.ReadShort(_key);
                case TypeCode.UInt16: return _context.ReadUShort(_key);
                case TypeCode.Int32: return _context.ReadInt(_key);
                case TypeCode.UInt32: return _context.ReadUInt(_key);
                case TypeCode.Int64: return _context.ReadLong(_key);
                case TypeCode.UInt64: return _context.ReadULong(_key);
                case TypeCode.Single: return _context.ReadFloat(_key);
                case TypeCode.Double: return _context.ReadDouble(_key);
                case TypeCode.Boolean: return _context.ReadBool(_key);
                case TypeCode.Char: return _context.ReadChar(_key);
                case TypeCode.String: return _context.ReadString(_key);
                case TypeCode.Decimal: return _context.ReadDecimal(_key);
                case TypeCode.DateTime: return _context.ReadDateTime(_key);
                default: return _context.ReadBytes(_key);
            }
        }

        #endregion

        /// <summary>
        /// CryptedData counts as a value here, so it is written inline through its StoredValue.
        /// </summary>
        private static bool IsValue(Type _type)
        {
            return _type.IsPrimitive || _type.IsEnum || _type == typeof(string) || _type == typeof(decimal) || _type == typeof(DateTime)
                || _type == typeof(byte[]) || DataMember.IsCrypted(_type);
        }

        private static Type ElementType(Type _type)
        {
            // For a non-array, this is the first generic argument; for example, List<int> gives
            // int.
            return _type.IsArray ? _type.GetElementType() : _type.GetGenericArguments()[0];
        }
    }
}
