/*
 * Read context that forwards to a single inner read context. Typed reads, Position, validity,
 * closability, the master header and BeginRead/EndRead all go to the inner context. This lets
 * SerializerReader hand out the chosen inner serializer's context under its own type. Header token
 * and version reads are answered here instead of being forwarded, and closing does nothing, which
 * leaves the inner context to the serializer that made it.
 */
using GameLibrary.Core.Data.Serialization.Implementation;
using System;

namespace GameLibrary.Serializers.Dual.Data.Serialization.Dual
{
   public class ContextReader : DataContextReader
   {
      /// <summary>
      /// Required: no member checks it for null, so every forwarded call needs a non-null inner
      /// context.
      /// </summary>
      DataContextReader m_innerContext;

      /// <summary>
      /// Wraps an existing context without reading anything from it yet.
      /// </summary>
      public ContextReader(DataContextReader innerContext) : base(0)
      {
         m_innerContext = innerContext;
      }

      /// <summary>
      /// Reports true whatever the inner context supports, while Position is delegated, so seeking
      /// depends on the inner context accepting the new value.
      /// </summary>
      public override bool SupportRandomAccess { get { return true; } }
      public override bool IsValid { get { return m_innerContext.IsValid; } }
      public override bool CanBeClosed { get { return m_innerContext.CanBeClosed; } }

      public override long Position
      {
         get { return m_innerContext.Position; }
         set { m_innerContext.Position = value; }
      }

      /// <summary>
      /// The master header is the only header read that reaches the inner context, and its result
      /// is passed back unchanged.
      /// </summary>
      public override bool ReadMasterHeader()
      {
         return m_innerContext.ReadMasterHeader();
      }

      /// <summary>
      /// Header token and version are not read from the inner context, so these calls leave its
      /// position where it was.
      /// </summary>
      protected override string ReadHeaderTokenImpl()
      {
         return string.Empty;
      }

      protected override uint ReadHeaderVersionImpl()
      {
         return 0;
      }

      protected override uint ReadMasterVersionImpl()
      {
         //Not supported on this mode. (Not important as we simply return some data to the wirw
         return 0;
      }

      /// <summary>
      /// Passing the same name keeps the inner context's nesting in step with the caller's begin
      /// and end calls.
      /// </summary>
      protected override void BeginReadImpl(string nameInParent)
      {
         m_innerContext.BeginRead(nameInParent);
      }

      protected override void EndReadImpl(string nameInParent)
      {
         m_innerContext.EndRead(nameInParent);
      }

      /// <summary>
      /// Nothing is released here; SerializerReader.Close closes the inner serializer instead.
      /// </summary>
      protected override void CloseImp()
      {
      }
      
      /// <summary>
      /// Each typed read passes the key through unchanged, so the inner context decides what a
      /// missing or mistyped key yields.
      /// </summary>
      protected override byte ReadByteImp(string key)
      {
         return m_innerContext.ReadByte(key);
      }

      protected override byte[] ReadBytesImp(string key)
      {
         return m_innerContext.ReadBytes(key);
      }

      protected override sbyte ReadSByteImp(string key)
      {
         return m_innerContext.ReadSByte(key);
      }

      protected override short ReadShortImp(string key)
      {
         return m_innerContext.ReadShort(key);
      }

      protected override ushort ReadUShortImp(string key)
      {
         return m_innerContext.ReadUShort(key);
      }

      protected override int ReadIntImp(string key)
      {
         return m_innerContext.ReadInt(key);
      }

      protected override uint ReadUIntImp(string key)
      {
         return m_innerContext.ReadUInt(key);
      }

      protected override long ReadLongImp(string key)
      {
         return m_innerContext.ReadLong(key);
      }

      protected override ulong ReadULongImp(string key)
      {
         return m_innerContext.ReadULong(key);
      }

      protected override float ReadFloatImp(string key)
      {
         return m_innerContext.ReadFloat(key);
      }

      protected override double ReadDoubleImp(string key)
      {
         return m_innerContext.ReadDouble(key);
      }

      protected override bool ReadBoolImp(string key)
      {
         return m_innerContext.ReadBool(key);
      }

      protected override char ReadCharImp(string key)
      {
         return m_innerContext.ReadChar(key);
      }

      protected override string ReadStringImp(string key)
      {
         return m_innerContext.ReadString(key);
      }

      protected override decimal ReadDecimalImp(string key)
      {
         return m_innerContext.ReadDecimal(key);
      }

      protected override DateTime ReadDateTimeImp(string key)
      {
         return m_innerContext.ReadDateTime(key);
      }
   }
}
