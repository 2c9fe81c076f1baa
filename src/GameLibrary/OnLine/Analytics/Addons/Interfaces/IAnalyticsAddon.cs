using System.Collections.Generic;
using GameLibrary.Core.Addons.Interfaces;

namespace GameLibrary.OnLine.Analytics.Addons.Interfaces
{
    /// An addon that sends the game's analytics events (its user data comes from IAddon).
    public interface IAnalyticsAddon : IAddon
    {
        void SendEvent(string _eventName);

        void SendEvent(string _eventName, Dictionary<string, object> _params);
    }
}
