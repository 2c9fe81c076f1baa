using GameLibrary.Core.Data.Serialization;

namespace GameLibrary.Serializers.Dual.Data.Serialization.Dual
{
   /// <summary>
   /// CapaA and CapaB are handed to the conflict data of sides A and B.
   /// </summary>
   public sealed class DualDataSerializerCapa : DataSerializerCapa
   {
      public DataSerializerCapa CapaA;
      public DataSerializerCapa CapaB;
      public DualDataSerializerCapa() : base(false, false)
      {
      }
   }
}
