namespace GameLibrary.Core.Data.Serialization.Interfaces
{
    /// One named context (a document) of a serializer, written or read key by key.
    public interface IDataContext
    {
        bool SupportRandomAccess { get; }
        bool IsValid { get; }
        bool CanBeClosed { get; }
        long Position { get; set; }
    }
}
