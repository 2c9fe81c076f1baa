/*
 * GameAnalytics user data that reports each user property as a "name=value" string written to
 * custom dimension 01 of the GameAnalytics SDK. Every overload writes that same single dimension,
 * so a call replaces the string set by the previous call rather than adding a separate property.
 */
namespace GameLibrary.OnLine.Analytics.GameAnalytics.SaveGame.Data
{
    using System.Collections.Generic;
    using GameLibrary.Core.Data.Attributes;
    using GameLibrary.OnLine.Analytics.SaveGame.Data;

    [DataClass(_desc: "GameAnalytics USER")]
    public sealed class GameAnalyticsAddonUserData : AnalyticsAddonUserData
    {
        public GameAnalyticsAddonUserData()
        {
        }

        public override void SetUserProperty(string _property, bool value)
        {
            // Example: ("tutorial", true) becomes "tutorial=True", because bool formats with a
            // capital letter.
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01($"{_property}={value}");
        }

        public override void SetUserProperty(string _property, string value)
        {
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01($"{_property}={value}");
        }

        public override void SetUserProperty(string _property, int value)
        {
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01($"{_property}={value}");
        }

        public override void SetUserProperty(string _property, float value)
        {
            // Interpolation uses the current culture, so 1.5 may be written as "1,5" on some
            // devices.
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01($"{_property}={value}");
        }

        public override void SetUserProperty(string _property, IDictionary<string, object> value)
        {
            // Each entry formats as a KeyValuePair, so {a:1, b:2} under property "p" becomes
            // "p=[a, 1],[b, 2]".
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01($"{_property}={string.Join(",", value)}");
        }

        public override void SetUserProperty<T>(string _property, IList<T> value)
        {
            // Elements are joined through their ToString; for example, a list of 1, 2, 3 under "p"
            // becomes "p=1,2,3".
            GameAnalyticsSDK.GameAnalytics.SetCustomDimension01($"{_property}={string.Join(",", value)}");
        }
    }
}
