/*
 * Data for the not-enough-currency popup: which currency is short and the amount needed, which are
 * used to pick the recommended packs.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/UI/Window Configuration/P302_Purchase Not Enough Currency")]
    public class P302_PurchaseWindowConfiguration : WindowConfiguration
    {
        public PriceType CurrencyType;

        public uint RequiredAmount;
    }
}
