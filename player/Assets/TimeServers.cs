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

        /// Prints the time that a sync brought (the ticks in between repeat it).
        public static void Show(bool _fromServer, DateTime _time)
        {
            TimeManagerBackendAddon addon = GameApp.Instance.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN);
            if (addon != null && addon.HasReceivedTime && addon.LastSyncTime != s_shownSync)
            {
                s_shownSync = addon.LastSyncTime;
                Debug.Log("TimeManager: time received from " + (_fromServer ? "a time server" : "no server, local clock") + ": " + _time.ToString("yyyy-MM-dd HH:mm:ss.fff"));
            }
        }
    }
}
