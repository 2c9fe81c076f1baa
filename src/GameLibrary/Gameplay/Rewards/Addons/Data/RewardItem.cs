/*
 * Base for every claimable reward. It holds data-bound settings for spawn point, visibility,
 * unlock methods and their costs, and derives from them which unlock paths can be used. It claims
 * into the current user's wallet through a subclass's ClaimImpl.
 */
using System;

using GameLibrary.Core.App;

using GameLibrary.Core.SaveGame.Data;

using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.Utils;

namespace GameLibrary.Gameplay.Rewards.Addons.Data
{
  [DataClass("Reward Item")]
  public abstract class RewardItem : DataContainer
  {
    #region Inner Classes
    /// <summary>
    /// These are bit flags, so one reward can combine unlock methods. For example, TIME |
    /// VIDEO_SKIP_TIME equals 17.
    /// </summary>
    [Flags]
    public enum UnlockType
    {
      TIME                    = 1,
      SOFT_CURRENCY           = 2,
      HARD_CURRENCY           = 4,
      VIDEO                   = 8,
      VIDEO_SKIP_TIME         = 16,
      VIDEO_DOUBLE_MULTIPLIER = 32,
    }
    #endregion

    [Data("Analytics Id", -1)] public int                    AnalyticsId                 ;
    [Data("Spawn Point Id", -1)] public int                    SpawnPointId                ;
    [Data("Visual Representation", 0)] public int VisualRepresentation        ;
    [Data("Is Visible", true)] public bool                   IsVisible                   ;
    [Data("UnLocked with", UnlockType.TIME)] public UnlockType           UnLockedWith                ;
    [Data("Required Time to Unlock IN Seconds", 60)] public int                    RequiredTime2UnlockInSeconds            ;
    [Data("Required Soft Currency to Unlock", 1)] public uint                   RequiredSoftCurrency2Unlock ;
    [Data("Required Hard Currency to Unlock", 1)] public uint                   RequiredHardCurrency2Unlock ;

    //properties
    public bool CanUseSoftCurrency
    {
      get { return (UnLockedWith & UnlockType.SOFT_CURRENCY) != 0 && RequiredSoftCurrency2Unlock != 0U; }
    }

    public bool CanUseHardCurrency
    {
      get { return (UnLockedWith & UnlockType.HARD_CURRENCY) != 0 && RequiredHardCurrency2Unlock != 0U; }
    }

    public bool CanUseVideos
    {
      // Any of the three video bits (mask 56) enables videos. For example, 17 has bit 16 set, so
      // this is true.
      get { return (UnLockedWith & UnlockType.VIDEO) != 0 || (UnLockedWith & UnlockType.VIDEO_SKIP_TIME) != 0 || (UnLockedWith & UnlockType.VIDEO_DOUBLE_MULTIPLIER) != 0; }
    }

    //internal
    internal bool Claim(bool _doubleQuantity)
    {
      // Without a valid GameApp instance nothing is credited and the claim returns false.
      // Otherwise the result is whatever ClaimImpl returns for the current user's wallet.
      if (Singleton<GameApp>.IsInstanceValid)
      {
        GameApp app = Singleton<GameApp>.Instance;
        if (ClaimImpl(app.UserMgr.GetCurrentUser.Wallet, _doubleQuantity))
          return true;
      }

      return false;
    }

    //abstract
    internal abstract bool ClaimImpl(UserWallet _wallet, bool _doubleQuantity);
  }
}
