// Stand-in for UnityEngine.Networking.UnityWebRequest, its async operation and download handler (part of the plain
// Unity engine stand-in, see README): a real HTTP GET on a worker, sent by SendWebRequest.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] m_data;

        public byte[] data
        {
            get { return m_data; }
        }

        public string text
        {
            get { return m_data == null ? null : Encoding.UTF8.GetString(m_data); }
        }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    // done once the response (or the failure) arrived; its completed event is not raised
    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        WebFetch m_fetch;
        volatile bool m_done;

        public string url { get; set; }
        public DownloadHandler downloadHandler { get; set; }

        public static UnityWebRequest Get(string _uri)
        {
            return new UnityWebRequest { url = _uri, downloadHandler = new DownloadHandlerBuffer() };
        }

        /// <summary>
        /// Unity throws if a request is sent a second time; here each call starts a new fetch and a
        /// new operation. The callback runs on a worker thread as soon as the GET ends, not on
        /// Unity's main thread at a frame update.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { webRequest = this };
            m_fetch = new WebFetch(url, _fetch =>
            {
                if (downloadHandler != null)
                {
                    downloadHandler.m_data = _fetch.Bytes;
                }
                m_done = true;
                op.m_progress = 1f;
                op.m_isDone = true;
            });
            return op;
        }

        public bool isDone
        {
            get { return m_done; }
        }

        public string error
        {
            get { return isDone ? m_fetch.Error : null; }
        }

        public bool isNetworkError
        {
            get { return isDone && m_fetch.Status == 0 && m_fetch.Error != null; }
        }

        public bool isHttpError
        {
            get { return isDone && m_fetch.Status >= 400; }
        }

        public long responseCode
        {
            get { return isDone ? m_fetch.Status : 0; }
        }

        public string GetResponseHeader(string _name)
        {
            return isDone && m_fetch.Headers.TryGetValue(_name.ToUpperInvariant(), out string value) ? value : null;
        }

        public Dictionary<string, string> GetResponseHeaders()
        {
            return isDone ? m_fetch.Headers : null;
        }

        public void Abort()
        {
            m_fetch?.Cancel();
        }

        public void Dispose()
        {
            Abort();
        }
    }
}
