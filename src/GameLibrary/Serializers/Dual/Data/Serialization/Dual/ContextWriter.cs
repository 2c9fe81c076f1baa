/*
 * Write context that fans every write out to up to two inner write contexts, A then B, skipping
 * whichever is null. SerializerWriter builds it from the contexts of serializer A and serializer
 * B, so one save produces both outputs. The master header and BeginWrite/EndWrite are forwarded
 * the same way. Header token and version writes, Flush, Close and Position are handled here and
 * never reach the inner contexts.
 */
using GameLibrary.Core.Data.Serialization.Implementation;
using System;

namespace GameLibrary.Serializers.Dual.Data.Serialization.Dual
{
   public class ContextWriter : DataContextWriter
   {
      /// <summary>
      /// Either inner context may be null, for example when that side is switched off or its writer
      /// could not be created; with both null, every write is dropped.
      /// </summary>
      DataContextWriter m_innerContextA;
      DataContextWriter m_innerContextB;
      /// <summary>
      /// Single-context form: B is null, so writes reach only A.
      /// </summary>
      public ContextWriter(DataContextWriter innerContext) : this(innerContext, null)
      {

      }

      public ContextWriter(DataContextWriter innerContextA, DataContextWriter innerContextB) : base(0)
      {
         m_innerContextA = innerContextA;
         m_innerContextB = innerContextB;
      }

      public override bool SupportRandomAccess { get { return true; } }
      /// <summary>
      /// A null side counts as valid, so the result is false only when a present context reports
      /// invalid. For example, A valid and B invalid gives false, and both null gives true.
      /// </summary>
      public override bool IsValid { get { return (m_innerContextA == null || m_innerContextA.IsValid) && (m_innerContextB == null || m_innerContextB.IsValid); } }
      /// <summary>
      /// Applies the same rule as IsValid to closing: one present context that cannot be closed
      /// makes the whole writer report false.
      /// </summary>
      public override bool CanBeClosed { get { return (m_innerContextA == null || m_innerContextA.CanBeClosed) && (m_innerContextB == null || m_innerContextB.CanBeClosed); } }

      public override long Position
      {
         // Two inner outputs have no single position, so -1 is returned and any value that is set
         // is ignored.
         get { return -1; }
         set { }
      }

      /// <summary>
      /// Nothing is flushed or forwarded here; the inner contexts are left to their serializers.
      /// </summary>
      public override void Flush()
      {
      }
      
      /// <summary>
      /// Each present context writes its own master header, A before B.
      /// </summary>
      public override void WriteMasterHeader()
      {
         if(m_innerContextA != null)
            m_innerContextA.WriteMasterHeader();

         if (m_innerContextB != null)
            m_innerContextB.WriteMasterHeader();
      }

      /// <summary>
      /// Header token and version are not passed on, so the inner outputs carry no header token or
      /// version from this writer.
      /// </summary>
      protected override void WriteHeaderTokenImpl(string TOKEN)
      {
      }

      protected override void WriteHeaderVersionImpl(uint version)
      {
      }

      protected override void WriteMasterVersionImpl(uint masterVersion)
      {
      }

      /// <summary>
      /// Begin and end are mirrored to both sides so that their nesting stays matched around the
      /// keys written between them.
      /// </summary>
      protected override void BeginWriteImpl(string nameInParent)
      {
         if (m_innerContextA != null)
            m_innerContextA.BeginWrite(nameInParent);

         if (m_innerContextB != null)
            m_innerContextB.BeginWrite(nameInParent);
      }

      protected override void EndWriteImpl(string nameInParent)
      {
         if (m_innerContextA != null)
            m_innerContextA.EndWrite(nameInParent);

         if (m_innerContextB != null)
            m_innerContextB.EndWrite(nameInParent);
      }

      /// <summary>
      /// Inner contexts are not closed here; SerializerWriter.Close closes the inner serializers.
      /// </summary>
      protected override void CloseImp()
      {
      }

      /// <summary>
      /// Every typed write follows this pattern: A first, then B, each only if present. If A
      /// throws, B never receives the value.
      /// </summary>
      protected override void WriteByteImp(string key, byte value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteByte(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteByte(key, value);
      }

      /// <summary>
      /// The same array instance is handed to both contexts without a copy.
      /// </summary>
      protected override void WriteBytesImp(string key, byte[] value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteBytes(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteBytes(key, value);
      }

      protected override void WriteSByteImp(string key, sbyte value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteSByte(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteSByte(key, value);
      }

      protected override void WriteShortImp(string key, short value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteShort(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteShort(key, value);
      }

      protected override void WriteUShortImp(string key, ushort value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteUShort(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteUShort(key, value);
      }

      protected override void WriteIntImp(string key, int value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteInt(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteInt(key, value);
      }

      protected override void WriteUIntImp(string key, uint value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteUInt(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteUInt(key, value);
      }

      protected override void WriteLongImp(string key, long value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteLong(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteLong(key, value);
      }

      protected override void WriteULongImp(string key, ulong value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteULong(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteULong(key, value);
      }

      protected override void WriteFloatImp(string key, float value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteFloat(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteFloat(key, value);
      }

      protected override void WriteDoubleImp(string key, double value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteDouble(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteDouble(key, value);
      }

      protected override void WriteBoolImp(string key, bool value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteBool(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteBool(key, value);
      }

      protected override void WriteCharImp(string key, char value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteChar(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteChar(key, value);
      }

      protected override void WriteStringImp(string key, string value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteString(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteString(key, value);
      }

      protected override void WriteDecimalImp(string key, decimal value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteDecimal(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteDecimal(key, value);
      }

      protected override void WriteDateTimeImp(string key, DateTime value)
      {
         if (m_innerContextA != null)
            m_innerContextA.WriteDateTime(key, value);

         if (m_innerContextB != null)
            m_innerContextB.WriteDateTime(key, value);
      }
   }
}
