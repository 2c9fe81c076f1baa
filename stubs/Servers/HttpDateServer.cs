// Stands in for a web server used as a time source (stubs/Servers, see README): a small working HTTP server on
// 127.0.0.1 that answers every request with 200 and a real Date header from its clock (and counts its answers).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Servers
{
    public sealed class HttpDateServer : IDisposable
    {
        readonly TcpListener m_listener;

        // the time it tells (UTC)
        public Func<DateTime> Clock = () => DateTime.UtcNow;

        public int Port { get; private set; }

        // the requests it has answered
        public int Answered
        {
            get { return m_answered; }
        }

        int m_answered;

        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        // listens on 127.0.0.1 at that port (0: a free one, see Port)
        public HttpDateServer(int _port = 0)
        {
            m_listener = new TcpListener(IPAddress.Loopback, _port);
            m_listener.Start();
            Port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await m_listener.AcceptTcpClientAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(client));
            }
        }

        void Answer(TcpClient _client)
        {
            try
            {
                using (_client)
                using (NetworkStream stream = _client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    while (!string.IsNullOrEmpty(reader.ReadLine()))
                    {
                    }
                    string date = Clock().ToString("r");
                    Interlocked.Increment(ref m_answered);
                    byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nDate: " + date + "\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                    stream.Write(reply, 0, reply.Length);
                    Console.WriteLine("HTTP stand-in 127.0.0.1:" + Port + ": sent Date: " + date);
                }
            }
            catch (IOException)
            {
            }
        }

        public void Dispose()
        {
            m_listener.Stop();
        }
    }
}
