// Stand-in for the Amplitude analytics SDK (AmplitudeNS.Amplitude, see README): records the key, events and user
// properties it is given and, with logging on, prints them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace AmplitudeNS
{
    public class Amplitude
    {
        private static Amplitude s_instance;

        public static Amplitude Instance
        {
            get { return s_instance ?? (s_instance = new Amplitude()); }
        }

        public bool logging;
        public string ApiKey { get; private set; }
        public readonly List<KeyValuePair<string, IDictionary<string, object>>> Events = new List<KeyValuePair<string, IDictionary<string, object>>>();
        public readonly Dictionary<string, object> UserProperties = new Dictionary<string, object>();

        public void init(string _apiKey)
        {
            ApiKey = _apiKey;
            Print("init " + _apiKey);
        }

        public void logEvent(string _event)
        {
            logEvent(_event, null);
        }

        /// <summary>
        /// Only stores the event in Events and may print it. The real Amplitude SDK sends events to
        /// Amplitude's servers, which this stub never does.
        /// </summary>
        public void logEvent(string _event, IDictionary<string, object> _properties)
        {
            Events.Add(new KeyValuePair<string, IDictionary<string, object>>(_event, _properties));
            Print("event " + _event + (_properties == null ? "" : " {" + string.Join(", ", _properties.Select(p => p.Key + "=" + p.Value)) + "}"));
        }

        public void setUserProperty(string _property, object _value)
        {
            UserProperties[_property] = _value;
            Print("user property " + _property + "=" + _value);
        }

        private void Print(string _text)
        {
            if (logging)
            {
                Debug.Log("Amplitude: " + _text);
            }
        }
    }
}
