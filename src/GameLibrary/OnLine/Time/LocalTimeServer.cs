/*
 * Answers after one frame with the device's own UTC clock, so querying it always reports a time.
 */
using System;
using System.Collections;

namespace GameLibrary.OnLine.Time
{
    public sealed class LocalTimeServer : TimeServer
    {
        public LocalTimeServer(ServerData _serverData) : base(_serverData) { }

        public override IEnumerator QueryServerTimeCoroutine(Action<DateTime> _callback)
        {
            yield return null;

            _callback?.Invoke(DateTime.UtcNow);
        }
    }
}
