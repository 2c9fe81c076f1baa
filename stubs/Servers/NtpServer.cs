// Stands in for an NTP time server on the internet (stubs/Servers, see README): a small working server on
// 127.0.0.1 that answers each UDP request with a real NTP reply carrying its clock's UTC time.
using System;
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Servers
{
    public sealed class NtpServer : IDisposable
    {
        static readonly DateTime s_epoch = new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        readonly UdpClient m_udp;
        volatile bool m_stopped;

        // the time it tells (UTC)
        public Func<DateTime> Clock = () => DateTime.UtcNow;

        public int Port { get; private set; }

        // listens on 127.0.0.1 at that port (0: a free one, see Port)
        public NtpServer(int _port = 0)
        {
            m_udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, _port));
            Port = ((IPEndPoint)m_udp.Client.LocalEndPoint).Port;
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (!m_stopped)
            {
                try
                {
                    UdpReceiveResult request = await m_udp.ReceiveAsync();
                    if (request.Buffer.Length < 48)
                    {
                        continue;
                    }
                    DateTime now = Clock();
                    byte[] reply = new byte[48];
                    reply[0] = 0x1C; // no leap second, version 3, mode 4 (server)
                    reply[1] = 1; // stratum 1: its own reference clock
                    BinaryPrimitives.WriteUInt32BigEndian(reply.AsSpan(12), 0x4C4F434C); // reference "LOCL"
                    Array.Copy(request.Buffer, 40, reply, 24, 8); // originate: the client's transmit time
                    long ticks = (now - s_epoch).Ticks;
                    ulong stamp = (ulong)(ticks / TimeSpan.TicksPerSecond) << 32 | ((ulong)(ticks % TimeSpan.TicksPerSecond) << 32) / TimeSpan.TicksPerSecond;
                    foreach (int offset in new[] { 16, 32, 40 }) // reference, receive and transmit times
                    {
                        BinaryPrimitives.WriteUInt64BigEndian(reply.AsSpan(offset), stamp);
                    }
                    await m_udp.SendAsync(reply, reply.Length, request.RemoteEndPoint);
                    Console.WriteLine("NTP stand-in 127.0.0.1:" + Port + ": sent " + now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " UTC");
                }
                catch (Exception)
                {
                    // stopped (the loop ends), or a request it could not answer
                }
            }
        }

        public void Dispose()
        {
            m_stopped = true;
            m_udp.Dispose();
        }
    }
}
