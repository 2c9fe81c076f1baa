namespace GameLibrary.OnLine.Downloader.Enums
{
    /// Where the download manager keeps what it downloaded: nowhere, in memory, or in files that outlive the app.
    public enum DownloadCacheType
    {
        NONE,
        VOLATILE,
        PERSISTENT
    }
}
