/*
 * Shared base for the game's analytics events: subclasses override EventName and ComputeParams
 * from AnalyticsAction and fill their parameter dictionary with the static helpers here. The
 * helpers read live game state when they run. Most of it comes from the current user's
 * ECDS2017Slot, reached through the GameApp singleton, so values reflect the slot at that moment
 * and not when the action was constructed. Each helper uses Dictionary.Add, so two helpers writing
 * the same key into one dictionary throw.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Rewards;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.Utils;
using GameLibrary.OnLine.Analytics.Addons.Data;

namespace DRATAVIO.ECDS2017.Analytics.Data
{
    public abstract class ECDS2017AnalyticsAction : AnalyticsAction
    { 
        #region Inheritance

        protected ECDS2017AnalyticsAction()
        { }

        #endregion

        #region Methods
        
        /// <summary>
        /// Writes the vehicle id, display name, optional class and three upgrade levels. Stored
        /// levels are shifted by one, so a stored 0 is reported as 1. With no current car,
        /// vehicle_id becomes "0", no vehicle_name is added, and class and the upgrades become the
        /// string "-1".
        /// </summary>
        protected static void AddCarData(Dictionary<string,object> _ret, bool _isClassNeeded)
        {
            CarData currentCarData = GetCurrentCarData();
            if (currentCarData != null)
            {
                _ret.Add("vehicle_id", System.Enum.GetName(typeof(CarType), currentCarData.CarType));

                _ret.Add("vehicle_name", CarInfo.GetDisplayName(currentCarData.CarType));

                if (_isClassNeeded)
                {
                    // The class is the integer value of the car class enum, sent as a string, so a
                    // class whose enum value is 2 becomes "2".
                    _ret.Add("class", ((int)GetECDS2017TweaksData().GetCarClassFromCarId(currentCarData.CarType)).ToString());
                }

                _ret.Add("upgrade_power", currentCarData.SpeedUpdadeLevel.StoredValue + 1);
                _ret.Add("upgrade_control", currentCarData.HandlingUpgradeLevel.StoredValue + 1);
                _ret.Add("upgrade_brakes", currentCarData.BrakeUpgradeLevel.StoredValue + 1);
            }
            else
            {
                _ret.Add("vehicle_id", 0.ToString());
   
                if (_isClassNeeded)
                {
                    _ret.Add("class", (-1).ToString());
                }
           
                _ret.Add("upgrade_power", "-1");
                _ret.Add("upgrade_control", "-1");
                _ret.Add("upgrade_brakes", "-1");
            }
        }
        
        protected static void AddCurrenZone(Dictionary<string,object> _ret)
        {
            AddZone(_ret, GetCurrentSlot().CurrenZone);
        }

        protected static void AddZone(Dictionary<string,object> _ret, ZoneType _zone)
        {
            _ret.Add("zone", System.Enum.GetName(typeof(ZoneType), _zone));
        }
        
        protected static void AddChallengeData(Dictionary<string,object> _ret, ECDS2017_TimeTiersChallenge _challenge)
        {
            _ret.Add("challenge_id", _challenge.ChallengeName);
            _ret.Add("challenge_category", _challenge.ChallengeCategory.Name);
        }
        
        protected static void AddChallengeRewardStatus(Dictionary<string,object> _ret, ECDS2017_TimeTiersChallenge _challenge)
        {
            // Tier 1 maps to gold, 2 to silver and 3 to bronze. Each is "unlocked" only if that
            // tier's reward has already been claimed.
            _ret.Add("gold_status", _challenge.ECDS2017TimeTiersChallengeData.IsRewardClaimedByTier(1)?"unlocked":"locked");
            _ret.Add("silver_status", _challenge.ECDS2017TimeTiersChallengeData.IsRewardClaimedByTier(2)?"unlocked":"locked");
            _ret.Add("bronze_status", _challenge.ECDS2017TimeTiersChallengeData.IsRewardClaimedByTier(3)?"unlocked":"locked");
        }
        
        protected static void AddChallengeRewardResult(Dictionary<string,object> _ret, ECDS2017_TimeTiersChallenge _challenge, Dictionary<int, bool> _rewardsUnlocked)
        {
            // The list is read by position: index 0 is participation, then gold, silver and
            // bronze. It must hold at least four entries or the indexer throws.
            List<ChallengeRewardResultType> rewards = _challenge.AnalyticsRewardResults(_rewardsUnlocked);
            _ret.Add("participation_result", System.Enum.GetName(typeof(ChallengeRewardResultType), rewards[0]));
            _ret.Add("gold_result", System.Enum.GetName(typeof(ChallengeRewardResultType), rewards[1]));
            _ret.Add("silver_result", System.Enum.GetName(typeof(ChallengeRewardResultType), rewards[2]));
            _ret.Add("bronze_result", System.Enum.GetName(typeof(ChallengeRewardResultType), rewards[3]));
        }
       
        protected static ECDS2017TweaksData GetECDS2017TweaksData()
        {
            // Returns null when the tweaks object is not an ECDS2017TweaksData.
            // GetECDS2017RewardSpawner below works the same way for its own type.
            return GetTweaksData() as ECDS2017TweaksData;
        } 
        
        protected static ECDS2017RewardSpawner GetECDS2017RewardSpawner()
        {
            return GetRewardSpawner() as ECDS2017RewardSpawner;
        }
        private static CarData GetCurrentCarData()
        {
            return GetCurrentSlot().CurrentCarData;
        }
        
        private static ECDS2017Slot GetCurrentSlot()
        {
            return Singleton<GameLibrary.Core.App.GameApp>.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();
        }
        
        #endregion
    };
}
