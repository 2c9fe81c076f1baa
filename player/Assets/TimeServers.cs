using System;
using System.Collections.Generic;
using GameLibrary.Core.App;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.Addons.Config;
using Servers;
using UnityEngine;

namespace ECDS2017.Player
{
    /// The local time servers (stubs/Servers) that the TimeManager config asset lists, started by the player and by
    /// the tests that need them, and the readout of the time that each sync brings.
    public static class TimeServers
    {
        public static NtpServer Ntp;
        public static HttpDateServer Http;
        private static float s_shownSync = float.NaN;
        private static int s_httpAnswered;

        /// Starts both on free ports of 127.0.0.1; those not named in _running ("ntp,http") stop at once, so that the
        /// config lists a server that is down.
        public static void Start(string _running)
        {
            Stop();
            Ntp = new NtpServer();
            Http = new HttpDateServer();
            if (!_running.Contains("ntp"))
            {
                Ntp.Dispose();
            }
            if (!_running.Contains("http"))
            {
                Http.Dispose();
            }
        }

        public static void Stop()
        {
            Ntp?.Dispose();
            Http?.Dispose();
            Ntp = null;
            Http = null;
            s_httpAnswered = 0;
        }

        /// The config's ServerList: the NTP server, then the HTTP one (none when they were not started).
        public static List<ServerCFG> List()
        {
            List<ServerCFG> list = new List<ServerCFG>();
            if (Ntp != null)
            {
                list.Add(new ServerCFG { ServerType = ServerCFG.ServerDataType.NTPFixedIP, URL = "127.0.0.1", IpData = new byte[] { 127, 0, 0, 1 }, Port = Ntp.Port });
                list.Add(new ServerCFG { ServerType = ServerCFG.ServerDataType.HTTP, URL = Http.Url, IpData = new byte[] { 127, 0, 0, 1 } });
            }
            return list;
        }

        /// Prints the time that a sync brought, at the sync's own event (the ticks, also while it runs, repeat the time and
        /// say no server), and which server answered: the HTTP one is asked only once the NTP one failed.
        public static void Show(bool _fromServer, DateTime _time)
        {
            TimeManagerBackendAddon addon = GameApp.Instance.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN);
            if (addon != null && addon.HasReceivedTime && !addon.RequestInProgess && addon.LastSyncTime != s_shownSync)
            {
                s_shownSync = addon.LastSyncTime;
                int httpAnswered = Http != null ? Http.Answered : 0;
                string server = !_fromServer ? "no server, local clock" : httpAnswered != s_httpAnswered ? "the HTTP server" : "the NTP server";
                s_httpAnswered = httpAnswered;
                Debug.Log("TimeManager: time received from " + server + ": " + _time.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            }
        }
    }
}
