/*
 * A random-range reward that credits the wallet currency named "Soft" through the inherited claim.
 */
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Gameplay.Rewards.Addons.Data.Implementation
{
  [DataClass("Reward Item Range Soft Currency")]
  public sealed class RewardItemRangeSoftCurrency : RewardItemRangeCurrency
  {
    const string CURRENCY_NAME = "Soft";

    public override string CurrencyName
    {
      get { return CURRENCY_NAME; }
    }
  }
}
