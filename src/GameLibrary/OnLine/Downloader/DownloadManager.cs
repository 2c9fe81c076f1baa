/*
 * Queues download requests, builds each one's cache key and runs them from a throttled LateUpdate.
 * Cache hits complete immediately and misses start a UnityWebRequest coroutine on the app. Results
 * are written to memory or to disk by cache type, then reported through each handle's Complete. A
 * shared Stats object counts pending, running, downloaded, cached and failed requests.
 */
namespace GameLibrary.OnLine.Downloader
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using System.Security.Cryptography;
    using System.Text;
    using GameLibrary.Core.App;
    using GameLibrary.OnLine.Downloader.Enums;
    using GameLibrary.OnLine.Downloader.Handlers;
    using UnityEngine;
    using UnityEngine.Networking;

    /// Runs the queued downloads as coroutines of the app, at most MaxConcurrentRequests at once, looking at the queue
    /// every WaitDelay seconds; what it downloads goes to its cache, keyed by the given hash or by the URL (with or
    /// without its host), and comes from there next time unless the download is forced.
    public sealed class DownloadManager
    {
        public sealed class Stats
        {
            public int Pending;
            public int Running;
            public int Downloaded;
            public int FromCache;
            public int Failed;
            public long DownloadedBytes;

            /// <summary>
            /// Every field is a value type, so the shallow MemberwiseClone gives the caller an
            /// independent snapshot.
            /// </summary>
            internal Stats Copy()
            {
                return (Stats)MemberwiseClone();
            }
        }

        private readonly GameApp m_app;
        private readonly DownloadCacheType m_cacheType;
        /// <summary>
        /// Seconds of real time between queue checks, measured with Time.realtimeSinceStartup and
        /// so unaffected by Time.timeScale.
        /// </summary>
        private readonly float m_waitDelay;
        private readonly int m_maxConcurrentRequests;
        private readonly bool m_useHostInCache;
        private readonly Queue<BaseDownloadHandle> m_pending = new Queue<BaseDownloadHandle>();
        private readonly Dictionary<string, byte[]> m_cache = new Dictionary<string, byte[]>();
        private readonly Stats m_stats = new Stats();
        /// <summary>
        /// Starts at zero, so the first LateUpdate call always checks the queue.
        /// </summary>
        private float m_nextCheck;

        public DownloadManager(GameApp _app, DownloadCacheType _cacheType, float _waitDelay, int _maxConcurrentRequests, bool _useHostInCache)
        {
            m_app = _app;
            m_cacheType = _cacheType;
            m_waitDelay = _waitDelay;
            m_maxConcurrentRequests = _maxConcurrentRequests;
            m_useHostInCache = _useHostInCache;
        }

        private static string CacheFolder
        {
            get { return Path.Combine(Application.persistentDataPath, "DownloadCache"); }
        }

        #region Queue

        public BaseDownloadHandle QueueDownload(string _url, string _type, Dictionary<string, object> _args, IDownloadNotify _notifyObj, string _UseHash, bool _forceDownload)
        {
            Uri uri = new Uri(_url);
            // A non-null _UseHash wins. Otherwise, for host h and path /a?x the key is "h/a?x"
            // with the host, or "/a?x" without it; Authority also carries a non-default port. new
            // Uri throws on a relative or malformed URL before anything is queued.
            string key = _UseHash ?? (m_useHostInCache ? uri.Authority + uri.PathAndQuery : uri.PathAndQuery);
            BaseDownloadHandle handle = new BaseDownloadHandle(_url, _type, _args, _notifyObj, key, _forceDownload);
            m_pending.Enqueue(handle);
            return handle;
        }

        public Stats GetStats()
        {
            // Pending is refreshed only here; the other counters change as requests run.
            m_stats.Pending = m_pending.Count;
            return m_stats.Copy();
        }

        public void ClearPendingDownload()
        {
            while (m_pending.Count > 0)
            {
                // Cancelled handles complete with an error, so their notifier gets
                // OnDownloadFailed; running downloads go on.
                m_pending.Dequeue().Complete(null, "Cancelled", false);
            }
        }

        /// <summary>
        /// Nothing drives this itself, so the owner must call it every frame for the queue to move.
        /// </summary>
        public void LateUpdate()
        {
            if (Time.realtimeSinceStartup < m_nextCheck)
            {
                return;
            }
            m_nextCheck = Time.realtimeSinceStartup + m_waitDelay;
            // Cache hits never raise Running, so one check can complete any number of them but
            // starts at most MaxConcurrentRequests minus Running new downloads.
            while (m_pending.Count > 0 && m_stats.Running < m_maxConcurrentRequests)
            {
                BaseDownloadHandle handle = m_pending.Dequeue();
                // A forced download skips the cache read but still writes its result below,
                // refreshing the entry.
                byte[] cached = handle.ForceDownload ? null : ReadCache(handle.CacheKey);
                if (cached != null)
                {
                    m_stats.FromCache++;
                    handle.Complete(cached, null, true);
                }
                else
                {
                    // Counted before the coroutine starts, so the loop condition sees it in the
                    // same pass.
                    m_stats.Running++;
                    m_app.StartCoroutine(Download(handle));
                }
            }
        }

        private IEnumerator Download(BaseDownloadHandle _handle)
        {
            using (UnityWebRequest request = UnityWebRequest.Get(_handle.Url))
            {
                yield return request.SendWebRequest();
                // Decremented on success and failure alike, as soon as the request returns.
                m_stats.Running--;
                if (request.isNetworkError || request.isHttpError)
                {
                    m_stats.Failed++;
                    _handle.Complete(null, request.error, false);
                    yield break;
                }
                byte[] bytes = request.downloadHandler.data;
                m_stats.Downloaded++;
                m_stats.DownloadedBytes += bytes.Length;
                // Written before Complete, so a callback that queues the same key again finds it
                // cached; with NONE nothing is stored.
                WriteCache(_handle.CacheKey, bytes);
                _handle.Complete(bytes, null, false);
            }
        }

        #endregion

        #region Cache

        private static string CacheFile(string _key)
        {
            // The SHA-1 hex of the UTF-8 key gives a 40-character file name made of hex digits
            // only, whatever characters the key holds.
            return Path.Combine(CacheFolder, Convert.ToHexString(SHA1.HashData(Encoding.UTF8.GetBytes(_key))));
        }

        private byte[] ReadCache(string _key)
        {
            if (m_cacheType == DownloadCacheType.PERSISTENT)
            {
                return File.Exists(CacheFile(_key)) ? File.ReadAllBytes(CacheFile(_key)) : null;
            }
            // NONE and VOLATILE both read memory, but WriteCache fills it only for VOLATILE, so
            // with NONE this always gives null.
            return m_cache.TryGetValue(_key, out byte[] bytes) ? bytes : null;
        }

        private void WriteCache(string _key, byte[] _bytes)
        {
            if (m_cacheType == DownloadCacheType.VOLATILE)
            {
                m_cache[_key] = _bytes;
            }
            else if (m_cacheType == DownloadCacheType.PERSISTENT)
            {
                Directory.CreateDirectory(CacheFolder);
                File.WriteAllBytes(CacheFile(_key), _bytes);
            }
        }

        /// <summary>
        /// Clears memory and deletes the whole folder whatever the cache type.
        /// </summary>
        public void ClearLocalCache()
        {
            m_cache.Clear();
            if (Directory.Exists(CacheFolder))
            {
                Directory.Delete(CacheFolder, true);
            }
        }

        #endregion
    }
}
