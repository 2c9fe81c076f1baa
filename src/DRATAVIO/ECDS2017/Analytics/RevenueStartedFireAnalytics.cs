/*
 * Requires a BuyProductButton on the same GameObject and caches it in Awake. On click, it sends
 * revenue_start with that button's product name and the Attribution set in the inspector.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using GameLibrary.Revenue.IAP.UI.Windows.Components;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Analytics
{
    [RequireComponent(typeof(BuyProductButton))]
    public class RevenueStartedFireAnalytics : MonoBehaviour
    {
        #region Attributes
        public string Attribution;
        #endregion
        
        #region Attributes
        private BuyProductButton m_buyButton;
        #endregion
        
        #region Inheritance
        public RevenueStartedFireAnalytics()
        { }
        #endregion
        
        #region Unity
        private void Awake()
        {
            m_buyButton = GetComponent<BuyProductButton>();
        }
        public void OnClick()
        {
            // The product name is read at click time, so a product changed after Awake is still
            // reported correctly.
            new RevenueStartedAnalyticsAction(m_buyButton.Product.ProductName, Attribution).Send();
        }
        #endregion
    };
}
