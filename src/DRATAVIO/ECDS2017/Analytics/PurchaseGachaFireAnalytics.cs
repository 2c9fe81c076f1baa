/*
 * On click, sends gacha_bought with the currency set in the inspector, the price exactly as shown
 * in the CurrencyAmount label, and the box in Reward, which code must assign beforehand.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using TMPro;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics
{
    public class PurchaseGachaFireAnalytics : MonoBehaviour
    {
        #region Attributes
        public PriceType Currency;
        public TMP_Text CurrencyAmount;
        [HideInInspector]public RewardItemMisteryBox Reward;
        #endregion
        
        #region Inheritance
        public PurchaseGachaFireAnalytics()
        { }
        #endregion

        #region Unity
        public void OnClick()
        {
            new GachaBoughtAnalyticsAction(Reward, Currency, CurrencyAmount.text).Send();
        }
        #endregion
    };
}
