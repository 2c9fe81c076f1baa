/*
 * Asks an HTTP server for a response and reads the current time from its Date header. The time
 * reaches the caller through the callback only when the request finishes before the deadline, has
 * no error and the header parses.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

namespace GameLibrary.OnLine.Time
{
    public sealed class HttpTimeServer : TimeServer
    {
        private float m_timeoutInSeconds;

        public HttpTimeServer(ServerData _serverData, float _timeoutInSeconds = 10f) : base(_serverData)
        {
            m_timeoutInSeconds = _timeoutInSeconds;
        }

        public override IEnumerator QueryServerTimeCoroutine(Action<DateTime> _callback)
        {
            var req = new WWW(m_serverData.URL);
            float willTimeOutAt = UnityEngine.Time.realtimeSinceStartup + m_timeoutInSeconds;

            // Polls once per frame against real time; on timeout the loop exits with isDone still
            // false, and the request is disposed with no callback.
            while (!req.isDone)
            {
                // Considera que o request falhou depois de esperar um pouco.
                if (UnityEngine.Time.realtimeSinceStartup > willTimeOutAt) break;

                yield return null;
            }

            if (req.isDone)
            {
                if (string.IsNullOrEmpty(req.error))
                {
                    if (req.responseHeaders.TryGetValue("DATE", out string date))
                    {
                        // Parsed with the invariant culture and converted to UTC; a header that
                        // fails to parse gives no callback.
                        if (DateTime.TryParse(TryFixDateTime(date), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal, out DateTime extractTime))
                        {
                            _callback.Invoke(extractTime);
                        }
                    }
                }
                req.Dispose();
            }
            else
            {
                req.Dispose();
            }
            req = null;
        }

        private string TryFixDateTime(string _date)
        {
            // When the value splits on commas into more than two parts whose first and third
            // match, as in A,B,A, only the middle part B is returned; a value with one comma
            // splits in two and is returned as is.
            if(_date.Contains(","))
            {
                var p = _date.Split(new char[] { ',' });
                if (p.Length > 2 && p[0] == p[2]) return p[1];
            }

            return _date;
        }
    }
}
