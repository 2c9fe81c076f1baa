namespace GameLibrary.Core.Data.Serialization.Conflict
{
    /// One side of a serializer that can hold the same data twice (the dual serializer).
    public sealed class ConflictData
    {
        public bool UseSerializer;
        public string SerializerName;
        public DataSerializerCapa Capa;
        public string DefaultContext;
    }

    /// A reader with two sides: the caller chooses the side to read before creating a context.
    public interface IConflict
    {
        ConflictData ConflictDataA { get; }
        ConflictData ConflictDataB { get; }

        void ChooseA();
        void ChooseB();
    }
}
