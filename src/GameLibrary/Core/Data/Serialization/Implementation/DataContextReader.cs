/*
 * Abstract reading side of a keyed data context. The public members fix the call order and the
 * header check, and every decoding detail lives in protected Impl methods that a concrete reader
 * supplies. A caller checks the master header first, then opens nodes with BeginRead, reads values
 * by key, closes each node with a matching EndRead, and finally calls Close. Each public Read
 * method is a non-virtual wrapper over its Impl, so subclasses change behaviour only through the
 * Impl methods. The header constants are shared with DataContextWriter, which writes exactly these
 * values.
 */
using System;
using GameLibrary.Core.Data.Serialization.Interfaces;

namespace GameLibrary.Core.Data.Serialization.Implementation
{
    /// A context being read: a master header, then typed values by key inside nested nodes (Begin/End).
    public abstract class DataContextReader : IDataContext
    {
        /// <summary>
        /// The token and the two versions are the values DataContextWriter.WriteMasterHeader emits.
        /// Changing the token makes earlier files fail ReadMasterHeader, and the two versions are
        /// the highest values that check accepts.
        /// </summary>
        public const string MASTER_TOKEN = "GLDC";
        public const uint HEADER_VERSION = 1u;
        public const uint MASTER_VERSION = 0u;

        /// <summary>
        /// Nesting depth given at construction. DataSerializerImpl.CreateContext passes 0 for a
        /// top-level context; how the depth is used is left to subclasses.
        /// </summary>
        protected readonly int m_nestedChilds;

        protected DataContextReader(int _nestedChilds)
        {
            m_nestedChilds = _nestedChilds;
        }

        public abstract bool SupportRandomAccess { get; }
        public abstract bool IsValid { get; }
        public abstract bool CanBeClosed { get; }
        public abstract long Position { get; set; }

        /// <summary>
        /// Reads the token, the header version, then the master version, which must be the order
        /// they were written in. The &amp;&amp; short-circuits, so a wrong token returns false
        /// before any version is read. A version passes when it is not above its constant: header
        /// version 0 or 1 with master version 0 is accepted, and header version 2 returns false.
        /// The method is virtual so a reader with another header layout can replace the whole
        /// check.
        /// </summary>
        public virtual bool ReadMasterHeader()
        {
            return ReadHeaderTokenImpl() == MASTER_TOKEN && ReadHeaderVersionImpl() <= HEADER_VERSION && ReadMasterVersionImpl() <= MASTER_VERSION;
        }

        protected abstract string ReadHeaderTokenImpl();
        protected abstract uint ReadHeaderVersionImpl();
        protected abstract uint ReadMasterVersionImpl();
        protected abstract void BeginReadImpl(string _nameInParent);
        protected abstract void EndReadImpl(string _nameInParent);
        protected abstract void CloseImp();

        /// <summary>
        /// Must be paired with an EndRead on the same name; what a mismatch does is up to the Impl.
        /// </summary>
        public void BeginRead(string _nameInParent)
        {
            BeginReadImpl(_nameInParent);
        }

        public void EndRead(string _nameInParent)
        {
            EndReadImpl(_nameInParent);
        }

        public void Close()
        {
            CloseImp();
        }

        /// <summary>
        /// Every typed read follows one pattern: an abstract Impl decodes the value stored under
        /// _key, and a public wrapper forwards to it. Adding a type means adding both here and the
        /// matching pair in DataContextWriter.
        /// </summary>
        protected abstract byte ReadByteImp(string _key);

        public byte ReadByte(string _key)
        {
            return ReadByteImp(_key);
        }

        protected abstract byte[] ReadBytesImp(string _key);

        public byte[] ReadBytes(string _key)
        {
            return ReadBytesImp(_key);
        }

        protected abstract sbyte ReadSByteImp(string _key);

        public sbyte ReadSByte(string _key)
        {
            return ReadSByteImp(_key);
        }

        protected abstract short ReadShortImp(string _key);

        public short ReadShort(string _key)
        {
            return ReadShortImp(_key);
        }

        protected abstract ushort ReadUShortImp(string _key);

        public ushort ReadUShort(string _key)
        {
            return ReadUShortImp(_key);
        }

        protected abstract int ReadIntImp(string _key);

        public int ReadInt(string _key)
        {
            return ReadIntImp(_key);
        }

        protected abstract uint ReadUIntImp(string _key);

        public uint ReadUInt(string _key)
        {
            return ReadUIntImp(_key);
        }

        protected abstract long ReadLongImp(string _key);

        public long ReadLong(string _key)
        {
            return ReadLongImp(_key);
        }

        protected abstract ulong ReadULongImp(string _key);

        public ulong ReadULong(string _key)
        {
            return ReadULongImp(_key);
        }

        protected abstract float ReadFloatImp(string _key);

        public float ReadFloat(string _key)
        {
            return ReadFloatImp(_key);
        }

        protected abstract double ReadDoubleImp(string _key);

        public double ReadDouble(string _key)
        {
            return ReadDoubleImp(_key);
        }

        protected abstract bool ReadBoolImp(string _key);

        public bool ReadBool(string _key)
        {
            return ReadBoolImp(_key);
        }

        protected abstract char ReadCharImp(string _key);

        public char ReadChar(string _key)
        {
            return ReadCharImp(_key);
        }

        protected abstract string ReadStringImp(string _key);

        public string ReadString(string _key)
        {
            return ReadStringImp(_key);
        }

        protected abstract decimal ReadDecimalImp(string _key);

        public decimal ReadDecimal(string _key)
        {
            return ReadDecimalImp(_key);
        }

        protected abstract DateTime ReadDateTimeImp(string _key);

        public DateTime ReadDateTime(string _key)
        {
            return ReadDateTimeImp(_key);
        }
    }
}
