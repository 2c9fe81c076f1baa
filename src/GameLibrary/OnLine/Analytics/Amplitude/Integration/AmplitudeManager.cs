/*
 * Thin wrapper over the Amplitude SDK singleton that sets logging and the API key once and
 * forwards events to it.
 */
namespace GameLibrary.OnLine.Analytics.Amplitude.Integration
{
    using AmplitudeNS;
    using System.Collections.Generic;

    /// <summary>
    /// Internal Amplitude Manager
    /// </summary>
    public class AmplitudeManager
    {
        public AmplitudeManager() {
        }

        private bool m_isInitializing = false;
        public bool IsInitialized { get; private set; }
		
        /// <summary>
        /// A null or empty key returns without changing any state, so a later call can still
        /// initialize; once IsInitialized is true, further calls are ignored.
        /// </summary>
        public void Init(string _apiKey, bool _enableLog) {

            if (this.m_isInitializing) return;

            if(!this.IsInitialized) {
                if (string.IsNullOrEmpty(_apiKey)) {
                    return;
                }

                this.m_isInitializing = true;

                AmplitudeNS.Amplitude.Instance.logging = _enableLog;
                AmplitudeNS.Amplitude.Instance.init(_apiKey);

                this.IsInitialized = true;
            }
        }
        public void Terminate()
        {
            if (this.IsInitialized)
            {
            }
        }

        //
        // API Calls
        //
        public void SendEvent(string _eventName)
        {
            // Forwards directly to the SDK without checking IsInitialized.
            AmplitudeNS.Amplitude.Instance.logEvent(_eventName);
        }

        public void SendEvent(string _eventName, Dictionary<string, object> _params)
        {
            AmplitudeNS.Amplitude.Instance.logEvent(_eventName, _params);
        }
    }
}
