/*
 * A fixed-quantity reward that credits the wallet currency named "Hard" through the inherited
 * claim.
 */
using GameLibrary.Core.Data.Attributes;

namespace GameLibrary.Gameplay.Rewards.Addons.Data.Implementation
{
  [DataClass("Reward Item Hard Currency")]
  public sealed class RewardItemHardCurrency : RewardItemCurrency
  {
    const string CURRENCY_NAME = "Hard";
    
    //override
    public override string CurrencyName
    {
      get { return CURRENCY_NAME; }
    }
  }
}
