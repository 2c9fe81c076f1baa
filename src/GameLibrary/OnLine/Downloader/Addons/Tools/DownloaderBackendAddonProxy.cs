/*
 * Scene-side proxy that reaches the downloader backend addon through the BackendAddonProxy base,
 * which is keyed by the addon's token. It exposes queueing, stats and pending-clear calls on that
 * addon, and each call returns null or does nothing when the base holds no addon reference.
 */
namespace GameLibrary.OnLine.Downloader.Addons.Tools
{
    using System.Collections.Generic;
    using GameLibrary.Core.Addons.Tools;
    using GameLibrary.Core.App;
    using GameLibrary.Core.Utils;
    using GameLibrary.OnLine.Downloader.Handlers;
    using UnityEngine;
    using UnityEngine.Events;

    public sealed class DownloaderBackendAddonProxy : BackendAddonProxy<DownloaderBackendAddon>
    {
        /// <summary>
        /// Reuses the addon's own token, so the proxy resolves the same addon that
        /// DownloaderBackendAddon registers under that name.
        /// </summary>
        protected override string AddonName => DownloaderBackendAddon.ADDON_TOKEN;

        protected override void StartImpl()
        {
            base.StartImpl();
            if (m_theBackendAddon != null)
            {
            }
        }

        protected override void OnDestroy()
        {
            if (GameApp.IsInstanceValid && m_theBackendAddon != null)
            {
            }

            base.OnDestroy();
        }

        /// <summary>
        /// Yields null when the backend addon was not found, as well as when the addon itself is
        /// not yet initialized.
        /// </summary>
        public BaseDownloadHandle QueueDownload(string _url, string _type, Dictionary<string, object> _args, IDownloadNotify _notifyObj, string _UseHash = null, bool _forceDownload = false)
        {
            if (m_theBackendAddon != null)
                return m_theBackendAddon.QueueDownload(_url, _type, _args, _notifyObj, _UseHash, _forceDownload);

            return null;
        }

        public DownloadManager.Stats GetStats()
        {
            if (m_theBackendAddon != null)
                return m_theBackendAddon.GetStats();

            return null;
        }

        public void ClearPendingDownload()
        {
            if (m_theBackendAddon != null)
                m_theBackendAddon.ClearPendingDownload();
        }

    }
}
