/*
 * Collects each context's writes into an in-memory tree of BinaryStreamNode plus a header list,
 * and produces bytes only when Close runs. Close encodes each context with ToBytes and passes the
 * result through CAPA.ApplyChain. It then writes the bytes to the Stream given under STREAM_TOKEN
 * or to the file PathOf names. BeginWrite adds a child node under the given name and makes it
 * current, and EndWrite returns to the parent, so the two must pair. The token, header version and
 * master version must be written before Close, in that order, because ToBytes takes the three
 * header slots by position.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using GameLibrary.Core.Data.Serialization.Implementation;
using GameLibrary.Serializers.FileSystem.Addons;
using UnityEngine;

namespace GameLibrary.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// Writes each context to the "stream" parameter, or else to a file under Application.persistentDataPath.
    public sealed class SerializerWriter : DataSerializerImpl<DataContextWriter>
    {
        /// <summary>
        /// Parameter name for a caller-supplied Stream; SerializerReader looks up the same key.
        /// </summary>
        public const string STREAM_TOKEN = "stream";

        public SerializerWriter()
        {
            SetCAPA(new BinaryStreamDataSerializerCapa());
        }

        protected override string GetBackendAddonToken
        {
            get { return BinaryStreamSerializerBackendAddon.ADDON_TOKEN; }
        }

        public static string PathOf(string _context)
        {
            // For example, context "save1" maps to save1.dat inside
            // Application.persistentDataPath.
            return Path.Combine(Application.persistentDataPath, _context + ".dat");
        }

        protected override List<string> GetValidCreateContextParametersImpl()
        {
            return new List<string> { STREAM_TOKEN };
        }

        protected override DataContextWriter CreateContextImpl(Dictionary<string, object> _parameters, int _nestedChilds)
        {
            object stream;
            // A missing entry leaves stream null, and so does a value that is not a Stream,
            // through the as cast; the context then writes to its file.
            _parameters.TryGetValue(STREAM_TOKEN, out stream);
            return new ContextWriter((string)_parameters[CONTEXT_TOKEN], stream as Stream);
        }

        protected override bool DeleteContextImpl(Dictionary<string, object> _parameters)
        {
            // File.Delete does nothing when the file is absent, so this reports true in that case
            // too.
            File.Delete(PathOf((string)_parameters[CONTEXT_TOKEN]));
            return true;
        }

        public override IEnumerator Close()
        {
            foreach (DataContextWriter context in Contexts)
            {
                ContextWriter writer = (ContextWriter)context;
                // The whole tree is encoded once, after all writes for the context, and only then
                // passed through the chain.
                byte[] bytes = CAPA.ApplyChain(writer.ToBytes(), true);
                if (writer.Target != null)
                {
                    // The stream is written but not flushed or closed here; it stays with the
                    // caller.
                    writer.Target.Write(bytes, 0, bytes.Length);
                }
                else
                {
                    // Replaces any earlier file for this context.
                    File.WriteAllBytes(PathOf(writer.Name), bytes);
                }
                context.Close();
            }
            // All the work runs before this yield, so Close completes on the first MoveNext.
            yield break;
        }

        private sealed class ContextWriter : DataContextWriter
        {
            public readonly string Name;
            public readonly Stream Target;
            /// <summary>
            /// Header values in the order they were written. ToBytes expects the token at index 0
            /// and the two versions at 1 and 2.
            /// </summary>
            private readonly List<object> m_header = new List<object>();
            private readonly BinaryStreamNode m_root = new BinaryStreamNode(null);
            private BinaryStreamNode m_current;

            public ContextWriter(string _name, Stream _target) : base(0)
            {
                Name = _name;
                Target = _target;
                m_current = m_root;
            }

            public override bool SupportRandomAccess { get { return true; } }
            /// <summary>
            /// Nothing is encoded before Close, so there is no failure to report here.
            /// </summary>
            public override bool IsValid { get { return true; } }
            public override bool CanBeClosed { get { return true; } }
            /// <summary>
            /// Number of entries in the current node, e.g. 3 after three writes in a fresh scope.
            /// Setting it has no effect.
            /// </summary>
            public override long Position { get { return m_current.Entries.Count; } set { } }

            public byte[] ToBytes()
            {
                using (MemoryStream stream = new MemoryStream())
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // The casts throw if fewer than three header values were written or they have
                    // other types.
                    writer.Write((string)m_header[0]);
                    writer.Write((uint)m_header[1]);
                    writer.Write((uint)m_header[2]);
                    // The node tree directly follows the header, matching the order ContextReader
                    // parses.
                    m_root.Write(writer);
                    writer.Flush();
                    return stream.ToArray();
                }
            }

            private void Put(string _key, object _value)
            {
                // Duplicate keys become separate entries; the reader's Find returns the first of
                // them.
                m_current.Entries.Add(new KeyValuePair<string, object>(_key, _value));
            }

            public override void Flush() { }
            protected override void WriteHeaderTokenImpl(string _token) { m_header.Add(_token); }
            protected override void WriteHeaderVersionImpl(uint _version) { m_header.Add(_version); }
            protected override void WriteMasterVersionImpl(uint _masterVersion) { m_header.Add(_masterVersion); }

            protected override void BeginWriteImpl(string _nameInParent)
            {
                // The child is added to its parent first, so it keeps its place in write order
                // among the parent's entries.
                BinaryStreamNode child = new BinaryStreamNode(m_current);
                Put(_nameInParent, child);
                m_current = child;
            }

            /// <summary>
            /// Each EndWrite must match a BeginWrite, because the root's Parent is null.
            /// </summary>
            protected override void EndWriteImpl(string _nameInParent) { m_current = m_current.Parent; }
            protected override void CloseImp() { }
            protected override void WriteByteImp(string _key, byte _value) { Put(_key, _value); }
            protected override void WriteBytesImp(string _key, byte[] _value) { Put(_key, _value); }
            protected override void WriteSByteImp(string _key, sbyte _value) { Put(_key, _value); }
            protected override void WriteShortImp(string _key, short _value) { Put(_key, _value); }
            protected override void WriteUShortImp(string _key, ushort _value) { Put(_key, _value); }
            protected override void WriteIntImp(string _key, int _value) { Put(_key, _value); }
            protected override void WriteUIntImp(string _key, uint _value) { Put(_key, _value); }
            protected override void WriteLongImp(string _key, long _value) { Put(_key, _value); }
            protected override void WriteULongImp(string _key, ulong _value) { Put(_key, _value); }
            protected override void WriteFloatImp(string _key, float _value) { Put(_key, _value); }
            protected override void WriteDoubleImp(string _key, double _value) { Put(_key, _value); }
            protected override void WriteBoolImp(string _key, bool _value) { Put(_key, _value); }
            protected override void WriteCharImp(string _key, char _value) { Put(_key, _value); }
            protected override void WriteStringImp(string _key, string _value) { Put(_key, _value); }
            protected override void WriteDecimalImp(string _key, decimal _value) { Put(_key, _value); }
            protected override void WriteDateTimeImp(string _key, DateTime _value) { Put(_key, _value); }
        }
    }
}
