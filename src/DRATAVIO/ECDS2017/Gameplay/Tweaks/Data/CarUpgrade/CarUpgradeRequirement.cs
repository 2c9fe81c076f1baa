/*
 * Per-car upgrade tweaks: each factor list gives a stat multiplier by level and is read with
 * clamping, so any level is accepted. UpgradeLevels holds each stat's list of levels, and the
 * length of that list is the stat's maximum. GetStatName gives a stat's translation key.
 */
using System;
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade
{
    /// A car's ranks, its stat factors by level (from the stock level 0) and the levels of each stat, keyed by
    /// UpgradeType.
    [DataClass("Car Upgrade")]
    public sealed class CarUpgradeRequirement : DataContainer
    {
        [Data("Car Id")]
        public CarType CarId;

        [Data("Initial Rank")]
        public int InitialRank;

        [Data("Max Rank")]
        public int MaxRank;

        [Child("Power Factors")]
        public List<float> PowerFactors;

        [Child("Brake Factors")]
        public List<float> BrakeFactors;

        [Child("Handling Factors")]
        public List<float> HandlingFactors;

        /// <summary>
        /// Keys are (int)UpgradeType: 1 power, 2 brake, 3 handling.
        /// </summary>
        [Child("Upgrade Levels")]
        public Dictionary<int, List<UpgradeLevel>> UpgradeLevels;

        public static string GetStatName(UpgradeType _type)
        {
            switch (_type)
            {
                case UpgradeType.POWER:
                    return "STR_POWER";
                case UpgradeType.BRAKE:
                    return "STR_BRAKES";
                case UpgradeType.HANDLING:
                    return "STR_CONTROL";
            }
            // NONE/INVALID or any other value gets an empty key.
            return string.Empty;
        }

        public float GetPowerFactor(int _level)
        {
            return GetFactor(PowerFactors, _level);
        }

        public float GetBrakeFactor(int _level)
        {
            return GetFactor(BrakeFactors, _level);
        }

        public float GetHandlingFactor(int _level)
        {
            return GetFactor(HandlingFactors, _level);
        }

        /// The highest level of the stat: the number of its upgrade levels.
        public int GetMaxStat(UpgradeType _type)
        {
            List<UpgradeLevel> levels;
            // A stat without an entry has maximum 0; for example, a power list of 5 levels gives
            // 5.
            return UpgradeLevels.TryGetValue((int)_type, out levels) ? levels.Count : 0;
        }

        private static float GetFactor(List<float> _factors, int _level)
        {
            // Clamps into the list: with 4 factors, level -1 reads index 0 and level 9 reads index
            // 3. The list needs at least one factor, because with none the max is -1, below the
            // min, and Math.Clamp throws.
            return _factors[Math.Clamp(_level, 0, _factors.Count - 1)];
        }
    }
}
