/*
 * Gacha crate tweaks: a box holds tier rewards, each tier holds weighted reward items, and each
 * item is an ItemType with a quantity.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Gachas
{
    /// A crate sold for Price of its currency, opened after TimerSeconds.
    [DataClass("Gacha Box")]
    public sealed class GachaBox : DataContainer
    {
        [Data("Id")]
        public int Id;

        [Data("Visual Id")]
        public VisualType VisualId;

        [Data("Timer Seconds")]
        public int TimerSeconds;

        /// <summary>
        /// Uses ItemType values, whose SOFT_CURRENCY 1 and HARD_CURRENCY 2 match PriceType's
        /// values.
        /// </summary>
        [Data("Currency Type")]
        public ItemType CurrencyType;

        [Data("Price")]
        public int Price;

        [Child("Tier Rewards")]
        public List<GachaTierReward> TierReward;
    }

    /// Quantity items, each the first whose Probability reaches a number drawn in 0..MaxItemProbability.
    [DataClass("Gacha Tier Reward")]
    public sealed class GachaTierReward : DataContainer
    {
        [Data("Quantity")]
        public int Quantity;

        [Data("Max Item Probability")]
        public int MaxItemProbability;

        [Child("Reward Items")]
        public List<RewardItem> RewardItems;
    }

    /// <summary>
    /// This is separate from the free-roam RewardItem in the Rewards namespace, which has the same
    /// three fields.
    /// </summary>
    [DataClass("Gacha Reward Item")]
    public sealed class RewardItem : DataContainer
    {
        [Data("Type")]
        public ItemType Type;

        [Data("Quantity")]
        public int Quantity;

        [Data("Probability")]
        public int Probability;
    }
}
