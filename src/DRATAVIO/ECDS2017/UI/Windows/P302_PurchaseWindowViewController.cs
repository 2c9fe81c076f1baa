/*
 * Shown when the player lacks soft or hard currency, it offers up to two purchase packs and points
 * the store at the matching currency. OnInitialize builds two hidden item views from ItemPrefab,
 * wires their clicks and fetches the tweaks data. DynamicConfigure asks that data for the
 * recommended pack pair for RequiredAmount, finds each pack in Catalog, and fills or hides slots 0
 * and 1. OnTranslate sets the title and button text for the currency. Every item click goes to
 * OnClickEventHandler, and OnTerminate unhooks and destroys the items.
 */
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Store;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.Revenue.IAP.Addons.Data;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class P302_PurchaseWindowViewController : PopupWindowViewController
    {
        public InAppPurchaseCatalog Catalog;

        public P900_StoreWindowConfiguration StoreWindowConfiguration;

        // Common
        public GameObject ItemPrefab;

        public Transform ItemParent;

        public TMP_Text TitleLabel;

        public TMP_Text ButtonLabel;

        /// <summary>
        /// Holds two entries after OnInitialize; DynamicConfigure addresses them as slots 0 and 1.
        /// </summary>
        private List<PurchaseInAppWithButton> m_runtimeItems;

        /// <summary>
        /// Stays null when the tweaks addon is missing or of another type; DynamicConfigure needs
        /// it for soft or hard currency.
        /// </summary>
        private ECDS2017TweaksData m_tweaksData;

        private P302_PurchaseWindowConfiguration CFG => (P302_PurchaseWindowConfiguration) Configuration;

        #region UIView

        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            // Removes any items left from an earlier initialize before building new ones.
            Clear();

            m_runtimeItems = new List<PurchaseInAppWithButton>();

            CreateItem();
            CreateItem();

            var _tweaksAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
            if (_tweaksAddon != null)
            {
                m_tweaksData = (ECDS2017TweaksData) _tweaksAddon.Data;
            }
        }

        protected internal override void OnTerminate()
        {
            m_tweaksData = null;

            Clear();

            m_runtimeItems = null;

            base.OnTerminate();
        }

        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            // Any other PriceType leaves both labels unchanged.
            switch (CFG.CurrencyType)
            {
                case PriceType.SOFT_CURRENCY:
                {
                    TitleLabel.text = TranslationMgr.GetString("STR_NOT_ENOUGH_SC");
                    ButtonLabel.text = TranslationMgr.GetString("STR_GOTO_SC_STORE_BUTTON");
                }
                    break;
                case PriceType.HARD_CURRENCY:
                {
                    TitleLabel.text = TranslationMgr.GetString("STR_NOT_ENOUGH_HC");
                    ButtonLabel.text = TranslationMgr.GetString("STR_GOTO_HC_STORE_BUTTON");
                }
                    break;
            }
        }

        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();

            var _cfg = CFG;
            // Writes to the shared store configuration asset: true only when hard currency is
            // short, otherwise false.
            StoreWindowConfiguration.ShowGoldOnOpen = _cfg.CurrencyType == PriceType.HARD_CURRENCY;

            switch (_cfg.CurrencyType)
            {
                case PriceType.SOFT_CURRENCY:
                {
                    // Pack1 fills slot 0 and Pack2 fills slot 1.
                    var _pack = m_tweaksData.GetRecommendedSoftCurrencyPack(_cfg.RequiredAmount);
                    ConfigureSoftItem(0, _pack.Pack1);
                    ConfigureSoftItem(1, _pack.Pack2);
                }
                    break;
                case PriceType.HARD_CURRENCY:
                {
                    var _pack = m_tweaksData.GetRecommendedHardCurrencyPack(_cfg.RequiredAmount);
                    ConfigureHardItem(0, _pack.Pack1);
                    ConfigureHardItem(1, _pack.Pack2);
                }
                    break;
            }
        }
        #endregion

        #region P302_PurchaseWindowViewController

        private void ConfigureSoftItem(int _index, PackSoftCurrencyType _packId)
        {
            // An INVALID id skips ConfigureItem, so the slot keeps its previous state, which is
            // hidden right after OnInitialize.
            if (_packId != PackSoftCurrencyType.INVALID)
            {
                // Among catalog entries of this item type, takes the first with the matching
                // PackId; null, meaning none matched, hides the slot.
                ConfigureItem(_index, Catalog.Products.OfType<TweakableSoftCurrencyWithHardCurrencyInAppPurchaseItem>().FirstOrDefault(_i => _i.PackId == _packId));
            }
        }

        private void ConfigureHardItem(int _index, PackHardCurrencyType _packId)
        {
            if (_packId != PackHardCurrencyType.INVALID)
            {
                ConfigureItem(_index, Catalog.Products.OfType<TweakableHardCurrencyInAppPurchaseItem>().FirstOrDefault(_i => _i.PackId == _packId));
            }
        }

        private void ConfigureItem(int _index, InAppPurchaseItem _product)
        {
            if (_product != null)
            {
                m_runtimeItems[_index].SetInAppPurchaseItem(_product, false, string.Empty);
                m_runtimeItems[_index].gameObject.SetActive(true);
            }
            else
            {
                m_runtimeItems[_index].gameObject.SetActive(false);
            }
        }

        private void CreateItem()
        {
            var _item = Instantiate(ItemPrefab);
            // Passing false for worldPositionStays keeps the prefab's local layout under
            // ItemParent.
            _item.transform.SetParent(ItemParent, worldPositionStays: false);
            // Stays hidden until ConfigureItem finds a product for the slot.
            _item.SetActive(false);

            var _purchaseItem = _item.GetComponent<PurchaseInAppWithButton>();
            // Removed again in Clear before the object is destroyed.
            _purchaseItem.OnClickEvent.AddListener(OnClickEventHandler);

            m_runtimeItems.Add(_purchaseItem);
        }

        private void Clear()
        {
            // Null before the first OnInitialize and after OnTerminate.
            if (m_runtimeItems != null)
            {
                foreach (var _item in m_runtimeItems)
                {
                    _item.OnClickEvent.RemoveListener(OnClickEventHandler);

                    Destroy(_item.gameObject);
                }

                m_runtimeItems.Clear();
            }
        }

        private void OnClickEventHandler()
        {
            Debug.LogError("Should be closing");
            // Every item click runs the back action, whichever pack was clicked.
            InputBack.Action();
        }

        #endregion
    }
}
