/*
 * Runs the downloader addon against a local FileServer and records its results through the test
 * class's own IDownloadNotify handlers. The first test serves three files of 1000, 2000 and 3000
 * bytes, filled with 1, 2 and 3. It checks that two download at once, that the bytes match, that a
 * repeat comes from the cache, that a missing file fails and that clearing the cache forces a new
 * download, counting the addon's stats at each step. The second test checks that clearing queued
 * downloads reports each one as failed.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ECDS2017.Player;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.OnLine.Downloader;
using GameLibrary.OnLine.Downloader.Addons;
using GameLibrary.OnLine.Downloader.Handlers;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class DownloadTests : EngineTest, IDownloadNotify
    {
        /// <summary>
        /// xUnit makes a new test class instance for each test, so these lists start empty in each
        /// one.
        /// </summary>
        private readonly List<BaseDownloadHandle> m_completed = new List<BaseDownloadHandle>();
        private readonly List<BaseDownloadHandle> m_failed = new List<BaseDownloadHandle>();

        void IDownloadNotify.OnDownloadCompleted(BaseDownloadHandle _handle)
        {
            m_completed.Add(_handle);
        }

        void IDownloadNotify.OnDownloadFailed(BaseDownloadHandle _handle)
        {
            m_failed.Add(_handle);
        }

        private DownloaderBackendAddon StartApp()
        {
            GameScenes.Register();
            SceneManager.LoadScene(GameScenes.APP);
            EngineLoop.Frame();
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance.IsReady, 10f));
            return GameApp.Instance.GetAddon<IBackendAddon>(DownloaderBackendAddon.ADDON_TOKEN) as DownloaderBackendAddon;
        }

        [Fact]
        public void DownloadsTwoAtOnceCachesReportsFailureAndCountsStats()
        {
            string folder = Directory.CreateDirectory(Path.Combine(DataFolder, "files")).FullName;
            byte[][] files = Enumerable.Range(1, 3).Select(i => Enumerable.Repeat((byte)i, 1000 * i).ToArray()).ToArray();
            for (int i = 0; i < 3; i++)
            {
                File.WriteAllBytes(Path.Combine(folder, "f" + i), files[i]);
            }
            using FileServer server = new FileServer(folder);
            DownloaderBackendAddon addon = StartApp();
            EngineLoop.Paced = true;

            List<BaseDownloadHandle> handles = Enumerable.Range(0, 3).Select(i => addon.QueueDownload(server.Url + "f" + i, "bytes", null, this)).ToList();
            Assert.True(EngineLoop.RunUntil(() => addon.GetStats().Running > 0, 1f));
            Assert.Equal((2, 1), (addon.GetStats().Running, addon.GetStats().Pending));
            Assert.True(EngineLoop.RunUntil(() => m_completed.Count == 3, 10f));
            Assert.Equal(files, handles.Select(h => h.Bytes).ToArray());

            BaseDownloadHandle again = addon.QueueDownload(server.Url + "f0", "bytes", null, this);
            addon.QueueDownload(server.Url + "missing", "bytes", null, this);
            Assert.True(EngineLoop.RunUntil(() => m_failed.Count == 1, 10f));
            // The repeat hands back the same array as the first download of f0, not just equal
            // bytes.
            Assert.True(again.FromCache && again.Bytes == handles[0].Bytes);
            AssertStats(addon, 3, 1, 1);

            addon.ClearLocalCache();
            BaseDownloadHandle fresh = addon.QueueDownload(server.Url + "f0", "bytes", null, this);
            // Five completions: the three files, the cached repeat and this fresh one; Downloaded
            // rises to 4 while FromCache and Failed stay at 1.
            Assert.True(EngineLoop.RunUntil(() => m_completed.Count == 5, 10f));
            Assert.False(fresh.FromCache);
            AssertStats(addon, 4, 1, 1);
        }

        private static void AssertStats(DownloaderBackendAddon _addon, int _downloaded, int _fromCache, int _failed)
        {
            DownloadManager.Stats stats = _addon.GetStats();
            Assert.Equal((_downloaded, _fromCache, _failed, 0, 0), (stats.Downloaded, stats.FromCache, stats.Failed, stats.Running, stats.Pending));
        }

        [Fact]
        public void ClearingPendingDownloadsReportsThemFailedWithoutRequests()
        {
            DownloaderBackendAddon addon = StartApp();
            addon.QueueDownload("http://127.0.0.1:9/a", "bytes", null, this);
            addon.QueueDownload("http://127.0.0.1:9/b", "bytes", null, this);

            addon.ClearPendingDownload();
            EngineLoop.Frame();

            Assert.Equal(2, m_failed.Count);
            // The cleared downloads reach OnDownloadFailed but add nothing to the Failed stat.
            Assert.Equal((0, 0, 0), (addon.GetStats().Pending, addon.GetStats().Running, addon.GetStats().Failed));
        }
    }
}
