/*
 * Holds a tree of nodes and turns it to and from bytes. Each node is an ordered list of key/value
 * pairs whose values are primitives, byte arrays, DateTimes, null or child nodes. Write puts the
 * entry count, then for each entry its key, a one-byte type tag and the payload. Read walks the
 * same layout back and rebuilds children with Parent links, so a reader can climb back up. The tag
 * is the value type's index in s_types, with 255 for null, so writer and reader depend on that
 * table's order.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace GameLibrary.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// The binary format: a header, then nodes of keyed, typed values and child nodes.
    internal sealed class BinaryStreamNode
    {
        /// <summary>
        /// Each type's position here is its tag on disk, so inserting or reordering types changes
        /// the meaning of stored data. Tags 0, 2 and 16 have their own payload handling; the rest
        /// go through BinaryWriter and BinaryReader by reflection.
        /// </summary>
        private static readonly Type[] s_types =
        {
            typeof(BinaryStreamNode), typeof(byte), typeof(byte[]), typeof(sbyte), typeof(short), typeof(ushort), typeof(int), typeof(uint),
            typeof(long), typeof(ulong), typeof(float), typeof(double), typeof(bool), typeof(char), typeof(string), typeof(decimal), typeof(DateTime)
        };

        /// <summary>
        /// A list rather than a dictionary, so entries keep their written order and the same key
        /// may appear more than once.
        /// </summary>
        public readonly List<KeyValuePair<string, object>> Entries = new List<KeyValuePair<string, object>>();
        public readonly BinaryStreamNode Parent;

        public BinaryStreamNode(BinaryStreamNode _parent)
        {
            Parent = _parent;
        }

        /// <summary>
        /// Scans in order and returns the first entry with that key. A missing key and a stored
        /// null both give null.
        /// </summary>
        public object Find(string _key)
        {
            foreach (KeyValuePair<string, object> entry in Entries)
            {
                if (entry.Key == _key)
                {
                    return entry.Value;
                }
            }
            return null;
        }

        public void Write(BinaryWriter _writer)
        {
            _writer.Write(Entries.Count);
            foreach (KeyValuePair<string, object> entry in Entries)
            {
                _writer.Write(entry.Key);
                object v = entry.Value;
                // For example, an int is at index 6, so its tag is 6.
                byte tag = v == null ? (byte)255 : (byte)Array.IndexOf(s_types, v.GetType());
                _writer.Write(tag);
                switch (v)
                {
                    case BinaryStreamNode node: node.Write(_writer); break;
                    // Byte arrays get an Int32 length prefix so Read knows how many bytes to take.
                    case byte[] bytes: _writer.Write(bytes.Length); _writer.Write(bytes); break;
                    // ToBinary packs ticks and kind into one long, which Read restores with
                    // FromBinary.
                    case DateTime date: _writer.Write(date.ToBinary()); break;
                    case null: break;
                    // Picks the BinaryWriter.Write overload for the value's exact runtime type,
                    // e.g. Write(float) for a float.
                    default: ((Action<object>)(o => _writer.GetType().GetMethod("Write", new[] { v.GetType() }).Invoke(_writer, new[] { o })))(v); break;
                }
            }
        }

        public static BinaryStreamNode Read(BinaryReader _reader, BinaryStreamNode _parent)
        {
            BinaryStreamNode node = new BinaryStreamNode(_parent);
            int count = _reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                string key = _reader.ReadString();
                byte tag = _reader.ReadByte();
                object value;
                switch (tag)
                {
                    case 255: value = null; break;
                    case 0: value = Read(_reader, node); break;
                    case 2: value = _reader.ReadBytes(_reader.ReadInt32()); break;
                    case 16: value = DateTime.FromBinary(_reader.ReadInt64()); break;
                    // The method name comes from the CLR type name: tag 6 is Int32 and calls
                    // ReadInt32, and tag 10 is Single and calls ReadSingle.
                    default: value = typeof(BinaryReader).GetMethod("Read" + s_types[tag].Name).Invoke(_reader, null); break;
                }
                node.Entries.Add(new KeyValuePair<string, object>(key, value));
            }
            return node;
        }
    }
}
