/*
 * Builds reader contexts for the binary format. CreateContextImpl takes the bytes from a Stream
 * passed under SerializerWriter.STREAM_TOKEN, or else from the file SerializerWriter.PathOf names
 * for the context. It passes them to CAPA.ApplyChain with false, where the writer passes true, and
 * hands the result to ContextReader. ContextReader parses the header and the whole node tree at
 * once, then answers every read from memory through a cursor node that BeginRead and EndRead move
 * down and up. A failure to undo the chain or to parse yields a context whose IsValid is false
 * instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using GameLibrary.Core.Data.Serialization.Implementation;
using GameLibrary.Serializers.FileSystem.Addons;

namespace GameLibrary.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// Reads a context from the "stream" parameter, or else from its file under Application.persistentDataPath.
    /// A context without data, or whose data does not parse, is not valid.
    public sealed class SerializerReader : DataSerializerImpl<DataContextReader>
    {
        public SerializerReader()
        {
            // Uses the same capability class as SerializerWriter, since the bytes read here went
            // through the writer's chain.
            SetCAPA(new BinaryStreamDataSerializerCapa());
        }

        protected override string GetBackendAddonToken
        {
            get { return BinaryStreamSerializerBackendAddon.ADDON_TOKEN; }
        }

        protected override List<string> GetValidCreateContextParametersImpl()
        {
            // The parameter name is shared with SerializerWriter, so one key names the stream in
            // both directions.
            return new List<string> { SerializerWriter.STREAM_TOKEN };
        }

        protected override DataContextReader CreateContextImpl(Dictionary<string, object> _parameters, int _nestedChilds)
        {
            object stream;
            byte[] bytes = null;
            // A supplied stream takes precedence over the file. CopyTo reads from the stream's
            // current position to its end, so the data must start at that position.
            if (_parameters.TryGetValue(SerializerWriter.STREAM_TOKEN, out stream))
            {
                MemoryStream memory = new MemoryStream();
                ((Stream)stream).CopyTo(memory);
                bytes = memory.ToArray();
            }
            else if (File.Exists(SerializerWriter.PathOf((string)_parameters[CONTEXT_TOKEN])))
            {
                // With no stream and no file, bytes stays null, and the context comes out invalid
                // rather than throwing.
                bytes = File.ReadAllBytes(SerializerWriter.PathOf((string)_parameters[CONTEXT_TOKEN]));
            }
            try
            {
                // If ApplyChain throws on bytes it cannot undo, the catch turns that into an
                // invalid context.
                return new ContextReader(bytes == null ? null : CAPA.ApplyChain(bytes, false));
            }
            catch (Exception)
            {
                return new ContextReader(null);
            }
        }

        protected override bool DeleteContextImpl(Dictionary<string, object> _parameters)
        {
            // Removes nothing and reports false. The writer's DeleteContextImpl is the one that
            // deletes the file.
            return false;
        }

        private sealed class ContextReader : DataContextReader
        {
            /// <summary>
            /// Token, header version and master version, in the order ToBytes writes them.
            /// </summary>
            private readonly object[] m_header = new object[3];
            private readonly BinaryStreamNode m_root;
            private BinaryStreamNode m_current;
            /// <summary>
            /// Index of the next header value to hand out; it also serves as Position.
            /// </summary>
            private int m_headerRead;

            public ContextReader(byte[] _bytes) : base(0)
            {
                if (_bytes == null)
                {
                    return;
                }
                try
                {
                    using (BinaryReader reader = new BinaryReader(new MemoryStream(_bytes)))
                    {
                        m_header[0] = reader.ReadString();
                        m_header[1] = reader.ReadUInt32();
                        m_header[2] = reader.ReadUInt32();
                        // Truncated or malformed data makes a read throw here, and the catch below
                        // handles it.
                        m_root = m_current = BinaryStreamNode.Read(reader, null);
                    }
                }
                catch (Exception)
                {
                    // A null m_root is what makes IsValid false.
                    m_root = null;
                }
            }

            public override bool SupportRandomAccess { get { return true; } }
            public override bool IsValid { get { return m_root != null; } }
            public override bool CanBeClosed { get { return true; } }
            /// <summary>
            /// Counts the header values read so far. The setter ignores its value, because reads
            /// look values up by key and need no offset.
            /// </summary>
            public override long Position { get { return m_headerRead; } set { } }

            private T Get<T>(string _key)
            {
                object value = m_current.Find(_key);
                // A missing key, a stored null or a value of another type all give default(T). For
                // example, ReadLongImp on a key written as int yields 0, because a boxed int is
                // not a long.
                return value is T ? (T)value : default(T);
            }

            /// <summary>
            /// The three header reads must come in the writer's order: token, then header version,
            /// then master version. Each call advances m_headerRead, so a fourth call indexes past
            /// the array.
            /// </summary>
            protected override string ReadHeaderTokenImpl() { return (string)m_header[m_headerRead++]; }
            protected override uint ReadHeaderVersionImpl() { return (uint)m_header[m_headerRead++]; }
            protected override uint ReadMasterVersionImpl() { return (uint)m_header[m_headerRead++]; }

            protected override void BeginReadImpl(string _nameInParent)
            {
                // A missing child is replaced by an empty node linked to the current one. Reads in
                // that scope then give defaults, and EndRead can still climb back.
                m_current = m_current.Find(_nameInParent) as BinaryStreamNode ?? new BinaryStreamNode(m_current);
            }

            /// <summary>
            /// The root's Parent is null, so EndRead at the root stays at the root.
            /// </summary>
            protected override void EndReadImpl(string _nameInParent) { m_current = m_current.Parent ?? m_root; }
            protected override void CloseImp() { }
            protected override byte ReadByteImp(string _key) { return Get<byte>(_key); }
            protected override byte[] ReadBytesImp(string _key) { return Get<byte[]>(_key); }
            protected override sbyte ReadSByteImp(string _key) { return Get<sbyte>(_key); }
            protected override short ReadShortImp(string _key) { return Get<short>(_key); }
            protected override ushort ReadUShortImp(string _key) { return Get<ushort>(_key); }
            protected override int ReadIntImp(string _key) { return Get<int>(_key); }
            protected override uint ReadUIntImp(string _key) { return Get<uint>(_key); }
            protected override long ReadLongImp(string _key) { return Get<long>(_key); }
            protected override ulong ReadULongImp(string _key) { return Get<ulong>(_key); }
            protected override float ReadFloatImp(string _key) { return Get<float>(_key); }
            protected override double ReadDoubleImp(string _key) { return Get<double>(_key); }
            protected override bool ReadBoolImp(string _key) { return Get<bool>(_key); }
            protected override char ReadCharImp(string _key) { return Get<char>(_key); }
            protected override string ReadStringImp(string _key) { return Get<string>(_key); }
            protected override decimal ReadDecimalImp(string _key) { return Get<decimal>(_key); }
            protected override DateTime ReadDateTimeImp(string _key) { return Get<DateTime>(_key); }
        }
    }
}
