using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Gameplay.Challenges.Rewards;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.UI.Windows;
using GameLibrary.Core.UI.Windows.Database;
using UnityEngine;

namespace ECDS2017.Player
{
    /// The challenge assets: checkpoint races with their category, tier rewards (gold, silver, bronze and the
    /// participation gift) and HUDs, and the free-roam HUD configuration that the challenge zones fill.
    public static class ChallengeAssets
    {
        // tier (0 = gift, 1 = gold, 2 = silver, 3 = bronze), required time in seconds, hard and soft currency
        static readonly (int Tier, float Time, uint Hard, uint Soft)[] s_tiers =
        {
            (0, 0f, 0, 50), (1, 15f, 10, 500), (2, 25f, 5, 250), (3, 40f, 0, 100),
        };

        /// <summary>
        /// Every call builds its own category, UI data and reward assets; none of them is shared
        /// between challenges.
        /// </summary>
        public static ECDS2017_CheckpointChallenge Checkpoint(string _name, CarClassType _recommended = CarClassType.SPORT)
        {
            return AddonAssets.Create<ECDS2017_CheckpointChallenge>(c =>
            {
                // The asset name and the challenge name both take _name.
                c.name = c.ChallengeName = _name;
                c.RecommendedCarType = _recommended;
                c.ChallengeCategory = AddonAssets.Create<ECDS2017_ChallengeType>(t => t.Name = "CHECKPOINT_CHALLENGE");
                c.ChallengeUIData = AddonAssets.Create<ECDS2017_CheckpointChallengeUIData>(u =>
                {
                    u.ChallengeHUDId = WindowId.G100_HUD;
                    u.GameHUDId = WindowId.G000_HUD;
                });
                // Each s_tiers row becomes a tier with its own currency item. Gold, for instance,
                // needs 15 s and pays 10 hard and 500 soft. TimedRewards is set by name, so the
                // string must match the field.
                c.ChallengeReward = AddonAssets.Create<ECDS2017_TimeTiersChallengeReward>(r => Inspector.Set(r, "TimedRewards", s_tiers.Select(t =>
                    new ECDS2017_TimeTiersChallengeReward.TierRewardData
                    {
                        RewardTier = t.Tier,
                        RequiredTime = t.Time,
                        Reward = AddonAssets.Create<ECDS2017_CurrencyChallengeRewardItem>(i => { i.HardCurrencyQuantity = t.Hard; i.SoftCurrencyQuantity = t.Soft; })
                    }).ToArray()));
            });
        }

        /// The G000 HUD's configuration asset, one per run, shared by the zones (as the scenes share it in Unity).
        public static G000_HUDWindowConfiguration HUDConfiguration()
        {
            // The asset is loaded first and built and registered only when missing, so every zone
            // gets the same configuration.
            G000_HUDWindowConfiguration cfg = Resources.Load<G000_HUDWindowConfiguration>("UI/G000_HUDWindowConfiguration");
            if (cfg == null)
            {
                Resources.Register("UI/G000_HUDWindowConfiguration", cfg = AddonAssets.Create<G000_HUDWindowConfiguration>());
            }
            return cfg;
        }
    }
}
