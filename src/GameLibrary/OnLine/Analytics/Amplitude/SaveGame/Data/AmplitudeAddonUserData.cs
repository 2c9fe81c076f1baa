/*
 * Forwards every user property set on this user data straight to the Amplitude SDK's singleton,
 * with one override for each value type the base class accepts: bool, string, int, float,
 * dictionary and generic list. None of these overrides stores the value here, so the property
 * lives only in the SDK. The class adds no fields of its own, and what is saved is what the base
 * class declares.
 */
using System.Collections.Generic;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.OnLine.Analytics.SaveGame.Data;

namespace GameLibrary.OnLine.Analytics.Amplitude.SaveGame.Data
{
    /// The user's Amplitude data: the analytics session count, and user properties set on the Amplitude SDK.
    [DataClass(_desc: "Amplitude USER")]
    public sealed class AmplitudeAddonUserData : AnalyticsAddonUserData
    {
        public AmplitudeAddonUserData()
        {
        }

        public override void SetUserProperty(string _property, bool value)
        {
            AmplitudeNS.Amplitude.Instance.setUserProperty(_property, value);
        }

        public override void SetUserProperty(string _property, string value)
        {
            AmplitudeNS.Amplitude.Instance.setUserProperty(_property, value);
        }

        public override void SetUserProperty(string _property, int value)
        {
            AmplitudeNS.Amplitude.Instance.setUserProperty(_property, value);
        }

        public override void SetUserProperty(string _property, float value)
        {
            AmplitudeNS.Amplitude.Instance.setUserProperty(_property, value);
        }

        public override void SetUserProperty(string _property, IDictionary<string, object> value)
        {
            AmplitudeNS.Amplitude.Instance.setUserProperty(_property, value);
        }

        public override void SetUserProperty<T>(string _property, IList<T> value)
        {
            AmplitudeNS.Amplitude.Instance.setUserProperty(_property, value);
        }
    }
}
