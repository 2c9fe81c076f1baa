using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Store.Implementation
{
    /// A soft currency pack bought with hard currency.
    [DataClass("Store Soft Currency Item")]
    public sealed class StoreSoftCurrencyItem : StoreCurrencyItem
    {
        [Data("Hard Currency Price")]
        public uint HardCurrencyPrice;
    }
}
