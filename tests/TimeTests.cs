/*
 * Tests the time addon: server sync with fallbacks, request throttling and reachability events,
 * tick notifiers under pause and time scale, display formatting, and session counting. StartApp
 * registers the scenes without the start scene and loads the app scene. It runs one frame so the
 * time config exists, lets _setup change it before the app is ready, then waits up to 10 seconds
 * for readiness. TimeServers supplies NTP and HTTP servers whose Clock each test sets. Paced is
 * turned on around waits for server replies and off for the long RunFor spans.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.Addons.Config;
using GameLibrary.OnLine.Time.Addons.Interfaces;
using GameLibrary.OnLine.Time.SaveGame.Data;
using GameLibrary.OnLine.Time.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class TimeTests : EngineTest
    {
        /// <summary>
        /// Counts Tick calls and ignores the elapsed time passed in.
        /// </summary>
        private sealed class Counter : ITimeTickNotifier
        {
            public int Count;

            public void Tick(float _elapsedTime)
            {
                Count++;
            }
        }

        private static TimeManagerBackendAddon StartApp(Action<TimeManagerBackendAddonConfig> _setup = null)
        {
            RegisterScenesWithoutStart();
            SceneManager.LoadScene(GameScenes.APP);
            EngineLoop.Frame();
            // Single throws unless exactly one time config is present.
            _setup?.Invoke(GameApp.Instance.Addons.OfType<TimeManagerBackendAddonConfig>().Single());
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance.IsReady, 10f));
            return GameApp.Instance.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN);
        }

        [Fact]
        public void SyncTakesNtpThenHttpThenTheLocalClock()
        {
            // The servers are listed in the order they are tried: ntp, then http.
            TimeServers.Start("ntp,http");
            TimeServers.Ntp.Clock = () => new DateTime(2030, 1, 2, 3, 4, 5, 600);
            TimeServers.Http.Clock = () => new DateTime(2031, 1, 2, 3, 4, 5);
            List<bool> fromServer = new List<bool>();
            // Auto ticking is off. Each reply adds its success flag, so the list's length counts
            // replies and its values tell server time from local time.
            TimeManagerBackendAddon time = StartApp(c => { c.AutoTickTime = false; c.OnTimeReceivedEvent.AddListener((_ok, _t) => fromServer.Add(_ok)); });
            EngineLoop.Paced = true;
            Assert.True(EngineLoop.RunUntil(() => fromServer.Count == 1, 5f));
            // NTP answered, so its clock is taken, within half a second.
            Assert.Equal(new DateTime(2030, 1, 2, 3, 4, 5, 600), time.LastReceivedServerTime, TimeSpan.FromSeconds(0.5));

            TimeServers.Ntp.Dispose();
            EngineLoop.Paced = false;
            // The unpaced 10 seconds pass the check delay, so the next request is accepted.
            EngineLoop.RunFor(10f);
            EngineLoop.Paced = true;
            Assert.True(time.RequestServerTime());
            Assert.True(EngineLoop.RunUntil(() => fromServer.Count == 2, 5f));
            Assert.Equal(new DateTime(2031, 1, 2, 3, 4, 5), time.LastReceivedServerTime, TimeSpan.FromSeconds(0.5));
            // Server time is reported as UTC.
            Assert.Equal(DateTimeKind.Utc, time.LastReceivedServerTime.Kind);

            TimeServers.Http.Dispose();
            EngineLoop.Paced = false;
            EngineLoop.RunFor(10f);
            EngineLoop.Paced = true;
            Assert.True(time.RequestServerTime());
            Assert.True(EngineLoop.RunUntil(() => fromServer.Count == 3, 5f));
            // With both servers gone, the local clock is used: it is within 2 seconds of UtcNow
            // and is reported with false.
            Assert.Equal(DateTime.UtcNow, time.LastReceivedServerTime, TimeSpan.FromSeconds(2));
            Assert.Equal(new[] { true, true, false }, fromServer);
            TimeServers.Stop();
        }

        [Fact]
        public void RequestsAreRefusedWhileOneRunsOrWithinTheCheckDelayAndNoInternetIsNoticed()
        {
            int noInternet = 0, back = 0;
            TimeManagerBackendAddon time = StartApp(c =>
            {
                c.OnNoReachableOnlineTimeEvent.AddListener(() => noInternet++);
                c.OnReachableOnlineTimeEvent.AddListener(() => back++);
            });
            // Starting the app already issued a request, so a second one is refused while it runs.
            Assert.True(time.RequestInProgess);
            Assert.False(time.RequestServerTime());
            EngineLoop.RunUntil(() => time.HasReceivedTime, 1f);
            // Just after the reply, a request is still refused until 10 seconds pass.
            Assert.False(time.RequestServerTime());
            EngineLoop.RunFor(10f);
            Assert.True(time.RequestServerTime());

            Application.internetReachability = NetworkReachability.NotReachable;
            EngineLoop.RunFor(95f);
            // Over 95 seconds offline, the no-internet event fires twice and the back event not at
            // all.
            Assert.Equal((2, 0), (noInternet, back));
            Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
            EngineLoop.RunFor(30f);
            // Within 30 seconds of reachability returning, the back event fires once.
            Assert.Equal((2, 1), (noInternet, back));
        }

        [Fact]
        public void TickersFollowScaledOrRealTimeAndPausesNest()
        {
            TimeManagerBackendAddon time = StartApp();
            Counter real = new Counter(), scaled = new Counter();
            // Both notifiers use a 0.5 s interval: one on real time, one on scaled time.
            time.AddNotifier(0.5f, true, real);
            time.AddNotifier(0.5f, false, scaled);
            time.PauseGame();
            time.PauseGame();
            time.ResumeGame(false);
            // Two pauses and one resume leave one pause outstanding, so the game stays paused.
            Assert.True(time.IsPaused);
            EngineLoop.RunFor(2.25f);
            // In 2.25 s the real-time notifier ticks at 0.5, 1.0, 1.5 and 2.0; the scaled one is
            // stopped.
            Assert.Equal((4, 0), (real.Count, scaled.Count));

            time.ResumeGame(false);
            Assert.Equal(1f, UnityEngine.Time.timeScale);
            EngineLoop.RunFor(1.1f);
            // After the last resume, 1.1 s gives each notifier two more ticks: 6 and 2.
            Assert.Equal((6, 2), (real.Count, scaled.Count));
            Assert.True(time.RemoveNotifier(0.5f, true, real));
            // The first removal returns true; the same removal again finds nothing and returns
            // false.
            Assert.False(time.RemoveNotifier(0.5f, true, real));
            EngineLoop.RunFor(1.1f);
            // Only the scaled notifier goes on ticking: 6 and 4.
            Assert.Equal((6, 4), (real.Count, scaled.Count));

            time.PauseGame();
            time.PauseGame();
            // Resuming with true clears both pauses at once.
            time.ResumeGame(true);
            Assert.Equal(1f, UnityEngine.Time.timeScale);
            time.ResumeGame(false);
            time.PauseGame();
            // The extra ResumeGame(false) did not count below zero, since one PauseGame afterwards
            // stops time again.
            Assert.Equal(0f, UnityEngine.Time.timeScale);
        }

        [Fact]
        public void DisplayTimeHasALongAndAShortForm()
        {
            // The long form folds days into hours: 1 day 2 h 3 m 4 s gives 26:03:04.
            Assert.Equal("26:03:04", TimeUtils.GetDisplayTime(new TimeSpan(1, 2, 3, 4)));
            Assert.Equal("26 H", TimeUtils.GetDisplayTime(new TimeSpan(1, 2, 3, 4), true));
            Assert.Equal("05 M", TimeUtils.GetDisplayTime(new TimeSpan(0, 5, 0), true));
            Assert.Equal("05 M 07 S", TimeUtils.GetDisplayTime(new TimeSpan(0, 5, 7), true));
            // 5 min 7 s keeps minutes with seconds, but 3 min 20 s is written as 200 seconds.
            Assert.Equal("200 S", TimeUtils.GetDisplayTime(new TimeSpan(0, 3, 20), true));
        }

        [Fact]
        public void ASessionIsCountedEachLoadAndADayAfter24Hours()
        {
            TimeManagerAddonUserData user = new TimeManagerAddonUserData();
            user.RegisterNewSession();
            user.RegisterNewSession();
            // Two sessions in a row count as two sessions on one day.
            Assert.Equal((2d, 1d), (user.TotalSessions, user.TotalDaysPlayed));
            // Reflection moves the private last-session date 25 hours back, so the next session
            // also counts a new day.
            typeof(TimeManagerAddonUserData).GetField("m_lastSessionDate", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(user, DateTime.UtcNow.AddHours(-25));
            user.RegisterNewSession();
            Assert.Equal((3d, 2d), (user.TotalSessions, user.TotalDaysPlayed));
        }
    }
}
