// Stand-in for UnityEngine.WWW (part of the plain Unity engine stand-in, see README): a real HTTP GET started on a
// worker at construction; response headers with UPPERCASE keys and "STATUS", as Unity gives them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // one HTTP GET on a worker thread; its results are set before Done turns true
    internal sealed class WebFetch
    {
        static readonly HttpClient s_client = new HttpClient();
        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        volatile bool m_done;

        public byte[] Bytes = new byte[0];
        public string Error;
        public long Status;
        public Dictionary<string, string> Headers = new Dictionary<string, string>();

        public WebFetch(string _url, Action<WebFetch> _onDone)
        {
            Task.Run(() => Run(_url, _onDone));
        }

        public bool Done
        {
            get { return m_done; }
        }

        async Task Run(string _url, Action<WebFetch> _onDone)
        {
            try
            {
                using (HttpResponseMessage response = await s_client.GetAsync(_url, m_cancel.Token))
                {
                    byte[] body = await response.Content.ReadAsByteArrayAsync(m_cancel.Token);
                    Dictionary<string, string> headers = response.Headers.Concat(response.Content.Headers)
                        .GroupBy(h => h.Key.ToUpperInvariant())
                        .ToDictionary(g => g.Key, g => string.Join(", ", g.SelectMany(h => h.Value)));
                    headers["STATUS"] = "HTTP/" + response.Version + " " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    Bytes = body;
                    Headers = headers;
                    Status = (int)response.StatusCode;
                    if (!response.IsSuccessStatusCode)
                    {
                        Error = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                Error = e.Message;
            }
            m_done = true;
            _onDone?.Invoke(this);
        }

        public void Cancel()
        {
            m_cancel.Cancel();
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebFetch m_fetch;

        public WWW(string _url)
        {
            m_fetch = new WebFetch(_url, null);
        }

        public bool isDone
        {
            get { return m_fetch.Done; }
        }

        public string error
        {
            get { return m_fetch.Done ? m_fetch.Error : null; }
        }

        public byte[] bytes
        {
            get { return m_fetch.Bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(m_fetch.Bytes); }
        }

        public Dictionary<string, string> responseHeaders
        {
            get { return m_fetch.Headers; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public void Dispose()
        {
            m_fetch.Cancel();
        }
    }
}
