/*
 * Shared base of the dual reader and writer. On SetParameters it builds one ConflictData per side,
 * holding whether that side is active, its serializer name from the dual addon and its
 * capabilities from the dual capability set. Only then does it let the subclass create its inner
 * serializers. The subclass creates contexts, and the first context created also records the
 * context name as the default for both sides.
 */
using GameLibrary.Core.Data.Serialization.Conflict;
using GameLibrary.Core.Data.Serialization.Implementation;
using GameLibrary.Serializers.Dual.Addons;
using System.Collections.Generic;
using System.IO;

namespace GameLibrary.Serializers.Dual.Data.Serialization.Dual
{
   public abstract class SerializerImpl<T> : DataSerializerImpl<T>
       where T : GameLibrary.Core.Data.Serialization.Interfaces.IDataContext
   {
      /// <summary>
      /// Optional parameter keys: a side is active unless its key is present and holds false.
      /// </summary>
      public const string SERIALIZERA_TOKEN = "ActivateSerializerA";
      public const string SERIALIZERB_TOKEN = "ActivateSerializerB";
      protected const string DATA_TOKEN = "Data";

      public ConflictData ConflictDataA { get; protected set; }
      public ConflictData ConflictDataB { get; protected set; }

      protected MemoryStream m_stream;
      
      /// <summary>
      /// The dual capability set is installed up front because SetParametersImpl casts CAPA to it.
      /// </summary>
      public SerializerImpl() : base()
      {
         SetCAPA(new DualDataSerializerCapa());
      }

      public override bool CanResolveConflict { get { return true; } }

      protected abstract void CustomSetParametersImpl();

      protected override string GetBackendAddonToken { get { return DualSerializerBackendAddon.ADDON_TOKEN; } }

      protected override void SetParametersImpl()
      {
         // CAPA must be a DualDataSerializerCapa and m_backendAddon the dual addon; otherwise the
         // casts give null and the property reads below throw.
         var dualCapa = CAPA as DualDataSerializerCapa;
         // A present key must hold a bool. For example, parameters with only ActivateSerializerB
         // set to false make A active and B inactive.
         ConflictDataA = new ConflictData
         {
            UseSerializer = !m_parameters.ContainsKey(SERIALIZERA_TOKEN) || (bool)m_parameters[SERIALIZERA_TOKEN],
            SerializerName = (m_backendAddon as DualSerializerBackendAddon).SerializerAName,
            Capa = dualCapa.CapaA
         };

         ConflictDataB = new ConflictData
         {
            UseSerializer = !m_parameters.ContainsKey(SERIALIZERB_TOKEN) || (bool)m_parameters[SERIALIZERB_TOKEN],
            SerializerName = (m_backendAddon as DualSerializerBackendAddon).SerializerBName,
            Capa = dualCapa.CapaB
         };


         // Runs last, so subclasses see both ConflictData objects already filled in.
         CustomSetParametersImpl();
      }

      protected override List<string> GetValidCreateContextParametersImpl()
      {
         return new List<string>();
      }
      
      protected abstract T CreateInstanceImpl(string context);

      /// <summary>
      /// m_stream also serves as a first-call flag: only the first context name becomes the default
      /// for both sides, and later calls only create instances.
      /// </summary>
      protected override T CreateContextImpl(Dictionary<string, object> parameters, int nestedChilds)
      {
         if(m_stream == null)
         {
            m_stream = new MemoryStream();
            ConflictDataA.DefaultContext = ConflictDataB.DefaultContext = parameters[CONTEXT_TOKEN] as string;
         }

         return CreateInstanceImpl(parameters[CONTEXT_TOKEN] as string);
      }

      protected override bool DeleteContextImpl(Dictionary<string, object> parameters)
      {
         return true;
      }
   }
}
