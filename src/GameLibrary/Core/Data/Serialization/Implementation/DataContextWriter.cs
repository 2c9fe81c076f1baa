/*
 * Abstract writing side of a keyed data context, the mirror of DataContextReader. The public
 * members are thin non-virtual wrappers, and every encoding detail is in protected Impl methods
 * that a concrete writer supplies. A caller writes the master header, then wraps keyed Write calls
 * in BeginWrite/EndWrite pairs, then calls Flush and Close. Values should be written under the
 * same keys and node names the reading code will ask for, since each Read call takes the key that
 * was used for its Write.
 */
using System;
using GameLibrary.Core.Data.Serialization.Interfaces;

namespace GameLibrary.Core.Data.Serialization.Implementation
{
    /// A context being written: a master header, then typed values by key inside nested nodes (Begin/End).
    public abstract class DataContextWriter : IDataContext
    {
        /// <summary>
        /// Nesting depth given at construction, as in DataContextReader;
        /// DataSerializerImpl.CreateContext passes 0.
        /// </summary>
        protected readonly int m_nestedChilds;

        protected DataContextWriter(int _nestedChilds)
        {
            m_nestedChilds = _nestedChilds;
        }

        public abstract bool SupportRandomAccess { get; }
        public abstract bool IsValid { get; }
        public abstract bool CanBeClosed { get; }
        public abstract long Position { get; set; }

        /// <summary>
        /// Nothing in this class calls Flush; when buffered data reaches the medium is decided by
        /// the subclass.
        /// </summary>
        public abstract void Flush();

        /// <summary>
        /// Writes the constants declared on DataContextReader, so both sides share one definition
        /// of the token and versions. The three writes follow the order ReadMasterHeader reads them
        /// in: token, header version, master version. Reordering either side would break the header
        /// check. The method is virtual for writers with another header layout, and such a writer
        /// needs a matching reader override.
        /// </summary>
        public virtual void WriteMasterHeader()
        {
            WriteHeaderTokenImpl(DataContextReader.MASTER_TOKEN);
            WriteHeaderVersionImpl(DataContextReader.HEADER_VERSION);
            WriteMasterVersionImpl(DataContextReader.MASTER_VERSION);
        }

        protected abstract void WriteHeaderTokenImpl(string _token);
        protected abstract void WriteHeaderVersionImpl(uint _version);
        protected abstract void WriteMasterVersionImpl(uint _masterVersion);
        protected abstract void BeginWriteImpl(string _nameInParent);
        protected abstract void EndWriteImpl(string _nameInParent);
        protected abstract void CloseImp();

        /// <summary>
        /// Opens a child node under _nameInParent. Close it with EndWrite on the same name so that
        /// the nesting written matches what BeginRead/EndRead walk through.
        /// </summary>
        public void BeginWrite(string _nameInParent)
        {
            BeginWriteImpl(_nameInParent);
        }

        public void EndWrite(string _nameInParent)
        {
            EndWriteImpl(_nameInParent);
        }

        /// <summary>
        /// Close only forwards to CloseImp and does not consult CanBeClosed, so a caller must check
        /// that property itself if a context may refuse to close.
        /// </summary>
        public void Close()
        {
            CloseImp();
        }

        /// <summary>
        /// Every typed write pairs a protected Impl, which encodes _value under _key, with a public
        /// wrapper that forwards to it. A new type needs both here and the matching pair in
        /// DataContextReader.
        /// </summary>
        protected abstract void WriteByteImp(string _key, byte _value);

        public void WriteByte(string _key, byte _value)
        {
            WriteByteImp(_key, _value);
        }

        protected abstract void WriteBytesImp(string _key, byte[] _value);

        public void WriteBytes(string _key, byte[] _value)
        {
            WriteBytesImp(_key, _value);
        }

        protected abstract void WriteSByteImp(string _key, sbyte _value);

        public void WriteSByte(string _key, sbyte _value)
        {
            WriteSByteImp(_key, _value);
        }

        protected abstract void WriteShortImp(string _key, short _value);

        public void WriteShort(string _key, short _value)
        {
            WriteShortImp(_key, _value);
        }

        protected abstract void WriteUShortImp(string _key, ushort _value);

        public void WriteUShort(string _key, ushort _value)
        {
            WriteUShortImp(_key, _value);
        }

        protected abstract void WriteIntImp(string _key, int _value);

        public void WriteInt(string _key, int _value)
        {
            WriteIntImp(_key, _value);
        }

        protected abstract void WriteUIntImp(string _key, uint _value);

        public void WriteUInt(string _key, uint _value)
        {
            WriteUIntImp(_key, _value);
        }

        protected abstract void WriteLongImp(string _key, long _value);

        public void WriteLong(string _key, long _value)
        {
            WriteLongImp(_key, _value);
        }

        protected abstract void WriteULongImp(string _key, ulong _value);

        public void WriteULong(string _key, ulong _value)
        {
            WriteULongImp(_key, _value);
        }

        protected abstract void WriteFloatImp(string _key, float _value);

        public void WriteFloat(string _key, float _value)
        {
            WriteFloatImp(_key, _value);
        }

        protected abstract void WriteDoubleImp(string _key, double _value);

        public void WriteDouble(string _key, double _value)
        {
            WriteDoubleImp(_key, _value);
        }

        protected abstract void WriteBoolImp(string _key, bool _value);

        public void WriteBool(string _key, bool _value)
        {
            WriteBoolImp(_key, _value);
        }

        protected abstract void WriteCharImp(string _key, char _value);

        public void WriteChar(string _key, char _value)
        {
            WriteCharImp(_key, _value);
        }

        protected abstract void WriteStringImp(string _key, string _value);

        public void WriteString(string _key, string _value)
        {
            WriteStringImp(_key, _value);
        }

        protected abstract void WriteDecimalImp(string _key, decimal _value);

        public void WriteDecimal(string _key, decimal _value)
        {
            WriteDecimalImp(_key, _value);
        }

        protected abstract void WriteDateTimeImp(string _key, DateTime _value);

        public void WriteDateTime(string _key, DateTime _value)
        {
            WriteDateTimeImp(_key, _value);
        }
    }
}
