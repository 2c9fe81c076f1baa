/*
 * Popup store window with a cash tab and a gold tab. OnInitialize instantiates one store item per
 * configured in-app product under each tab's parent and records them, and OnTerminate destroys
 * those records. DynamicConfigure uses the window's configuration to pick which tab and item list
 * is visible. OnTranslate sets the two tab labels.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Revenue.IAP.Addons.Data;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Implementation of <see cref="ECDS2017PopupWindowViewController"/>.
    /// </summary>
    public class P900_StoreWindowViewController : ECDS2017PopupWindowViewController
    {
        public GameObject StoreItemPrefab;

        [Header("Cash")]
        public Toggle CashToggle;
        public TMP_Text CashToggleLabel;
        public Transform CashStoreParent;
        public List<InAppPurchaseItem> CashStore;

        [Header("Gold")]
        public Toggle GoldToggle;
        public TMP_Text GoldToggleLabel;
        public Transform GoldStoreParent;
        public List<InAppPurchaseItem> GoldStore;

        #region Private

        /// <summary>
        /// Holds every item created by CreateItems so OnTerminate can destroy them; it is null
        /// outside the span between initialize and terminate.
        /// </summary>
        private List<GameObject> m_runtimeObjs;

        #endregion

        #region Overrides of WindowViewController

        protected internal override void OnTranslate()
        {
            CashToggleLabel.text = TranslationMgr.GetString("STR_COINS_SHOP_MENU_TITLE");
            GoldToggleLabel.text = TranslationMgr.GetString("STR_GOLD_SHOP_MENU_TITLE");
        }

        protected internal override void OnInitialize()
        {
            // Created before base.OnInitialize and before CreateItems, which adds to it.
            m_runtimeObjs = new List<GameObject>();

            base.OnInitialize();

            // The third argument is the incentivized video placement passed to each item in that
            // tab.
            CreateItems(CashStore, CashStoreParent, "sc_shop");
            CreateItems(GoldStore, GoldStoreParent, "hc_shop");
        }

        protected internal override void OnTerminate()
        {
            base.OnTerminate();

            foreach (GameObject runtimeObj in m_runtimeObjs)
            {
                Destroy(runtimeObj);
            }

            // After this, CreateItems would throw until OnInitialize runs again.
            m_runtimeObjs = null;
        }

        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();

            // A configuration of another type throws InvalidCastException. A null one gives
            // showGold false, so the cash tab opens.
            P900_StoreWindowConfiguration configuration = (P900_StoreWindowConfiguration)Configuration;
            bool showGold = (configuration != null) && (configuration.ShowGoldOnOpen);

            // Toggles
            GoldToggle.isOn = showGold;
            // Toggles and parent visibility are always set as a pair, so exactly one tab and its
            // list show after configuring.
            CashToggle.isOn = !showGold;

            // Stores
            GoldStoreParent.gameObject.SetActive(showGold);
            CashStoreParent.gameObject.SetActive(!showGold);
        }

        #endregion

        private void CreateItems(List<InAppPurchaseItem> _items, Transform _parent, string _incentivizedVideoPlacement)
        {
            foreach (InAppPurchaseItem item in _items)
            {
                // Null entries in the inspector list are skipped and produce no item.
                if (item == null)
                {
                    continue;
                }

                GameObject go = Instantiate(StoreItemPrefab);
                go.transform.SetParent(_parent, false);
                PurchaseInAppWithButton button = go.GetComponent<PurchaseInAppWithButton>();
                button.SetInAppPurchaseItem(item, true, _incentivizedVideoPlacement);
                m_runtimeObjs.Add(go);
            }
        }
    }
}
