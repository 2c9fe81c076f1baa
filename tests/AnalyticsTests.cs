using System.Linq;
using AmplitudeNS;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.OnLine.Analytics.Addons.Interfaces;
using GameLibrary.OnLine.Analytics.SaveGame.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class AnalyticsTests : EngineTest
    {
        private static GameApp StartApp()
        {
            EngineLoop.Reset();
            GameScenes.Register();
            SceneManager.LoadScene(GameScenes.APP);
            EngineLoop.Frame();
            GameApp app = GameApp.Instance;
            Assert.True(EngineLoop.RunUntil(() => app.IsReady && app.GetAddon<TweaksBackendAddon>(TweaksBackendAddon.ADDON_TOKEN).Data != null, 10f));
            return app;
        }

        private static double Sessions(GameApp _app)
        {
            return ((AnalyticsAddonUserData)_app.GetAddons<IAnalyticsAddon>().Single().GetAddonUserData()).TotalSessions;
        }

        [Fact]
        public void AnActionReachesTheSdkWithTheHackerFlagAndEachGameCountsASession()
        {
            GameApp app = StartApp();
            Assert.Equal(("ecds2017-player", true), (Amplitude.Instance.ApiKey, Amplitude.Instance.logging));
            bool saved = false;
            app.RequestNewGame(_ok => saved = _ok);
            Assert.True(EngineLoop.RunUntil(() => saved, 5f));
            Assert.True(Amplitude.Instance.UserProperties.ContainsKey("TestGroup"));
            Assert.Equal(1, Sessions(app));

            new CarBoughtAnalyticsAction(CarType.SC07_FORZONGTX, "BluePrint SC07_FORZONGTX", "20", "0").Send();
            var sent = Amplitude.Instance.Events.Last();
            Assert.Equal("car_bought", sent.Key);
            Assert.Equal(("Blueprint", "20", "False"), ((string)sent.Value["currency"], (string)sent.Value["quantity"], (string)sent.Value["uh"]));

            app = StartApp();
            bool loaded = false;
            app.RequestLoadGame(_ok => loaded = _ok);
            Assert.True(EngineLoop.RunUntil(() => loaded, 5f));
            Assert.Equal(2, Sessions(app));
        }
    }
}
