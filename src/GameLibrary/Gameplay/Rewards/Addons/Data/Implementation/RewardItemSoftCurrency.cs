/*
 * A fixed-quantity reward that credits the wallet currency named "Soft" through the inherited
 * claim.
 */
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Gameplay.Rewards.Addons.Data.Implementation
{
  [DataClass("Reward Item Soft Currency")]
  public sealed class RewardItemSoftCurrency : RewardItemCurrency
  {
    const string CURRENCY_NAME = "Soft";

    //override
    public override string CurrencyName
    {
      get { return CURRENCY_NAME; }
    }
  }
}
