/*
 * Holds one request's inputs from construction and its result from Complete. Complete is the
 * manager's single way to report cache hits, downloads, failures and cancellations to the handle
 * and its notifier. Any non-null error counts as failure, even with bytes. Null bytes and a null
 * error count as completed.
 */
namespace GameLibrary.OnLine.Downloader.Handlers
{
    using System.Collections.Generic;

    /// One queued download: what was asked, and once done its bytes (or its error) and whether the cache gave them.
    public class BaseDownloadHandle
    {
        /// <summary>
        /// May be null; the handle then only records its result for polling.
        /// </summary>
        private readonly IDownloadNotify m_notify;

        public string Url { get; private set; }
        public string Type { get; private set; }
        public Dictionary<string, object> Args { get; private set; }
        public string CacheKey { get; private set; }
        public bool ForceDownload { get; private set; }

        public bool IsDone { get; private set; }
        public bool FromCache { get; private set; }
        public string Error { get; private set; }
        public byte[] Bytes { get; private set; }

        public BaseDownloadHandle(string _url, string _type, Dictionary<string, object> _args, IDownloadNotify _notify, string _cacheKey, bool _forceDownload)
        {
            Url = _url;
            Type = _type;
            Args = _args;
            m_notify = _notify;
            CacheKey = _cacheKey;
            ForceDownload = _forceDownload;
        }

        internal void Complete(byte[] _bytes, string _error, bool _fromCache)
        {
            Bytes = _bytes;
            Error = _error;
            FromCache = _fromCache;
            // Set before notifying, so the callbacks already see the handle as done.
            IsDone = true;
            if (m_notify == null)
            {
                return;
            }
            if (_error == null)
            {
                m_notify.OnDownloadCompleted(this);
            }
            else
            {
                m_notify.OnDownloadFailed(this);
            }
        }
    }
}
