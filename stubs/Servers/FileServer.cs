// Stand-in for the download server: serves the files of a folder over HTTP on 127.0.0.1, on a free port (404 if missing).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Servers
{
    public sealed class FileServer : IDisposable
    {
        readonly HttpListener m_listener = new HttpListener();
        readonly string m_root;

        public int Port { get; private set; }

        public string Url
        {
            get { return "http://127.0.0.1:" + Port + "/"; }
        }

        public FileServer(string _root)
        {
            m_root = _root;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            m_listener.Prefixes.Add(Url);
            m_listener.Start();
            Task.Run(Serve);
        }

        async Task Serve()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        void Answer(HttpListenerContext _context)
        {
            string file = Path.Combine(m_root, Uri.UnescapeDataString(_context.Request.Url.AbsolutePath.TrimStart('/')));
            using (HttpListenerResponse response = _context.Response)
            {
                if (!File.Exists(file))
                {
                    response.StatusCode = 404;
                    return;
                }
                byte[] bytes = File.ReadAllBytes(file);
                response.ContentType = "application/octet-stream";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
        }

        public void Dispose()
        {
            m_listener.Close();
        }
    }
}
