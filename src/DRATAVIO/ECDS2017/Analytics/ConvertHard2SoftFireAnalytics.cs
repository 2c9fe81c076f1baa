/*
 * Sends a soft-currency purchase analytics event whenever the attached button is clicked. Awake
 * reads the product and the amount label text from the sibling buy-product button once. OnEnable
 * and OnDisable add and remove the click listener, and each click builds a
 * ConvertHard2SoftAnalyticsAction from the cached values and sends it.
 */
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Revenue.IAP.Addons.Data;
using UnityEngine;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.Analytics
{
    [RequireComponent(typeof(Button))]
    [RequireComponent(typeof(ECDS2017BuyProductButton))]
    public class ConvertHard2SoftFireAnalytics : MonoBehaviour
    {
        #region Private

        private Button m_button;
        private InAppPurchaseItem m_product;
        private string m_hardCurrencyAmount;

        #endregion

        #region Methods

        void Awake()
        {
            m_button = GetComponent<Button>();

            ECDS2017BuyProductButton buyProductButton = GetComponent<ECDS2017BuyProductButton>();
            m_product = buyProductButton.Product;
            // The label text is copied once here, so later changes to the label do not reach the
            // events sent on click.
            m_hardCurrencyAmount = buyProductButton.AmountLabel.text;
        }

        private void OnEnable()
        {
            if (m_button != null)
            {
                m_button.onClick.AddListener(OnClickEventHandler);
            }
        }

        private void OnDisable()
        {
            if (m_button != null)
            {
                m_button.onClick.RemoveListener(OnClickEventHandler);
            }
        }

        private void OnClickEventHandler()
        {
            new Data.ConvertHard2SoftAnalyticsAction(m_product.ProductName, m_hardCurrencyAmount).Send();
        }
        #endregion
    }
}
