namespace GameLibrary.OnLine.Downloader.Handlers
{
    /// Told when a queued download ends.
    public interface IDownloadNotify
    {
        void OnDownloadCompleted(BaseDownloadHandle _handle);
        void OnDownloadFailed(BaseDownloadHandle _handle);
    }
}
