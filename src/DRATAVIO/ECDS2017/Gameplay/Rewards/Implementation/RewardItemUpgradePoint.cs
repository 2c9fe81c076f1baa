/*
 * Claims upgrade points of one stat: ClaimImpl maps Type to that stat's upgrade point currency
 * token and earns the computed quantity there, so any UserWallet works, unlike the blueprint
 * reward.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data;

namespace DRATAVIO.ECDS2017.Gameplay.Rewards.Implementation
{
    /// Upgrade points of a stat, paid into the wallet's upgrade point currency of that stat.
    [DataClass("Reward Item Upgrade Point")]
    public sealed class RewardItemUpgradePoint : RewardItemFixQuantity
    {
        [Data("Upgrade Type", UpgradeType.INVALID)] public UpgradeType Type;

        internal override bool ClaimImpl(UserWallet _wallet, bool _doubleQuantity)
        {
            // Each of the three stats has its own currency token, and the quantity is computed
            // only inside a matched case.
            switch (Type)
            {
                case UpgradeType.POWER:
                    return _wallet.EarnOfCurrency(ECDS2017Wallet.UPGRADE_POINT_POWER_CURRENCY_TOKEN, ComputeQuantity(_doubleQuantity));
                case UpgradeType.BRAKE:
                    return _wallet.EarnOfCurrency(ECDS2017Wallet.UPGRADE_POINT_BRAKE_CURRENCY_TOKEN, ComputeQuantity(_doubleQuantity));
                case UpgradeType.HANDLING:
                    return _wallet.EarnOfCurrency(ECDS2017Wallet.UPGRADE_POINT_HANDLING_CURRENCY_TOKEN, ComputeQuantity(_doubleQuantity));
            }
            // NONE/INVALID (the field's default) or any unlisted value earns nothing and fails the
            // claim.
            return false;
        }
    }
}
