/*
 * Dual reader that resolves a save conflict by reading from one side only. Until ChooseA or
 * ChooseB creates the inner reader for that side, CreateInstanceImpl returns null. After a choice,
 * each context comes from the inner reader, reusing an existing context of that name before
 * creating one, and is wrapped in a ContextReader. Close closes the inner reader and rewinds the
 * shared memory stream.
 */
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Core.Data.Serialization.Conflict;
using GameLibrary.Core.Data.Serialization.Implementation;
using GameLibrary.Core.Data.Serialization.Interfaces;
using System.Collections;
using UnityEngine;

namespace GameLibrary.Serializers.Dual.Data.Serialization.Dual
{
   public sealed class SerializerReader : SerializerImpl<DataContextReader>, IConflict
   {
      private DataSerializerReader m_innerSerializer;

      ConflictData IConflict.ConflictDataA { get { return ConflictDataA; } }
      ConflictData IConflict.ConflictDataB { get { return ConflictDataB; } }

      /// <summary>
      /// An empty serializer name leaves the inner reader unchanged, so calling ChooseB after
      /// ChooseA replaces A's reader only when B has a name.
      /// </summary>
      public void ChooseA()
      {
         InitializeSerializer(ConflictDataA);
      }

      public void ChooseB()
      {
         InitializeSerializer(ConflictDataB);
      }

      public override IEnumerator Close()
      {
         bool canClose = false;
         if (m_innerSerializer != null)
         {
            yield return m_innerSerializer.Close();
         }

         // m_stream is created along with the first context, so Close expects at least one context
         // to have been created.
         m_stream.Seek(0, System.IO.SeekOrigin.Begin);
         yield return new WaitUntil(() =>
         {
            return !canClose;
         });

         m_stream.Flush();
      }

      protected override void CustomSetParametersImpl()
      {
      }

      protected override DataContextReader CreateInstanceImpl(string context)
      {
         if(m_innerSerializer != null)
         {
            return new ContextReader(!m_innerSerializer.HasContext(context) ? m_innerSerializer.CreateContext(context, m_parameters) : m_innerSerializer.GetContext(context));
         }

         return null;
      }

      /// <summary>
      /// The factory receives the chosen side's serializer name, the shared parameters and that
      /// side's capabilities.
      /// </summary>
      private void InitializeSerializer(ConflictData conflictData)
      {
         if(!string.IsNullOrEmpty(conflictData.SerializerName))
         {
            m_innerSerializer = DataSerializerFactory.CreateReader(conflictData.SerializerName, m_parameters, conflictData.Capa);
         }
      }
   }
}
