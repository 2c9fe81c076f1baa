/*
 * Backend addon that owns a DownloadManager, built from its config during initialization. It
 * forwards queueing, stats, pending-clear and cache-clear calls to that manager, and its private
 * LateUpdate drives the manager's LateUpdate. Every forwarding method checks the manager first.
 * Before initialization has finished, or after deinitialization, the queue and stats calls
 * therefore return null and the other calls do nothing.
 */
namespace GameLibrary.OnLine.Downloader.Addons
{
    using System.Collections;
    using System.Collections.Generic;
    using GameLibrary.Core.Addons;
    using GameLibrary.Core.Addons.Config;
    using GameLibrary.Core.Addons.Data;
    using GameLibrary.Core.App;
    using GameLibrary.Core.Utils;
    using GameLibrary.OnLine.Downloader.Addons.Config;
    using GameLibrary.OnLine.Downloader.Addons.Data;
    using GameLibrary.OnLine.Downloader.Enums;
    using GameLibrary.OnLine.Downloader.Handlers;
    using UnityEngine;
    using UnityEngine.Networking;

    [DisallowMultipleComponent]
    public sealed class DownloaderBackendAddon : BackendAddon
    {
        public static string ADDON_TOKEN = "Downloader";
        private DownloadManager m_downloader;

        public DownloaderBackendAddon(DownloaderBackendAddonConfig _config) : base(_config)
        {
        }

        protected override string AddonName => ADDON_TOKEN;

        public override AddonData CreateAddonData()
        {
            return new DownloaderAddonData();
        }

        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            // Yields once before building the manager, so IsInitialized stays false for at least
            // one resume of the coroutine.
            yield return null;

            var cfg = AddonConfig as DownloaderBackendAddonConfig;
            m_downloader = new DownloadManager(_theApp, cfg.CacheType, cfg.WaitDelay, cfg.MaxConcurrentRequests, cfg.UseHostInCache);
            // Set only after the manager exists, so a caller that sees IsInitialized true gets
            // real handles from QueueDownload.
            IsInitialized = true;
        }


        protected override void DeinitializedImpl()
        {
            // Only the reference is dropped here; neither ClearPendingDownload nor ClearLocalCache
            // is called on the manager.
            if (m_downloader != null)
            {                
                m_downloader = null;
            }
        }

        /// <summary>
        /// The hash and force flags are passed through unchanged; the result is null when the addon
        /// is not initialized, so callers must check the handle.
        /// </summary>
        public BaseDownloadHandle QueueDownload(string _url, string _type, Dictionary<string, object> _args, IDownloadNotify _notifyObj, string _UseHash = null, bool _forceDownload = false)
        {
            if (m_downloader != null)
                return m_downloader.QueueDownload(_url, _type, _args, _notifyObj, _UseHash, _forceDownload);

            return null;
        }

        public DownloadManager.Stats GetStats()
        {
            if (m_downloader != null)
                return m_downloader.GetStats();

            return null;
        }

        public void ClearPendingDownload()
        {
            if (m_downloader != null)
                m_downloader.ClearPendingDownload();
        }

        public void ClearLocalCache()
        {
            if(m_downloader != null)
                m_downloader.ClearLocalCache();
        }

        #region Unity Methods
        /// <summary>
        /// Without this forwarding call the manager's LateUpdate is never run, since nothing else
        /// in the addon invokes it.
        /// </summary>
        private void LateUpdate()
        {
            if (m_downloader != null)
                m_downloader.LateUpdate();
        }
        #endregion

    }
}
