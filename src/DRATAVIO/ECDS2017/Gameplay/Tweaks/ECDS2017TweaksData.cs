using System.Collections.Generic;
using System.Linq;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Gameplay.Tweaks.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarCustomization;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUnlock;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Gachas;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Rewards;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Store;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.ZoneUnlock;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks
{
    [DataClass("ECDS 2017 Tweaks Data")]
    public sealed class ECDS2017TweaksData : TweaksData
    {
        #region Variables
        [Child("Reward Clusters")]
        public List<Cluster> RewardClusters;
        
        [Child("Gachas")]
        public List<GachaBox> GachaBoxes;
        
        [Child("Box Opening Times")]
        public List<BoxOpeningTime> BoxOpeningTimes;

        [Child("Blueprint 2 CarId")]
        public Dictionary<int, int> Blueprint2CarId;
        
        [Child("CarId 2 CarClass")]
        public Dictionary<int, int> CarId2CarClass;

        [Child("Car Order")]
        public List<CarType> CarOrder;
        
        [Child("Zone Unlock Requirements")]
        public List<ZoneUnlockRequirement> ZoneUnlockRequirements;
        
        [Child("Car Unlock Requirements")]
        public List<CarUnlockRequirement> CarUnlockRequirements;
        
        [Child("Car Upgrades")]
        public List<CarUpgradeRequirement> CarUpgrades;
        
        [Child("Car Color Customizations")]
        public List<CarPaintCustomization> CarPaintCustomizations;
        
        [Child("Hard Currency Packs")]
        public Dictionary<int, StoreCurrencyItem> HardCurrencyPacks;

        [Child("Hard Currency Recommended Packs")]
        public List<RecommendedHardCurrencyPack> HardCurrencyRecommendedPacks;
        
        [Child("Soft Currency Packs")]
        public Dictionary<int, StoreCurrencyItem> SoftCurrencyPacks;

        [Child("Soft Currency Recommended Packs")]
        public List<RecommendedSoftCurrencyPack> SoftCurrencyRecommendedPacks;

        [Child("Time 2 Hard Currency")]
        public Dictionary<int, uint> Time2HardCurrencyConversions;
        
        [Child("Video Skip Timers")]
        public List<VideoAdsSkipTimer> VideoAdsSkipTimers;
        
        [Data("Daily Video Limit", ApplyCensorship = false)]
        public int MaxDailyVideoLimit = 0;
        
        [Data("Daily Video Limit Cooldown Timer", 0u, 86400)]
        public int MaxDailyVideoLimitCooldownTimer;
        #endregion
        
        public override uint Time2HardCurrencyConversion(uint _initialQuantity, int _initialTotalSeconds, int _pendingSeconds)
        {
            // Takes the first entry in dictionary enumeration order whose key is at or below the
            // pending seconds, not the largest such key. With no match, the default pair has Value
            // 0, so the cost falls back to 1; a configured 0 also becomes 1.
            var t2hc = Time2HardCurrencyConversions.FirstOrDefault(_item => _item.Key <= _pendingSeconds);
            return t2hc.Value != 0 ? t2hc.Value : 1;
        }

        public void SetCarOrderWithInitialCar(CarType initialCar)
        {
            // Remove then Insert keeps the car in the list once, at index 0. For example, [B, A,
            // C] with A becomes [A, B, C]. If the car is absent, Remove returns false and the list
            // grows by one.
            CarOrder.Remove(initialCar);
            CarOrder.Insert(0, initialCar);
        }

        /// <summary>
        /// Returns the timer for a given box and cycle index
        /// </summary>
        public int GetTimerForBoxAndCycle(BoxFreeRoamType _boxId, int _cycleIndex)
        {
            var myBox = BoxOpeningTimes.FirstOrDefault(_item => _item.Id == _boxId);

            return myBox != null ? myBox.GetTimerForCycle(_cycleIndex) : 86400; //If fails, timer to 1 day.
        }
        
        /// <summary>
        /// Returns the CarId associated to the passed blueprint
        /// </summary>
        public CarType GetCarIdFromBlueprint(ItemType _blueprintId)
        {
            int key = (int) _blueprintId;
            // Unmapped blueprints return CarType.INVALID instead of throwing.
            if (Blueprint2CarId.ContainsKey(key))
            {
                return (CarType) Blueprint2CarId[key];
            }
            
            return CarType.INVALID;
        }

        /// <summary>
        /// Returns the expected Blueprint from the passed Upgrade
        /// </summary>
        public ItemType GetBlueprintFromUpgradeType(UpgradeType _type)
        {
            if (_type == UpgradeType.INVALID)
            {
                return ItemType.INVALID;
            }

            // Relies on each UpgradeType value sitting exactly 2 below its blueprint's ItemType
            // value. For example, upgrade 1 maps to item 3. Both enums must keep this spacing.
            return (ItemType)(2 + ((int)_type));
        }

        /// <summary>
        /// Returns the expected Blueprint from the passed CarId
        /// </summary>
        public ItemType GetBlueprintFromCarId(CarType _carId)
        {
            var carValue = (int) _carId;
            
            if (Blueprint2CarId.ContainsValue(carValue))
            {
                // Reverse lookup scans the whole map. If several blueprints point to the same car,
                // the first in enumeration order wins.
                return (ItemType)Blueprint2CarId.First(_i => _i.Value == carValue).Key;
            }
            
            return ItemType.INVALID;
        }
        
        /// <summary>
        /// Returns the CarClassType associated to the passed CarType
        /// </summary>
        public CarClassType GetCarClassFromCarId(CarType _carId)
        {
            int key = (int) _carId;
            // Unmapped cars return CarClassType.INVALID instead of throwing.
            if (CarId2CarClass.ContainsKey(key))
            {
                return (CarClassType) CarId2CarClass[key];
            }
            
            return CarClassType.INVALID;
        }

        /// <summary>
        /// Returns the ZoneUnlockRequirement for the given ZoneType.
        /// </summary>
        public ZoneUnlockRequirement GetZoneUnlockRequirement(ZoneType _zoneId)
        {
            // Returns null when no requirement is configured for the zone. If several match, the
            // first in list order wins.
            return ZoneUnlockRequirements.FirstOrDefault(_item => _item.ZoneId == _zoneId);
        }

        /// <summary>
        /// Returns the CarUnlockRequirement for the given CarType.
        /// </summary>
        public CarUnlockRequirement GetCarUnlockRequirement(CarType _carId)
        {
            // Returns null when the car has no unlock requirement. If several match, the first in
            // list order wins.
            return CarUnlockRequirements.FirstOrDefault(_item => _item.CarId == _carId);
        }

        /// <summary>
        /// Returns the CarPaintCustomization for the given CarColorType.
        /// </summary>
        public CarPaintCustomization GetCarPaintCustomization(CarColorType _color)
        {
            return CarPaintCustomizations.FirstOrDefault(_item => _item.Color == _color);
        }

        /// <summary>
        /// Returns the StoreCurrencyItem associated to the specified pack type.
        /// </summary>
        public StoreCurrencyItem GetStoreCurrencyItem4Pack(PackHardCurrencyType _packId)
        {
            int key = (int) _packId;
            // A pack missing from the map returns null, so callers must handle null.
            return !HardCurrencyPacks.ContainsKey(key) ? null : HardCurrencyPacks[key];
        }
        
        /// <summary>
        /// Returns the StoreCurrencyItem associated to the specified pack type.
        /// </summary>
        public StoreCurrencyItem GetStoreCurrencyItem4Pack(PackSoftCurrencyType _packId)
        {
            int key = (int) _packId;
            return !SoftCurrencyPacks.ContainsKey(key) ? null : SoftCurrencyPacks[key];
        }
        
        public override int GetVideoAdsSkipSeconds(int _pendingSeconds)
        {
            //Maximum time given
            if (_pendingSeconds < 0)
            {
                // A negative pending time means the maximum skip, which is taken from the last
                // entry. Last() throws InvalidOperationException if the list is empty.
                return VideoAdsSkipTimers.Last().ViewAdWillSkipSeconds;
            }
            
            int result = 0;
            
            // Assumes the timers are sorted by ascending PendingSeconds. The loop stops at the
            // first threshold above the pending time and keeps the largest skip among the entries
            // before it. For example, with {60→30, 300→120} and 200 pending seconds, it returns
            // 30. If the first threshold is already above the pending time, it returns 0.
            foreach (var viewAdTime in VideoAdsSkipTimers)
            {
                if (viewAdTime.PendingSeconds <= _pendingSeconds)
                {
                    if (result < viewAdTime.ViewAdWillSkipSeconds)
                    {
                        result = viewAdTime.ViewAdWillSkipSeconds;
                    }
                }
                else { break; }
            }
            
            return result;
        }

        /// <summary>
        /// Returns the Handling factor for the given CarId and Upgrade Level.
        /// </summary>
        public float GetHandlingFactor(CarType _carId, int _upgradeLevel)
        {
            // An unknown car gives null from FirstOrDefault, so the member access below throws
            // NullReferenceException. The same holds for every CarUpgrades lookup in this class.
            var carUpgrade = CarUpgrades.FirstOrDefault(_c => _c.CarId == _carId);
            return carUpgrade.GetHandlingFactor(_upgradeLevel);
        }

        /// <summary>
        /// Returns the Power factor for the given CarId and Upgrade Level.
        /// </summary>
        public float GetPowerFactor(CarType _carId, int _upgradeLevel)
        {
            var carUpgrade = CarUpgrades.FirstOrDefault(_c => _c.CarId == _carId);
            return carUpgrade.GetPowerFactor(_upgradeLevel);
        }

        /// <summary>
        /// Returns the Brake factor for the given CarId and Upgrade Level.
        /// </summary>
        public float GetBrakeFactor(CarType _carId, int _upgradeLevel)
        {
            var carUpgrade = CarUpgrades.FirstOrDefault(_c => _c.CarId == _carId);
            return carUpgrade.GetBrakeFactor(_upgradeLevel);
        }
        
        /// <summary>
        /// Returns the initial Car rank for the given CarId.
        /// </summary>
        public int GetInitialCarRank(CarType _carId)
        {
            var carUpgrade = CarUpgrades.FirstOrDefault(_c => _c.CarId == _carId);
            return carUpgrade.InitialRank;
        }
        
        /// <summary>
        /// Returns the Max Car rank for the given CarId.
        /// </summary>
        public int GetMaxCarRank(CarType _carId)
        {
            var carUpgrade = CarUpgrades.FirstOrDefault(_c => _c.CarId == _carId);
            return carUpgrade.MaxRank;
        }
        
        /// <summary>
        /// Returns the Max Car Stat for the given CarId and UpgradeType.
        /// </summary>
        public int GetMaxCarStat(CarType _carId, UpgradeType _upgradeType)
        {
            var carUpgrade = CarUpgrades.FirstOrDefault(_c => _c.CarId == _carId);
            return carUpgrade.GetMaxStat(_upgradeType);
        }

        /// <summary>
        /// Returns the UpgradeLevel for the specified CarId, UpgradeType and Level.
        /// </summary>
        public UpgradeLevel GetUpgradeRequisitesForStatAndLevel(CarType _carId, UpgradeType _type, int _upgradeLevel)
        {
            var carUpgrade = CarUpgrades.FirstOrDefault(_c => _c.CarId == _carId);
            // The upgrade type's numeric value selects the level table.
            var upgradeLevels = carUpgrade.UpgradeLevels[(int) _type];

            // Levels at or beyond the configured count return null. Only the upper bound is
            // checked.
            return _upgradeLevel < upgradeLevels.Count ? upgradeLevels[_upgradeLevel] : null;
        }
        
        /// <summary>
        /// Returns the recommended <see cref="RecommendedHardCurrencyPack"/> for the required amount given.
        /// </summary>
        public RecommendedHardCurrencyPack GetRecommendedHardCurrencyPack(uint _requiredAmount)
        {
            // List order decides between packs that both accept the amount. Returns null when none
            // does.
            return HardCurrencyRecommendedPacks.FirstOrDefault(_pack => _pack.IsRecommended(_requiredAmount));
        }
        
        /// <summary>
        /// Returns the recommended <see cref="RecommendedSoftCurrencyPack"/> for the required amount given.
        /// </summary>
        public RecommendedSoftCurrencyPack GetRecommendedSoftCurrencyPack(uint _requiredAmount)
        {
            return SoftCurrencyRecommendedPacks.FirstOrDefault(_pack => _pack.IsRecommended(_requiredAmount));
        }
    }
}
