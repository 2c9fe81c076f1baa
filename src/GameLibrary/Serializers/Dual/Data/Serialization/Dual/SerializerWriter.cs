/*
 * Dual writer that saves through both sides at once. After the parameters are set, it creates
 * inner writers for serializer A and serializer B. Each context it creates combines their contexts
 * in a ContextWriter, and Close closes each active writer in turn.
 */
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Core.Data.Serialization.Implementation;
using GameLibrary.Serializers.Dual.Addons;
using System;
using System.Collections;

namespace GameLibrary.Serializers.Dual.Data.Serialization.Dual
{
   public sealed class SerializerWriter : SerializerImpl<DataContextWriter>
   {
      private DataSerializerWriter m_innerSerializerA;
      private DataSerializerWriter m_innerSerializerB;

      public override bool CanResolveConflict { get { return true; } }

      public SerializerWriter()
      {
      }

      public override IEnumerator Close()
      {
         // A side is closed only if its writer exists and that side is active; A finishes closing
         // before B starts.
         if(m_innerSerializerA != null && ConflictDataA.UseSerializer)
            yield return m_innerSerializerA.Close();

         if (m_innerSerializerB != null && ConflictDataB.UseSerializer)
            yield return m_innerSerializerB.Close();
      }

      protected override void CustomSetParametersImpl()
      {
         // Writers are created even for inactive sides; being inactive only stops contexts from
         // being taken from a writer and stops Close from running on it.
         m_innerSerializerA = CreateDataSerializerWriter((m_backendAddon as DualSerializerBackendAddon).SerializerAName, ConflictDataA.Capa);
         m_innerSerializerB = CreateDataSerializerWriter((m_backendAddon as DualSerializerBackendAddon).SerializerBName, ConflictDataB.Capa);
      }

      protected override DataContextWriter CreateInstanceImpl(string context)
      {
         DataContextWriter dataContextA = m_innerSerializerA == null ? null : GetDataContext(ConflictDataA.UseSerializer, m_innerSerializerA, context);
         DataContextWriter dataContextB = m_innerSerializerB == null ? null : GetDataContext(ConflictDataB.UseSerializer, m_innerSerializerB, context);

         return new ContextWriter(dataContextA, dataContextB);
      }

      /// <summary>
      /// An empty name or a factory exception gives null. The exception is logged rather than
      /// thrown, so the other side can still be created and written.
      /// </summary>
      private DataSerializerWriter CreateDataSerializerWriter(string serializerName, DataSerializerCapa capa)
      {
         if(!string.IsNullOrEmpty(serializerName))
         {
            try
            {
               return DataSerializerFactory.CreateWriter(serializerName, m_parameters, capa);
            }
            catch (Exception e) { UnityEngine.Debug.LogException(e); return null; }
         }

         return null;
      }
      
      /// <summary>
      /// An inactive side gives null; otherwise an existing context with this name is reused before
      /// a new one is created with the shared parameters.
      /// </summary>
      private DataContextWriter GetDataContext(bool useSerializer, DataSerializerWriter serializer, string context)
      {
         return ! useSerializer ? null : !serializer.HasContext(context) ? serializer.CreateContext(context, m_parameters) : serializer.GetContext(context);
      }
   }
}
