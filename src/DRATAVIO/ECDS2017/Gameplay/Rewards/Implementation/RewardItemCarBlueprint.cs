/*
 * Claims a car's blueprints: ClaimImpl passes the quantity computed from the double flag to the
 * ECDS2017 wallet, which earns it as blueprints of Type.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data;

namespace DRATAVIO.ECDS2017.Gameplay.Rewards.Implementation
{
    /// Blueprints of a car, paid into the wallet's blueprint currency of that car.
    [DataClass("Reward Item Car Blueprint")]
    public sealed class RewardItemCarBlueprint : RewardItemFixQuantity
    {
        [Data("Car Type", CarType.INVALID)] public CarType Type;

        internal override bool ClaimImpl(UserWallet _wallet, bool _doubleQuantity)
        {
            ECDS2017Wallet wallet = _wallet as ECDS2017Wallet;
            // Any other wallet type makes the claim fail with false; otherwise the result of the
            // earn call is the claim's result.
            return wallet != null && wallet.EarnCarBlueprint(Type, ComputeQuantity(_doubleQuantity));
        }
    }
}
