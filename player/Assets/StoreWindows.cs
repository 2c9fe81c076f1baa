/*
 * Builds the store popups and Home's store widgets from plain game objects, wiring clicks to
 * components through persistent listeners. Popup wraps WindowAssets.Window as a popup window with
 * an optional exit animation. Navigation, Closing, Label, Child, Tab and BuyButton create the
 * buttons and labels each window needs. Products come from StoreAssets by id, and every navigation
 * into P900 passes the one configuration that Configuration finds or registers. Item builds the
 * store item prefab shared by P900 and P302, with or without a price on its button.
 */
using System.Linq;
using DRATAVIO.ECDS2017.Analytics;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.UI.Utils;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Revenue.IAP.Addons.Data;
using GameLibrary.Revenue.IAP.UI.Windows.Components;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ECDS2017.Player
{
    /// The store's windows: P900 (cash tab: hard-to-soft packs and a video; gold tab: real-money packs and a video;
    /// restore purchases), P302 (not enough currency, with two recommended packs), P002 (the starter pack bundle),
    /// their item prefabs, and what Home shows of the store: the balances, the store button, the starter pack, free
    /// gift and free roam entry points, and a banner.
    public static class StoreWindows
    {
        /// The store's configuration, shared by every way into the store (P302 and P200 choose its tab).
        public static P900_StoreWindowConfiguration Configuration()
        {
            // This follows the catalog's lookup-then-register pattern: the configuration is
            // created only when the Resources path yields null.
            P900_StoreWindowConfiguration config = Resources.Load<P900_StoreWindowConfiguration>("UI/Configurations/P900_Store");
            if (config == null)
            {
                Resources.Register("UI/Configurations/P900_Store", config = AddonAssets.Create<P900_StoreWindowConfiguration>());
            }
            return config;
        }

        public static WindowData Store(GameObject _bar, AnimationClip _out)
        {
            return Popup(WindowId.P900_Store, _out, () =>
            {
                P900_StoreWindowViewController view = WindowAssets.Root<P900_StoreWindowViewController>(WindowId.P900_Store);
                view.WindowId = WindowId.P900_Store;
                view.NavigationBarPrefab = _bar;
                // The store's items show no price on their buy button and report the "store"
                // attribution.
                view.StoreItemPrefab = Item(false, "store");
                // Both tabs share one ToggleGroup, so switching one tab on switches the other off.
                ToggleGroup tabs = view.gameObject.AddComponent<ToggleGroup>();
                view.CashToggle = Tab(view, tabs, "Cash", out view.CashToggleLabel, out view.CashStoreParent);
                view.GoldToggle = Tab(view, tabs, "Gold", out view.GoldToggleLabel, out view.GoldStoreParent);
                // Each list holds five items, packs 1 to 4 and then the video: cash lists the
                // hard-to-soft packs, gold the real-money hard currency packs.
                view.CashStore = Enumerable.Range(1, 4).Select(p => StoreAssets.Item(StoreAssets.HC2SC + p)).Append(StoreAssets.Item(StoreAssets.VIDEO2SC)).ToList();
                view.GoldStore = Enumerable.Range(1, 4).Select(p => StoreAssets.Item(StoreAssets.HC + p)).Append(StoreAssets.Item(StoreAssets.VIDEO2HC)).ToList();
                WindowAssets.Button(view.gameObject, "RestorePurchases").AddComponent<RestorePurchasesButton>();
                return view.gameObject;
            }, "InputBack");
        }

        // no exit clip: P302 hands over to the store at once (the window manager drops a navigation asked for while a
        // popup animates out)
        public static WindowData NotEnoughCurrency()
        {
            // Passing null for the clip means no exit animation is added.
            return Popup(WindowId.P302_Purchase, null, () =>
            {
                P302_PurchaseWindowViewController view = WindowAssets.Root<P302_PurchaseWindowViewController>(WindowId.P302_Purchase);
                view.Catalog = StoreAssets.Catalog();
                view.StoreWindowConfiguration = Configuration();
                // Unlike the store's items, P302's items put their price on the buy button.
                view.ItemPrefab = Item(true, "not_enough_currency");
                view.TitleLabel = Label(view, "Title");
                view.ItemParent = Child(view, "Items");
                // Closing gives P302 a Close button and a GUIInputBack, which the view also keeps
                // as its InputBack.
                view.InputBack = Closing(view.gameObject);
                // the store button closes P302 as it opens the store, which may ask for P302 again
                InputWindowNavigation store = Navigation(view.gameObject, "GoToStore", WindowId.P900_Store, Configuration(), view.InputBack);
                // The close listener was added before the navigation listener, so a click runs the
                // close first; this label sits on the GoToStore button.
                view.ButtonLabel = Label(store, "Label");
                return view.gameObject;
            });
        }

        public static WindowData Bundle(AnimationClip _out)
        {
            return Popup(WindowId.P002_Bundle, _out, () =>
            {
                P002_BundleWindowViewController view = WindowAssets.Root<P002_BundleWindowViewController>(WindowId.P002_Bundle);
                // The blueprint card prefab is built through EngineLoop.Asset and given the
                // available cars and car classes.
                view.BlueprintCardPrefab = EngineLoop.Asset(() =>
                {
                    CardItem card = new GameObject("BlueprintCard", typeof(RectTransform)).AddComponent<CardItem>();
                    card.AvailableCars = CarAssets.Available();
                    card.AvailableCarClasses = CarAssets.Classes();
                    return Placeholders.Fill(card.gameObject);
                });
                view.BlueprintParent = Child(view, "Blueprint");
                view.StarterPackHeaderLabel = Label(view, "Header");
                view.DiscountLabel = Label(view, "Discount");
                view.LastChanceLabel = Label(view, "LastChance");
                view.TimerLabel = Label(view, "Timer");
                view.HardCurrencyLabel = Label(view, "HardCurrency");
                view.SoftCurrencyLabel = Label(view, "SoftCurrency");
                view.BlueprintCountLabel = Label(view, "Blueprints");
                view.RealValueLabel = Label(view, "RealValue");
                // The timer's parent is the timer label's own object.
                view.TimerParent = view.TimerLabel.gameObject;
                // a cover on the pack: tapped off, it shows the buy button with its price refreshed
                PurchasePackItem pack = view.gameObject.AddComponent<PurchasePackItem>();
                // One buy button, for the starter pack, serves as both the view's BuyButton and
                // the cover's RealButton.
                pack.RealButton = view.BuyButton = BuyButton(view.gameObject, "Buy", StoreAssets.Item(StoreAssets.STARTER_PACK));
                // A click on it also sends the revenue-started event with attribution
                // "starter_pack".
                RevenueStarted(view.BuyButton, "starter_pack");
                pack.PurchaseButton = WindowAssets.Button(view.gameObject, "Pack");
                WindowAssets.Click(pack.PurchaseButton).AddPersistentListener(pack, "HidePurchaseButton");
                view.InputBack = Closing(view.gameObject);
                return view.gameObject;
            });
        }

        /// Home's part: the balances, the store, the entry points; a banner while Home is in front, and an interstitial
        /// each time Home comes to the front (back from driving, the garage or a popup) once its delay has passed.
        public static void AddToHome(M100_HomeWindowViewController _home)
        {
            _home.ShowBanner = true;
            _home.BannerToken = "home";
            _home.ShowInterestitial = true;
            _home.InterestitialToken = "home";
            // The balance labels get only their display components here.
            Label(_home, "HardCurrency").gameObject.AddComponent<HardCurrencyDisplay>();
            Label(_home, "SoftCurrency").gameObject.AddComponent<SoftCurrencyDisplay>();
            // The store button passes the shared store configuration.
            Navigation(_home.gameObject, "P900_Store", WindowId.P900_Store, Configuration());

            // Each call gives the starter pack button a new P002 configuration with AccessPoint
            // "home".
            InputWindowNavigation starter = Navigation(_home.gameObject, "StarterPack", WindowId.P002_Bundle,
                AddonAssets.Create<P002_BundleWindowConfiguration>(c => c.AccessPoint = "home"));
            StarterPackEntryPointOffer offer = starter.gameObject.AddComponent<StarterPackEntryPointOffer>();
            offer.OfferLastChanceOnTimeExpired = true;
            // The cast requires the STARTER_PACK item to be a TimeLimitedInAppPurchaseItem;
            // otherwise it throws InvalidCastException.
            offer.Product = (TimeLimitedInAppPurchaseItem)StoreAssets.Item(StoreAssets.STARTER_PACK);
            // The offer's labels are children of the starter pack button.
            offer.TimeLabel = Label(offer, "Time");
            offer.OfferLabel = Label(offer, "Offer");
            offer.DiscountLabel = Label(offer, "Discount");

            // Free gift and free roam navigate to Rewards and to gameplay with no configuration.
            FreeGiftEntryPointOffer gift = Navigation(_home.gameObject, "FreeGift", WindowId.M300_Rewards, null).gameObject.AddComponent<FreeGiftEntryPointOffer>();
            gift.Title = Label(gift, "Title");
            gift.SubTitle = Label(gift, "SubTitle");
            FreeRoamEntryPointOffer roam = Navigation(_home.gameObject, "FreeRoam", WindowId.M401_GamePlay, null).gameObject.AddComponent<FreeRoamEntryPointOffer>();
            roam.Title = Label(roam, "Title");
            roam.SubTitle = Label(roam, "SubTitle");
        }

        // a pack of a store: what it gives and, in P302, its price on its buy button (the whole item); the analytics
        // of a real-money pack and of a video pack (the item fires the one of its kind, before the buy)
        private static GameObject Item(bool _priceOnButton, string _attribution)
        {
            return EngineLoop.Asset(() =>
            {
                // Each call builds a new prefab through EngineLoop.Asset; the item's root object
                // is itself the Button, passed through WindowAssets.Sounding.
                GameObject item = WindowAssets.Sounding(new GameObject("StoreItem", typeof(RectTransform), typeof(Button)));
                ECDS2017BuyProductButton buy = item.AddComponent<ECDS2017BuyProductButton>();
                PurchaseInAppWithButton view = item.AddComponent<PurchaseInAppWithButton>();
                view.BuyButton = buy;
                view.TitleLabel = Label(item.transform, "Title");
                view.QuantityLabel = Label(item.transform, "Quantity");
                view.PriceLabel = Label(item.transform, "Price");
                // Without _priceOnButton, the buy button has no amount label.
                buy.AmountLabel = _priceOnButton ? Label(item.transform, "Amount") : null;
                item.AddComponent<RevenueStartedFireAnalytics>().Attribution = _attribution;
                item.AddComponent<WatchVideoFireAnalytics>();
                // The item's own click is bound to FireAnalytics on the purchase view.
                WindowAssets.Click(item).AddPersistentListener(view, "FireAnalytics");
                return Placeholders.Fill(item, "AmountLabel", "HeaderAmountLabel");
            });
        }

        private static BuyProductButton BuyButton(GameObject _parent, string _name, InAppPurchaseItem _product)
        {
            GameObject button = WindowAssets.Button(_parent, _name);
            BuyProductButton buy = button.AddComponent<BuyProductButton>();
            buy.Product = _product;
            // Unlike the store items, this buy button always gets an Amount label.
            buy.AmountLabel = Label(button.transform, "Amount");
            return buy;
        }

        // a real-money purchase started, sent on the buy button's click
        private static void RevenueStarted(BuyProductButton _button, string _attribution)
        {
            // The analytics component sits on the buy button itself, and its OnClick is bound to
            // that button's click.
            RevenueStartedFireAnalytics revenue = _button.gameObject.AddComponent<RevenueStartedFireAnalytics>();
            revenue.Attribution = _attribution;
            WindowAssets.Click(_button.gameObject).AddPersistentListener(revenue, "OnClick");
        }

        private static Toggle Tab(Component _view, ToggleGroup _group, string _name, out TMP_Text _label, out Transform _store)
        {
            // Both the toggle and its store parent are children of the view; the store is named
            // after the tab, e.g. "CashStore".
            Toggle toggle = new GameObject(_name, typeof(RectTransform)).AddComponent<Toggle>();
            toggle.transform.SetParent(_view.transform, false);
            toggle.group = _group;
            _label = Label(toggle, "Label");
            _store = Child(_view, _name + "Store");
            // onValueChanged passes the toggle's bool to SetActive, so a store is shown while its
            // tab is on and hidden while it is off.
            toggle.onValueChanged.AddPersistentListener(_store.gameObject, "SetActive");
            return toggle;
        }

        private static InputWindowNavigation Navigation(GameObject _parent, string _name, WindowId _target, WindowConfiguration _config, GUIInputBack _closing = null)
        {
            InputWindowNavigation nav = WindowAssets.Button(_parent, _name).AddComponent<InputWindowNavigation>();
            nav.WindowId = _target;
            nav.WindowConfiguration = _config;
            // _config may be null. When a _closing is given, it is bound before the navigation, so
            // it fires first on the same click.
            if (_closing != null)
            {
                WindowAssets.Click(nav.gameObject).AddPersistentListener(_closing, "Action");
            }
            WindowAssets.Click(nav.gameObject).AddPersistentListener(nav, "Action");
            return nav;
        }

        private static GUIInputBack Closing(GameObject _view)
        {
            // The GUIInputBack lives on the view itself, and a Close button under the view
            // triggers its Action.
            GUIInputBack back = _view.AddComponent<GUIInputBack>();
            WindowAssets.Click(WindowAssets.Button(_view, "Close")).AddPersistentListener(back, "Action");
            return back;
        }

        private static Transform Child(Component _parent, string _name)
        {
            GameObject child = new GameObject(_name, typeof(RectTransform));
            // worldPositionStays false keeps the child's local layout relative to _parent.
            child.transform.SetParent(_parent.transform, false);
            return child.transform;
        }

        private static TMP_Text Label(Component _parent, string _name)
        {
            // Each label is a TextMeshProUGUI on its own new child.
            return Child(_parent, _name).gameObject.AddComponent<TextMeshProUGUI>();
        }

        private static WindowData Popup(WindowId _id, AnimationClip _out, System.Func<GameObject> _build, params string[] _leaveNull)
        {
            // _leaveNull is passed on unchanged to WindowAssets.Window.
            WindowData data = WindowAssets.Window(_id, WindowType.Popup, _build, _leaveNull);
            // Only a non-null clip is added, in the Exit context.
            if (_out != null)
            {
                data.Animations.Add(new GUIAnimation { AnimationContext = GUIAnimationContext.Exit, Animation = _out });
            }
            return data;
        }
    }
}
