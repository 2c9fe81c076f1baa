/*
 * Implements the partial ad hook of RewardUnlocker by trying each ads addon in turn.
 */
using System;
using GameLibrary.Core.App;
using GameLibrary.Revenue.Ads.Addons;
using GameLibrary.Revenue.Ads.Addons.Config;
using UnityEngine.Events;

namespace GameLibrary.Gameplay.Rewards.Addons.Data
{
    public partial class RewardUnlocker
    {
        /// Asks the ads addons in turn to show the rewarded video; the first that shows it gives the reward.
        partial void ShowIncentivizedAd(string _token, Action _onReward, ref bool _started)
        {
            foreach (RevenueAdsAddon addon in GameApp.Instance.GetAddons<RevenueAdsAddon>())
            {
                RevenueAdsAddonConfig config = (RevenueAdsAddonConfig)addon.AddonConfig;
                // handler is declared before it is assigned so the lambda can remove itself after
                // one reward callback.
                UnityAction<bool, string> handler = null;
                handler = (_giveReward, _adTag) =>
                {
                    config.OnIncentivizedAdShouldGiveRewardEvent.RemoveListener(handler);
                    if (_giveReward)
                    {
                        _onReward();
                    }
                };
                config.OnIncentivizedAdShouldGiveRewardEvent.AddListener(handler);
                if (addon.RequestShowIncentivizedAd(_token))
                {
                    // _started tells WatchVideo that a video began; if no addon can show one, it
                    // stays false.
                    _started = true;
                    return;
                }
                // When an addon declines, its listener is removed before the next addon is tried,
                // so only the addon that shows the ad can grant the reward.
                config.OnIncentivizedAdShouldGiveRewardEvent.RemoveListener(handler);
            }
        }
    }
}
