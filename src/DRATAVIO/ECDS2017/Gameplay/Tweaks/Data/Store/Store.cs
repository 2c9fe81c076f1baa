using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Store
{
    /// The amount of currency a store pack gives.
    [DataClass("Store Currency Item")]
    public class StoreCurrencyItem : DataContainer
    {
        [Data("Amount")]
        public uint Amount;
    }

    /// The two packs offered to a user who is short of between MinAmount and MaxAmount hard currency.
    [DataClass("Recommended Hard Currency Pack")]
    public sealed class RecommendedHardCurrencyPack : DataContainer
    {
        [Data("Min Amount")]
        public uint MinAmount;

        [Data("Max Amount")]
        public uint MaxAmount;

        [Data("Pack 1")]
        public PackHardCurrencyType Pack1;

        [Data("Pack 2")]
        public PackHardCurrencyType Pack2;

        public bool IsRecommended(uint _requiredAmount)
        {
            return MinAmount <= _requiredAmount && _requiredAmount <= MaxAmount;
        }
    }

    /// The two packs offered to a user who is short of between MinAmount and MaxAmount soft currency.
    [DataClass("Recommended Soft Currency Pack")]
    public sealed class RecommendedSoftCurrencyPack : DataContainer
    {
        [Data("Min Amount")]
        public uint MinAmount;

        [Data("Max Amount")]
        public uint MaxAmount;

        [Data("Pack 1")]
        public PackSoftCurrencyType Pack1;

        [Data("Pack 2")]
        public PackSoftCurrencyType Pack2;

        public bool IsRecommended(uint _requiredAmount)
        {
            return MinAmount <= _requiredAmount && _requiredAmount <= MaxAmount;
        }
    }
}
