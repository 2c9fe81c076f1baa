/*
 * Base class for one analytics event. A subclass supplies the event name and its parameter
 * dictionary. Send adds the current user's "uh" value and forwards the event to every
 * IAnalyticsAddon registered on the app. Protected helpers give subclasses the reward spawner, the
 * tweaks data and the current user's hard and soft currency totals; the spawner and tweaks helpers
 * return null when their addon is absent.
 */
namespace GameLibrary.OnLine.Analytics.Addons.Data
{
    using System.Collections.Generic;
    using GameLibrary.Core.Addons.Interfaces;
    using GameLibrary.Core.App;
    using GameLibrary.Gameplay.Rewards;
    using GameLibrary.Gameplay.Rewards.Addons;
    using GameLibrary.Gameplay.Rewards.Addons.Config;
    using GameLibrary.Gameplay.Tweaks.Addons;
    using GameLibrary.Gameplay.Tweaks.Data;
    using GameLibrary.OnLine.Analytics.Addons.Interfaces;
    using UnityEngine;

    public abstract class AnalyticsAction
    {
        protected AnalyticsAction()
        {
        }

        protected abstract string EventName { get; }

        protected abstract Dictionary<string, object> ComputeParams();

        public void Send()
        {
            // ComputeParams must return a non-null, mutable dictionary with no "uh" key, because
            // the Add below throws on a duplicate key.
            var dict = ComputeParams();

            // ask each addon to log the event
            var app = GameApp.Instance;
            dict.Add("uh", app.UserMgr.GetCurrentUser.Hacker.StringValue);
            foreach (var addon in app.GetAddons<IAnalyticsAddon>())
            {
                // The "uh" entry was just added, so the count is at least 1 here and the overload
                // with parameters is the one taken.
                if (dict.Count > 0)
                    addon.SendEvent(EventName, dict);
                else
                    addon.SendEvent(EventName);
            }
        }

        protected static RewardSpawner GetRewardSpawner()
        {
            var rewardAddon =
                GameApp.Instance.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;
            // Returns null when no addon is registered under the reward token, or when that addon
            // is not a RewardBackendAddon.
            return rewardAddon == null ? null : ((RewardBackendAddonConfig)rewardAddon.AddonConfig).SpawnManager;
        }


        protected uint GetCurrentHardCurrencyAmount()
        {
            return GetCurrentCurrencyAmount("Hard");
        }

        protected uint GetCurrentSoftCurrencyAmount()
        {
            return GetCurrentCurrencyAmount("Soft");
        }

        protected static TweaksData GetTweaksData()
        {
            var tweaks = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
            return tweaks == null ? null : tweaks.Data;
        }

        /// <summary>
        /// The currency name is passed unchanged to the current user's wallet; the two callers use
        /// "Hard" and "Soft".
        /// </summary>
        private static uint GetCurrentCurrencyAmount(string _currencyName)
        {
            var currentUser = GameApp.Instance.UserMgr.GetCurrentUser;
            return currentUser.Wallet.GetQuantityOfCurrency(_currencyName);
        }
    }
}
