using GameLibrary.Core.Data.Serialization;

namespace GameLibrary.Serializers.FileSystem.Data.Serialization.BinaryStream
{
    /// The binary stream may be compressed and encrypted by its chain.
    public sealed class BinaryStreamDataSerializerCapa : DataSerializerCapa
    {
        /// <summary>
        /// There are no parameters, and both base flags are always true.
        /// </summary>
        public BinaryStreamDataSerializerCapa() : base(true, true)
        {
        }
    }
}
