/*
 * A random-range reward that credits the wallet currency named "Hard" through the inherited claim.
 */
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Gameplay.Rewards.Addons.Data.Implementation
{
  [DataClass("Reward Item Range Hard Currency")]
  public sealed class RewardItemRangeHardCurrency : RewardItemRangeCurrency
  {
    const string CURRENCY_NAME = "Hard";

    public override string CurrencyName
    {
      get { return CURRENCY_NAME; }
    }
  }
}
