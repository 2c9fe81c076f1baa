/*
 * Starts the game to the Home screen and checks what the analytics layer gives the Amplitude SDK:
 * the API key and logging flag, a TestGroup user property, one counted session, and the parameters
 * of a car_bought event. It then resets the engine loop, registers the scenes again and rebuilds
 * the App scene with a second analytics addon config added. The first addon's count, kept from the
 * first load, can then be compared with the fresh count of the second addon.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AmplitudeNS;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using ECDS2017.Player;
using GameLibrary.Core.Addons;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.OnLine.Analytics.Addons;
using GameLibrary.OnLine.Analytics.Addons.Config;
using GameLibrary.OnLine.Analytics.Addons.Interfaces;
using GameLibrary.OnLine.Analytics.GameAnalytics.SaveGame.Data;
using GameLibrary.OnLine.Analytics.SaveGame.Data;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.SaveGame.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class AnalyticsTests : EngineTest
    {
        /// A second analytics addon (over the Amplitude backend) with user data of its own.
        private sealed class SecondAnalyticsAddon : AnalyticsAddon
        {
            public readonly GameAnalyticsAddonUserData UserData = new GameAnalyticsAddonUserData();

            public SecondAnalyticsAddon(AnalyticsAddonConfig _config) : base(_config)
            {
            }

            /// <summary>
            /// Returning its own user data keeps its TotalSessions apart from the first addon's,
            /// which is what the final assertion reads; both SendEvent overrides drop the event.
            /// </summary>
            public override AddonUserData GetAddonUserData() => UserData;
            public override void SendEvent(string _eventName) { }
            public override void SendEvent(string _eventName, Dictionary<string, object> _params) { }
        }

        private sealed class SecondAnalyticsAddonConfig : AnalyticsAddonConfig
        {
            public override string AddonName => "Amplitude";
            public override Type GetAddonType => typeof(SecondAnalyticsAddon);
            public override Addon CreateAddon() => new SecondAnalyticsAddon(this);
        }

        private static double Sessions(GameApp _app)
        {
            // The cast assumes that addon's user data is an AnalyticsAddonUserData; once the
            // second addon is present, the one read is whichever GetAddons lists first.
            return ((AnalyticsAddonUserData)_app.GetAddons<IAnalyticsAddon>().First().GetAddonUserData()).TotalSessions;
        }

        [Fact]
        public void AnActionReachesTheSdkWithTheHackerFlagAndEachGameCountsASession()
        {
            StartTests.ToHome();
            GameApp app = GameApp.Instance;
            Assert.Equal(("ecds2017-player", true), (Amplitude.Instance.ApiKey, Amplitude.Instance.logging));
            Assert.True(Amplitude.Instance.UserProperties.ContainsKey("TestGroup"));
            Assert.Equal(1, Sessions(app));
            // the first online time of a session adds no played time (not the time since year 1)
            TimeManagerAddonUserData time = (TimeManagerAddonUserData)app.UserMgr.GetCurrentUser.GetAddonData(TimeManagerBackendAddon.ADDON_TOKEN);
            // Waits up to five seconds for the time addon to get a time, so the played-time bound
            // below is checked after the first online time has been applied.
            Assert.True(EngineLoop.RunUntil(() => app.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN).HasReceivedTime, 5f));
            Assert.InRange(time.TotalPlayedTime, 0, 60);

            new CarBoughtAnalyticsAction(CarType.SC07_FORZONGTX, "BluePrint SC07_FORZONGTX", "20", "0").Send();
            var sent = Amplitude.Instance.Events.Last();
            Assert.Equal("car_bought", sent.Key);
            // The currency comes back as Blueprint although the label passed is "BluePrint
            // SC07_FORZONGTX"; the quantity arrives as the string "20" and "uh" as the text False.
            Assert.Equal(("Blueprint", "20", "False"), ((string)sent.Value["currency"], (string)sent.Value["quantity"], (string)sent.Value["uh"]));

            // loaded again with a second analytics addon: each counts its own session once
            EngineLoop.Reset();
            GameScenes.Register();
            SceneManager.Register(GameScenes.APP, "App", () =>
            {
                AppScene.Build();
                UnityEngine.Object.FindObjectOfType<GameApp>().Addons.Add(ScriptableObject.CreateInstance<SecondAnalyticsAddonConfig>());
            });
            SceneManager.LoadScene(GameScenes.APP);
            // A count above one shows the first addon has loaded its earlier session and added
            // this one; the extra second afterwards gives a double count time to show before the
            // exact check.
            Assert.True(EngineLoop.RunUntil(() => GameApp.IsInstanceValid && GameApp.Instance.UserMgr.GetCurrentUser != null && Sessions(GameApp.Instance) > 1, 10f));
            EngineLoop.RunFor(1f);
            Assert.Equal((2d, 1d), (Sessions(GameApp.Instance), GameApp.Instance.GetAddons<SecondAnalyticsAddon>().Single().UserData.TotalSessions));
        }
    }
}
