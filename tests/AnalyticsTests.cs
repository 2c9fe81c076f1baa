using System.Linq;
using AmplitudeNS;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.App;
using GameLibrary.OnLine.Analytics.Addons.Interfaces;
using GameLibrary.OnLine.Analytics.SaveGame.Data;
using UnityEngine;
using Xunit;

namespace ECDS2017.Tests
{
    public class AnalyticsTests : EngineTest
    {
        private static double Sessions(GameApp _app)
        {
            return ((AnalyticsAddonUserData)_app.GetAddons<IAnalyticsAddon>().Single().GetAddonUserData()).TotalSessions;
        }

        [Fact]
        public void AnActionReachesTheSdkWithTheHackerFlagAndEachGameCountsASession()
        {
            StartTests.ToHome();
            GameApp app = GameApp.Instance;
            Assert.Equal(("ecds2017-player", true), (Amplitude.Instance.ApiKey, Amplitude.Instance.logging));
            Assert.True(Amplitude.Instance.UserProperties.ContainsKey("TestGroup"));
            Assert.Equal(1, Sessions(app));

            new CarBoughtAnalyticsAction(CarType.SC07_FORZONGTX, "BluePrint SC07_FORZONGTX", "20", "0").Send();
            var sent = Amplitude.Instance.Events.Last();
            Assert.Equal("car_bought", sent.Key);
            Assert.Equal(("Blueprint", "20", "False"), ((string)sent.Value["currency"], (string)sent.Value["quantity"], (string)sent.Value["uh"]));

            EngineLoop.Reset();
            StartTests.ToHome();
            Assert.Equal(2, Sessions(GameApp.Instance));
        }
    }
}
