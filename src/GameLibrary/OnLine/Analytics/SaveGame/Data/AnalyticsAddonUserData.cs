/*
 * Persisted analytics user data shared by the analytics backends. It stores the session counter
 * that AnalyticsAddon increments, and declares SetUserProperty overloads for bool, int, float,
 * string, dictionary and list values that each backend maps onto its own SDK.
 */
namespace GameLibrary.OnLine.Analytics.SaveGame.Data
{
    using System.Collections.Generic;
    using GameLibrary.Core.Data.Attributes;
    using GameLibrary.Core.SaveGame.Data;

    [DataClass(_desc: "Analytics USER")]
    public abstract class AnalyticsAddonUserData : AddonUserData
    {
        /// <summary>
        /// Saved under the "Total Sessions" key and increased by one for each new game or
        /// successful load.
        /// </summary>
        [Data(_key: "Total Sessions", _declarationOrdering: 0)]
        public double TotalSessions = 0;

        protected AnalyticsAddonUserData()
        {
        }

        public abstract void SetUserProperty(string _property, bool value);

        public abstract void SetUserProperty(string _property, int value);

        public abstract void SetUserProperty(string _property, float value);

        public abstract void SetUserProperty(string _property, string value);

        public abstract void SetUserProperty(string _property, IDictionary<string, object> value);

        public abstract void SetUserProperty<T>(string _property, IList<T> value);
    }
}
