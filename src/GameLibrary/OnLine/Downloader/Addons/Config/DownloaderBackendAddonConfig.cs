/*
 * Asset-menu config for the downloader backend addon. It holds the cache type, concurrency limit,
 * host-in-cache flag and wait delay, which DownloaderBackendAddon passes to DownloadManager during
 * initialization; CreateAddon builds that addon from this config.
 */
namespace GameLibrary.OnLine.Downloader.Addons.Config
{
    using System;
    using GameLibrary.Core.Addons;
    using GameLibrary.Core.Addons.Config;
    using GameLibrary.OnLine.Downloader.Enums;
    using UnityEngine;

    [CreateAssetMenu(menuName = "Game Library/Addons/" + "Downloader" + "/Backend")]
    public sealed class DownloaderBackendAddonConfig : BackendAddonConfig
    {
        public DownloadCacheType CacheType = DownloadCacheType.VOLATILE;
        /// <summary>
        /// Passed to DownloadManager as its concurrent request limit; the default is 2.
        /// </summary>
        public int MaxConcurrentRequests = 2;

        public bool UseHostInCache = true;

        public float WaitDelay = 0.1f;

        public override Type GetAddonType => typeof(DownloaderBackendAddon);
        public override Addon CreateAddon()
        {
            return new DownloaderBackendAddon(this);
        }
    }
}
