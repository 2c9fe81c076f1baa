/*
 * Base for random-amount currency rewards. Claiming credits the wallet under CurrencyName with the
 * base quantity, optionally doubled, times a random multiplier.
 */
using GameLibrary.Core.SaveGame.Data;

using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Gameplay.Rewards.Addons.Data.Implementation
{
  [DataClass("Reward Item Range Currency")]
  public abstract class RewardItemRangeCurrency : RewardItemRangeQuantity
  {
    //abstract
    public abstract string CurrencyName { get; }

    //override
    internal override bool ClaimImpl(UserWallet _wallet, bool _doubleQuantity)
    {
      // A new multiplier is drawn on every call.
      _wallet.EarnOfCurrency(CurrencyName, ComputeQuantity(_doubleQuantity));
      return true;
    }
  }
}
