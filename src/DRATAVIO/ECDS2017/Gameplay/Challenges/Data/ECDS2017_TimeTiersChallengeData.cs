/*
 * Keeps one claimed flag per reward tier in a dictionary from tier number to CryptedData<bool>.
 * ResetTiers rebuilds the dictionary. The other members only read or change keys already present
 * and never add any.
 */
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Utils;
using GameLibrary.Gameplay.Challenges.Data;
using System.Collections.Generic;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges.Data
{
    [DataClass("ECDS2017 Time Tiers Challenge Data", 2u, 0u)]
    public abstract class ECDS2017_TimeTiersChallengeData : TimeBasedChallengeData
    {
        [Child(" Claimed rewards ")]
        protected Dictionary<int, CryptedData<bool>> ClaimedRewards;

        public int RewardsLength { get { return ClaimedRewards.Count; } }

        #region Public Methods

        /// <summary>
        /// Returns false and changes nothing when the tier has no entry.
        /// </summary>
        public bool SetRewardClaimedByTier(int _rewardIdx)
        {
            CryptedData<bool> _value;
            if (ClaimedRewards.TryGetValue(_rewardIdx, out _value))
            {
                _value.StoredValue = true;
                return true;
            }
            return false;
        }

        public bool IsRewardClaimedByTier(int _rewardIdx)
        {
            CryptedData<bool> _value;
            return ClaimedRewards.TryGetValue(_rewardIdx, out _value) && _value.StoredValue;
        }

        /// <summary>
        /// Replaces all flags with keys 0 to _rewardsLenght-1, each false, so any earlier claims
        /// are discarded. For example, 4 gives keys 0 to 3, and zero or less leaves the dictionary
        /// empty.
        /// </summary>
        public void ResetTiers(int _rewardsLenght)
        {
            ClaimedRewards.Clear();
            ClaimedRewards =  new Dictionary<int, CryptedData<bool>>();
            for (int i = 0; i < _rewardsLenght; i++)
            {
                ClaimedRewards.Add(i, new CryptedData<bool>(false));
            }
        }

        #endregion    // Public Methods
    }
}
