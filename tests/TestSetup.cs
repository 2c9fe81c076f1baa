using System;
using System.IO;
using System.Linq;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons.Config;
using GameLibrary.Core.UI.Windows.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ECDS2017.Tests
{
    /// Each test starts on a fresh engine with an empty save folder.
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// A new GUID per test instance keeps each test's save folder apart from every other run.
        /// </summary>
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "ecds2017-tests", Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            EngineLoop.Reset();
            AmplitudeNS.Amplitude.Instance.Events.Clear();
            Environment.SetEnvironmentVariable("ECDS2017_DATA", DataFolder);
        }

        /// The scenes with scene 0 less the start (no game manager, another first window): for the tests of other
        /// jobs that make their own game.
        protected static void RegisterScenesWithoutStart(WindowId _initialWindow = WindowId.M100_Home)
        {
            GameScenes.Register();
            // APP is registered again after the standard scenes, with the start stripped.
            SceneManager.Register(GameScenes.APP, "App", () =>
            {
                AppScene.Build();
                GameApp app = UnityEngine.Object.FindObjectOfType<GameApp>();
                // A null game manager means no game is started.
                app.GameManager = null;
                // Only the first UI config gets the initial window.
                app.Addons.OfType<UIBackendAddonConfig>().First().InitialWindow = _initialWindow;
            });
        }

        /// How many exceptions the game logged while _action ran.
        protected static int ExceptionsLoggedWhile(Action _action)
        {
            int count = 0;
            // Counts LogType.Exception only; errors and asserts are not counted.
            Application.LogCallback onLog = (_condition, _stackTrace, _type) => count += _type == LogType.Exception ? 1 : 0;
            Application.logMessageReceived += onLog;
            try
            {
                _action();
            }
            finally
            {
                // Unhooked even if _action throws; the exception then propagates and no count is
                // returned.
                Application.logMessageReceived -= onLog;
            }
            return count;
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            // The folder exists only if the game wrote a save.
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }
    }
}
