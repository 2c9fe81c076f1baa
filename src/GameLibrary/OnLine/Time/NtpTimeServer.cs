/*
 * Queries an NTP server over UDP. It sends a 48-byte request, waits frame by frame for the reply
 * until a real-time deadline, then converts the reply's timestamp into a DateTime for the
 * callback.
 */
using System;
using System.Collections;
using UnityEngine;

namespace GameLibrary.OnLine.Time
{
    public sealed class NtpTimeServer : TimeServer
    {
        private readonly float m_timeOut;

        public NtpTimeServer(ServerData _serverData, float _timeOut) : base(_serverData)
        {
            m_timeOut = _timeOut;
        }

        public override IEnumerator QueryServerTimeCoroutine(Action<DateTime> _callback)
        {
            yield return null;

            bool didTimeOut = false;
            // The same buffer carries the request and receives the reply; only its first byte is
            // set for the request.
            byte[] ntpData = new byte[48];
            ntpData[0] = 0x1B;
            var willTimeOutAt = UnityEngine.Time.realtimeSinceStartup + m_timeOut;

            System.Net.Sockets.Socket socket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
            socket.SendTimeout = 3500;
            socket.ReceiveTimeout = 3500;
            using (socket)
            {
                socket.Connect(m_serverData.IpEndPoint);
                socket.Send(ntpData);

                // attempt to finish before timeout
                bool receiving = true;
                // The receive runs asynchronously; its completion callback only clears the flag
                // that the loop below checks each frame.
                socket.BeginReceive(ntpData, 0, ntpData.Length, System.Net.Sockets.SocketFlags.None, ar => { receiving = false; }, ntpData);

                while (receiving)
                {
                    if (UnityEngine.Time.realtimeSinceStartup > willTimeOutAt)
                    {
                        didTimeOut = true;
                        break; // stop waiting and stuff
                    }
                    yield return null;
                }

                if (!didTimeOut)
                {
                    // timestamp stuff
                    var intPart = ((ulong)ntpData[40] << 24) | ((ulong)ntpData[41] << 16) | ((ulong)ntpData[42] << 8) | ntpData[43];
                    var fractPart = ((ulong)ntpData[44] << 24) | ((ulong)ntpData[45] << 16) | ((ulong)ntpData[46] << 8) | ntpData[47];
                    // The integer part counts seconds from 1900 and the fraction is in units of
                    // 1/2^32 second; for example, a fraction of 0x80000000 adds 500 ms.
                    var milliseconds = intPart * 1000 + (fractPart * 1000) / 0x100000000L;

                    var networkDateTime = (new DateTime(1900, 1, 1)).AddMilliseconds((long)milliseconds);

                    // An all-zero timestamp, as the buffer holds before any reply bytes arrive,
                    // gives zero and no callback.
                    if (milliseconds != 0)
                    {
                        _callback?.Invoke(networkDateTime);
                    }
                }
            }
        }
    }
}
