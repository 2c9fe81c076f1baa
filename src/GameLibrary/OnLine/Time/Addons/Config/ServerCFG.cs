using System;

namespace GameLibrary.OnLine.Time.Addons.Config
{
    /// One time server of the TimeManager's ServerList, as set in the Inspector.
    [Serializable]
    public class ServerCFG
    {
        public enum ServerDataType
        {
            HTTP,
            NTPFixedIP,
            NTPRuntimeIP
        }

        public ServerDataType ServerType;

        /// The HTTP address, or the NTP host name looked up when IpData is empty.
        public string URL;

        /// The server's IPv4 address (4 bytes).
        public byte[] IpData;

        /// The NTP server's UDP port.
        public int Port = 123;
    }
}
