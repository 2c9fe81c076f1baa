/*
 * Defines the product ids and builds the in-app purchase catalog from them, recording a store
 * price for each product that costs real money. Catalog looks the catalog up under a Resources
 * path and builds it only when that lookup yields null. Building runs Products, and each product
 * passes through Item, which writes AppStore.Prices as a side effect before creating the item.
 * Setup hands the catalog to the backend addon's config, and Item by id searches the catalog's
 * Products by ProductName.
 */
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using GameLibrary.Revenue.IAP.Addons.Config;
using GameLibrary.Revenue.IAP.Addons.Data;
using UnityEngine;
using UnityEngine.Purchasing;

namespace ECDS2017.Player
{
    /// The in-app purchase catalog that the store windows list (amounts and paint prices come from the tweaks asset),
    /// and the app store's prices of its real-money products.
    public static class StoreAssets
    {
        /// <summary>
        /// Pack ids are these prefixes with the pack number 1 to 4 appended, e.g. HC + 2.
        /// </summary>
        public const string HC = "com.dratavio.ecds2.racing.hc", SC = "com.dratavio.ecds2.racing.sc", HC2SC = "internal.hc2sc.00";
        public const string VIDEO2HC = "internal.video2hc.001", VIDEO2SC = "internal.video2sc.001";
        public const string STARTER_PACK = "com.dratavio.ecds2.racing.starterpack", NO_ADS = "com.dratavio.ecds2.racing.noads";

        /// <summary>
        /// Indexed by pack - 1, so pack 1 costs 0.99 and pack 4 costs 19.99.
        /// </summary>
        static readonly decimal[] s_packPrices = { 0.99m, 4.99m, 9.99m, 19.99m };

        public static void Setup(RevenueInAppBackendAddonConfig _config)
        {
            _config.InAppPurchaseCatalog = Catalog();
        }

        /// The catalog, made once per run (kept under Resources), so the store windows list the addon's own items.
        public static InAppPurchaseCatalog Catalog()
        {
            InAppPurchaseCatalog catalog = Resources.Load<InAppPurchaseCatalog>("Store/InAppPurchaseCatalog");
            if (catalog == null)
            {
                // ToList runs Products in full here, so app store prices are set only when a new
                // catalog is built.
                Resources.Register("Store/InAppPurchaseCatalog", catalog = AddonAssets.Create<InAppPurchaseCatalog>(c => c.Products = Products().ToList()));
            }
            return catalog;
        }

        public static InAppPurchaseItem Item(string _id)
        {
            // Single throws when no product, or more than one, has this name.
            return Catalog().Products.Single(p => p.ProductName == _id);
        }

        static IEnumerable<InAppPurchaseItem> Products()
        {
            // Each pack number yields three items: hard and soft currency at the same price, and
            // hard-to-soft at 0. With the two videos, the starter pack and no-ads, that makes 16
            // products, 10 of them priced.
            for (int pack = 1; pack <= 4; pack++)
            {
                // Pack 2, for example, gets id HC + "2", price s_packPrices[1] = 4.99, and a
                // PackId cast from 2.
                yield return Item<TweakableHardCurrencyInAppPurchaseItem>(HC + pack, s_packPrices[pack - 1], i => { i.PackId = (PackHardCurrencyType)pack; i.Image = i.Icon = new Sprite(); });
                yield return Item<TweakableSoftCurrencyInAppPurchaseItem>(SC + pack, s_packPrices[pack - 1], i => { i.PackId = (PackSoftCurrencyType)pack; i.Image = i.Icon = new Sprite(); });
                yield return Item<TweakableSoftCurrencyWithHardCurrencyInAppPurchaseItem>(HC2SC + pack, 0m, i => { i.PackId = (PackSoftCurrencyType)pack; i.Image = i.Icon = i.PurchaseWithIcon = new Sprite(); });
            }
            yield return Item<TweakableVideo2HardCurrencyInAppPurchaseItem>(VIDEO2HC, 0m, i => { i.PackId = PackHardCurrencyType.VIDEO; i.VideoToken = "hc_shop"; i.Image = i.Icon = i.PurchaseWithIcon = new Sprite(); });
            yield return Item<TweakableVideo2SoftCurrencyInAppPurchaseItem>(VIDEO2SC, 0m, i => { i.PackId = PackSoftCurrencyType.VIDEO; i.VideoToken = "sc_shop"; i.Image = i.Icon = i.PurchaseWithIcon = new Sprite(); });
            // The starter pack and no-ads are non-consumable at 2.99; the starter pack also
            // carries a 3-day expiry.
            yield return Item<StarterPackInAppPurchaseItem>(STARTER_PACK, 2.99m, i => { i.ProductType = ProductType.NonConsumable; i.ExpireInDays = 3; i.Image = new Sprite(); });
            yield return Item<RemoveAdsInAppPurchaseItem>(NO_ADS, 2.99m, i => i.ProductType = ProductType.NonConsumable);
        }

        /// A product; one bought with real money gets its price in the app store.
        static T Item<T>(string _id, decimal _storePrice, System.Action<T> _setup) where T : InAppPurchaseItem
        {
            // A zero price, as for the hard-to-soft and video items, leaves AppStore.Prices
            // untouched; a repeated id overwrites the earlier price.
            if (_storePrice > 0m)
            {
                AppStore.Prices[_id] = _storePrice;
            }
            // name and ProductName both get the id before the caller's setup runs, so the setup
            // can still change them.
            return AddonAssets.Create<T>(i => { i.name = _id; i.ProductName = _id; _setup(i); });
        }
    }
}
