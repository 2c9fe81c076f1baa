/*
 * A gacha variant of a reward unlocker that decides claimability and currency unlock paths from
 * the reward's UnLockedWith flags. When a currency flag is absent, the soft cost is 0 and the hard
 * cost is uint.MaxValue.
 */
using GameLibrary.Core.Data.Attributes;
using GameLibrary.OnLine.Time.Addons;
using UnityEngine;

namespace GameLibrary.Gameplay.Rewards.Addons.Data
{
  [DataClass("Gacha Unlocker")]
  public sealed class GachaUnlocker : RewardUnlocker
  {
    [Data("UserIdData")] public int                      UserIdData        ;

    //override
    public override bool CanBeClaim
    {
      // Claimable when not yet claimed and the reward has no TIME bit, or when the inherited
      // m_pendindTime has positive ticks. For example, UnLockedWith = SOFT_CURRENCY (2) has TIME
      // bit 0, so an unclaimed unlocker is claimable.
      get { return (!m_isAlreadyClaim && (Reward.UnLockedWith & RewardItem.UnlockType.TIME) == 0) || m_pendindTime.Ticks > 0; }
    }

    //override
    public override bool CanUseSoftCurrency
    {
      get { return CanBeClaim && (Reward.UnLockedWith & RewardItem.UnlockType.SOFT_CURRENCY) != 0 && RequiredSoftCurrency2Unlock != 0; }
    }

    //override
    public override bool CanUseHardCurrency
    {
      get { return CanBeClaim && (Reward.UnLockedWith & RewardItem.UnlockType.HARD_CURRENCY) != 0 && RequiredHardCurrency2Unlock != 0; }
    }

    //override
    public override uint RequiredSoftCurrency2Unlock
    {
      get { return (Reward.UnLockedWith & RewardItem.UnlockType.SOFT_CURRENCY) != 0 ? Reward.RequiredSoftCurrency2Unlock : 0; }
    }

    //override
    public override uint RequiredHardCurrency2Unlock
    {
      get { return (Reward.UnLockedWith & RewardItem.UnlockType.HARD_CURRENCY) != 0 ? Reward.RequiredHardCurrency2Unlock : uint.MaxValue; }
    }
  }
}
