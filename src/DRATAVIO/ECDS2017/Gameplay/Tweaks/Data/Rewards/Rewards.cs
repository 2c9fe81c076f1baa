using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Rewards
{
    /// The free-roam reward boxes of a set of spawn points, by groups.
    [DataClass("Reward Cluster")]
    public sealed class Cluster : DataContainer
    {
        [Data("Id")]
        public ClusterType Id;

        [Child("Groups")]
        public List<Group> Groups;
    }

    /// Spawn points that hold up to Quantity boxes, refilled after the cooldown; a box is drawn by a number in
    /// 0..MaxBoxProbability, the first box whose Probability reaches it.
    [DataClass("Reward Group")]
    public sealed class Group : DataContainer
    {
        [Data("Id")]
        public GroupType Id;

        [Child("Spawn Points")]
        public List<int> SpawnPoints;

        [Child("Deprecated Spawn Points")]
        public List<int> DeprecatedSpawnPoints;

        [Data("Quantity")]
        public int Quantity;

        [Data("Cooldown Seconds")]
        public int CooldownSeconds;

        [Data("Max Box Probability")]
        public int MaxBoxProbability;

        [Child("Boxes")]
        public List<FreeRoamBox> Boxes;
    }

    [DataClass("Free Roam Box")]
    public sealed class FreeRoamBox : DataContainer
    {
        [Data("Id")]
        public BoxFreeRoamType Id;

        [Data("Visual Id")]
        public VisualType VisualId;

        [Data("Probability")]
        public int Probability;

        [Child("Tier Rewards")]
        public List<FreeRoamTierReward> TierReward;
    }

    /// Quantity items drawn like the boxes, by a number in 0..MaxItemProbability.
    [DataClass("Free Roam Tier Reward")]
    public sealed class FreeRoamTierReward : DataContainer
    {
        [Data("Quantity")]
        public int Quantity;

        [Data("Max Item Probability")]
        public int MaxItemProbability;

        [Child("Reward Items")]
        public List<RewardItem> RewardItems;
    }

    [DataClass("Free Roam Reward Item")]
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
