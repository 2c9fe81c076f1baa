/*
 * Builds the garage's window data in code. Windows first creates the three window configurations
 * and three M250 showcase configurations that point back at them. It then returns six WindowData
 * entries whose builder delegates make each view through Root and fill its fields with the Child,
 * Button, Slider and Toggle helpers. Navigation windows get a level and the windows they connect
 * to, and popups get an exit animation. Buttons that change window get an InputWindowNavigation
 * through Navigate, and the car, class and paint lists come from CarAssets' shared assets.
 */
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ECDS2017.Player
{
    /// The garage's windows: M200 (car list, buy buttons, to paint, upgrades and free view), M201 (the current car and
    /// a stat capsule per stat), M202 (paint list, buy and cancel), the M210 upgrade popup (prerequisites, requisite
    /// cards, price), M250 (showcase and free view) and the P001 settings popup. The configuration assets are shared
    /// by the windows, as the Inspector shares them.
    public static class GarageWindows
    {
        public static IEnumerable<WindowData> Windows(GameObject _bar, AnimationClip _popupOut)
        {
            // Each configuration is made once here and captured by the builders. M200's list and
            // both M200 showcases therefore hold the same carCfg, and M202 and its showcase the
            // same paintCfg.
            M200_GarageWindowConfiguration carCfg = AddonAssets.Create<M200_GarageWindowConfiguration>();
            M202_GarageWindowConfiguration paintCfg = AddonAssets.Create<M202_GarageWindowConfiguration>();
            M210_GarageWindowConfiguration upgradeCfg = AddonAssets.Create<M210_GarageWindowConfiguration>();
            // Showcases for the M200 free view (free camera), the purchase showcase (fixed camera)
            // and the M202 free view. Each records the window and configuration to return to.
            M250_GarageWindowConfiguration carView = Showcase(WindowId.M200_Garage, carCfg, true);
            M250_GarageWindowConfiguration purchase = Showcase(WindowId.M200_Garage, carCfg, false);
            M250_GarageWindowConfiguration paintView = Showcase(WindowId.M202_Garage, paintCfg, true);
            return new[]
            {
                Navigation(WindowId.M200_Garage, 1, () => Cars(_bar, carCfg, carView, purchase),
                    WindowId.M100_Home, WindowId.M201_Garage, WindowId.M202_Garage, WindowId.M250_Garage),
                Navigation(WindowId.M201_Garage, 2, () => Upgrades(_bar, upgradeCfg), WindowId.M200_Garage),
                Navigation(WindowId.M202_Garage, 2, () => Paint(_bar, paintCfg, paintView), WindowId.M200_Garage, WindowId.M250_Garage),
                Navigation(WindowId.M250_Garage, 3, Showcase, WindowId.M200_Garage, WindowId.M202_Garage),
                Popup(WindowId.M210_Garage, _popupOut, () => Upgrade(Root<M210_GarageWindowViewController>(WindowId.M210_Garage))),
                Popup(WindowId.P001_Settings, _popupOut, () => Settings(Root<P001_SettingsWindowViewController>(WindowId.P001_Settings))),
            };
        }

        private static M250_GarageWindowConfiguration Showcase(WindowId _exit, WindowConfiguration _exitCfg, bool _freeCamera)
        {
            return AddonAssets.Create<M250_GarageWindowConfiguration>(c =>
            {
                c.WindowToExit = _exit;
                c.WindowToExitConfiguration = _exitCfg;
                c.FreeCamera = _freeCamera;
            });
        }

        private static GameObject Cars(GameObject _bar, M200_GarageWindowConfiguration _cfg, M250_GarageWindowConfiguration _view,
            M250_GarageWindowConfiguration _purchase)
        {
            // _bar reaches the view through Root, which sets it only for navigation view
            // controllers.
            M200_GarageWindowViewController view = Root<M200_GarageWindowViewController>(WindowId.M200_Garage, _bar);
            view.AvailableCarClasses = CarAssets.Classes();
            view.FreeViewWindowConfiguration = _view;
            view.ShowcasePurchaseWindowConfiguration = _purchase;
            view.CarList = Child<CarInfoProxyList>(view, "CarList");
            // Each list entry is a toggle whose item reads the shared car classes. DebugCars gets
            // an empty AvailableCars of its own, not the shared one.
            view.CarList.ProxyUI_Prefab = Item<CarInfoProxyListItem>("CarItem", i => i.CarClasses = CarAssets.Classes());
            view.CarList.Cars = CarAssets.Available();
            view.CarList.DebugCars = AddonAssets.Create<AvailableCars>(a => a.Cars = new CarInfo[0]);
            view.CarList.WindowConfiguration = _cfg;
            view.OwnedCarParent = Child<RectTransform>(view, "Owned").gameObject;
            // The paint and upgrade buttons sit in the owned group and navigate with no
            // configuration; each exposes its Label and SubTitle texts to the view.
            GameObject paint = WindowAssets.Button(view.OwnedCarParent, "M202_Garage");
            Navigate(paint, WindowId.M202_Garage);
            view.CustomizeButtonLabel = Child<TextMeshProUGUI>(paint.transform, "Label");
            view.CustomizeSubTitleButtonLabel = Child<TextMeshProUGUI>(paint.transform, "SubTitle");
            GameObject upgrade = WindowAssets.Button(view.OwnedCarParent, "M201_Garage");
            Navigate(upgrade, WindowId.M201_Garage);
            view.UpgradeButtonLabel = Child<TextMeshProUGUI>(upgrade.transform, "Label");
            view.UpgradeSubTitleButtonLabel = Child<TextMeshProUGUI>(upgrade.transform, "SubTitle");
            // Set before the purchase buttons, because Buy parents them to NotOwnedParent.
            view.NotOwnedParent = Child<RectTransform>(view, "NotOwned").gameObject;
            view.PurchaseButtons = new[]
            {
                Buy(view, "BuyWithSoft", CarUpgradeParameterType.SOFT_CURRENCY), Buy(view, "BuyWithBlueprints", CarUpgradeParameterType.BLUEPRINT)
            };
            // Index 1 is the blueprint button from the array above, so the header text sits on
            // that button.
            view.BlueprintButtonHeaderLabel = Child<TextMeshProUGUI>(view.PurchaseButtons[1], "Header");
            // The free view button gets two click listeners: KeepCarOnExit on the view first, then
            // the navigation that Navigate adds, which opens M250 with the free-camera
            // configuration.
            Navigate(Button(view, "FreeView", view, "KeepCarOnExit"), WindowId.M250_Garage, _view);
            return view.gameObject;
        }

        // a way to buy the car; once bought, the window saves it and shows it off
        private static PurchaseCarButton Buy(M200_GarageWindowViewController _view, string _name, CarUpgradeParameterType _type)
        {
            // Parented under NotOwnedParent, so the view's not-owned group must already be set.
            // The click goes to the button's own OnPurchaseClickEventHandler.
            PurchaseCarButton buy = WindowAssets.Button(_view.NotOwnedParent, _name).AddComponent<PurchaseCarButton>();
            buy.RequirementType = _type;
            buy.PriceLabel = Child<TextMeshProUGUI>(buy, "Price");
            WindowAssets.Click(buy.gameObject).AddPersistentListener(buy, "OnPurchaseClickEventHandler");
            // A finished purchase calls the view's ApplyCarChange with true as its argument.
            buy.OnCarPurchasedEvent.AddPersistentListener(_view, "ApplyCarChange", true);
            return buy;
        }

        private static GameObject Upgrades(GameObject _bar, M210_GarageWindowConfiguration _cfg)
        {
            M201_GarageWindowViewController view = Root<M201_GarageWindowViewController>(WindowId.M201_Garage, _bar);
            // The current-car panel reads the three shared garage lists, the same assets the other
            // garage windows use.
            CurrentCarInfo car = Child<CurrentCarInfo>(view, "CurrentCar");
            car.CarClasses = CarAssets.Classes();
            car.Cars = CarAssets.Available();
            car.CarColors = CarAssets.Colors();
            view.UpgradesParentGo = Child<RectTransform>(view, "Stats");
            // Each stat built from this prefab opens the M210 popup with upgradeCfg, the
            // configuration created in Windows.
            view.UpgradeableStatPrefab = EngineLoop.Asset(() =>
            {
                // disabled until the window shows it, with its stat set
                UpgradeableStat stat = new GameObject("Stat", typeof(RectTransform)).AddComponent<UpgradeableStat>();
                stat.enabled = false;
                stat.ShowUpgradeWindowId = WindowId.M210_Garage;
                stat.ShowUpgradeWindowConfiguration = _cfg;
                // Three blank sprites named Power, Brake and Handling, new for each prefab;
                // UpgradePreRequisiteItem gets its own set too.
                stat.UpgradeSprites = Sprites("Power", "Brake", "Handling");
                stat.HeaderTitleLabel = Child<TextMeshProUGUI>(stat, "Stat");
                // GroupLevelGo is assigned before its header, value and buttons, which are made
                // under its transform; GroupMaxGo works the same way below.
                stat.GroupLevelGo = Child<RectTransform>(stat, "Level").gameObject;
                stat.HeaderLevelLabel = Child<TextMeshProUGUI>(stat.GroupLevelGo.transform, "Header");
                stat.HeaderCurrentLevelLabel = Child<TextMeshProUGUI>(stat.GroupLevelGo.transform, "Value");
                stat.UpgradeButton = Button(stat.GroupLevelGo, "Upgrade", stat, "OnShowUpgradeClickHandler");
                stat.UpgradeButtonLabel = Child<TextMeshProUGUI>(stat.UpgradeButton.transform, "Label");
                stat.CanUpgradeButton = Button(stat.GroupLevelGo, "CanUpgrade", stat, "OnShowUpgradeClickHandler");
                stat.CanUpgradeButtonLabel = Child<TextMeshProUGUI>(stat.CanUpgradeButton.transform, "Label");
                stat.GroupMaxGo = Child<RectTransform>(stat, "Max").gameObject;
                stat.HeaderMaxLevelLabel = Child<TextMeshProUGUI>(stat.GroupMaxGo.transform, "Header");
                return Placeholders.Fill(stat.gameObject);
            });
            return view.gameObject;
        }

        private static GameObject Upgrade(M210_GarageWindowViewController _view)
        {
            // Two panels: MissingRequisites holds the prerequisite list and an Ok button, and
            // Requisites holds the level, the requisite cards, Ok and Purchase.
            _view.GroupPreRequisitesGo = Child<RectTransform>(_view, "MissingRequisites").gameObject;
            _view.PreRequisitesParentGo = Child<RectTransform>(_view.GroupPreRequisitesGo.transform, "Items").gameObject;
            _view.PreRequisitesItemPrefab = EngineLoop.Asset(() =>
            {
                UpgradePreRequisiteItem item = new GameObject("PreRequisite", typeof(RectTransform)).AddComponent<UpgradePreRequisiteItem>();
                item.StatSprites = Sprites("Power", "Brake", "Handling");
                return Placeholders.Fill(item.gameObject);
            });
            _view.PreRequisitesSubTitleLabel = Child<TextMeshProUGUI>(_view.GroupPreRequisitesGo.transform, "SubTitle");
            // Ok calls Action on _view.InputBack, which must be set before this runs; Root sets it
            // when the view is a PopupWindowViewController.
            GameObject ok = Button(_view.GroupPreRequisitesGo, "Ok", _view.InputBack, "Action");
            _view.PreRequisitesOkButtonLabel = Child<TextMeshProUGUI>(ok.transform, "Label");
            _view.GroupRequisitesGo = Child<RectTransform>(_view, "Requisites").gameObject;
            _view.RequisitesSubTitleLabel = Child<TextMeshProUGUI>(_view.GroupRequisitesGo.transform, "SubTitle");
            _view.LevelLabel = Child<TextMeshProUGUI>(_view.GroupRequisitesGo.transform, "Level");
            _view.LevelValue = Child<TextMeshProUGUI>(_view.GroupRequisitesGo.transform, "LevelValue");
            _view.RequisitesParentGo = Child<RectTransform>(_view.GroupRequisitesGo.transform, "Items").gameObject;
            // The requisite prefab nests a card prefab whose cards read the shared cars and
            // classes.
            _view.RequisitesItemPrefab = EngineLoop.Asset(() =>
            {
                UpgradeRequisiteItem item = new GameObject("Requisite", typeof(RectTransform)).AddComponent<UpgradeRequisiteItem>();
                item.CardPrefab = EngineLoop.Asset(() =>
                {
                    CardItem card = new GameObject("Card", typeof(RectTransform)).AddComponent<CardItem>();
                    card.AvailableCars = CarAssets.Available();
                    card.AvailableCarClasses = CarAssets.Classes();
                    return Placeholders.Fill(card.gameObject);
                });
                item.CounterSlider = Child<Slider>(item, "Counter");
                // The counter slider is display-only, since the player cannot drag it. The item
                // holds red for not fulfilled and green for fulfilled.
                item.CounterSlider.interactable = false;
                item.NoFullFilledColor = new Color(1f, 0f, 0f, 1f);
                item.FullFilledColor = new Color(0f, 1f, 0f, 1f);
                return Placeholders.Fill(item.gameObject);
            });
            _view.RequisitesOkButton = Button(_view.GroupRequisitesGo, "Ok", _view.InputBack, "Action");
            _view.RequisitesOkButtonLabel = Child<TextMeshProUGUI>(_view.RequisitesOkButton.transform, "Label");
            // Purchase sends the click to the view's OnUpgradePurchasedClickEvent; its label child
            // is named Price, not Label.
            _view.RequisitesPurchaseButton = Button(_view.GroupRequisitesGo, "Purchase", _view, "OnUpgradePurchasedClickEvent");
            _view.RequisitesPurchaseButtonLabel = Child<TextMeshProUGUI>(_view.RequisitesPurchaseButton.transform, "Price");
            return _view.gameObject;
        }

        private static GameObject Paint(GameObject _bar, M202_GarageWindowConfiguration _cfg, M250_GarageWindowConfiguration _view)
        {
            M202_GarageWindowViewController view = Root<M202_GarageWindowViewController>(WindowId.M202_Garage, _bar);
            view.AvailableCarColors = CarAssets.Colors();
            view.FreeViewWindowConfiguration = _view;
            view.CarColorList = Child<CarColorProxyList>(view, "ColorList");
            // Paint entries are toggles whose items read the shared AvailableCars.
            view.CarColorList.ProxyUI_Prefab = Item<CarColorProxyListItem>("ColorItem", i => i.AvailableCars = CarAssets.Available());
            view.CarColorList.CarColors = CarAssets.Colors();
            view.CarColorList.WindowConfiguration = _cfg;
            // Unlike M200's free view button, this one only navigates, opening M250 with the paint
            // showcase configuration.
            Navigate(WindowAssets.Button(view.gameObject, "FreeView"), WindowId.M250_Garage, _view);

            // the buy-or-cancel panel: Apply buys the paint shown for its price
            ApplyChangesPopup apply = Child<ApplyChangesPopup>(view, "ApplyChanges");
            // The panel's Apply button is also the view's PurchaseButton, and its Price text is
            // also the view's PurchaseButtonLabel: one Button and one label reached from both.
            apply.ApplyButton = view.PurchaseButton = WindowAssets.Button(apply.gameObject, "Apply").GetComponent<Button>();
            apply.ApplyButtonLabel = view.PurchaseButtonLabel = Child<TextMeshProUGUI>(apply.ApplyButton, "Price");
            apply.CancelButton = WindowAssets.Button(apply.gameObject, "Cancel").GetComponent<Button>();
            // The panel's own Apply and Cancel events are forwarded to the view's handlers.
            apply.OnApplyClickEvent.AddPersistentListener(view, "OnPurchaseColorClickEventHandler");
            apply.OnCancelClickEvent.AddPersistentListener(view, "OnCancelClickEventHandler");
            return view.gameObject;
        }

        private static GameObject Showcase()
        {
            M250_GarageWindowViewController view = Root<M250_GarageWindowViewController>(WindowId.M250_Garage);
            view.CarClasses = CarAssets.Classes();
            Child<DRATAVIORotate>(view, "Rays"); // turning behind the car
            view.Return2GarageButton = WindowAssets.Button(view.gameObject, "Return2Garage").GetComponent<Button>();
            Navigate(view.Return2GarageButton.gameObject, WindowId.M200_Garage);
            // Navigate must run before this line: GetComponent finds the InputWindowNavigation
            // that Navigate added to the button, and would give null without it.
            view.WindowNav = view.Return2GarageButton.GetComponent<InputWindowNavigation>();
            return view.gameObject;
        }

        private static GameObject Settings(P001_SettingsWindowViewController _view)
        {
            _view.Languages = new[]
            {
                new P001_SettingsWindowViewController.LanguageDef { Language = SystemLanguage.English, Sprite = new Sprite { name = "English" } },
                new P001_SettingsWindowViewController.LanguageDef { Language = SystemLanguage.Spanish, Sprite = new Sprite { name = "Spanish" } },
            };
            // Each slider starts at 0, and the value is set before its listener is added, so that
            // assignment cannot reach the handler through the listener.
            _view.FxVolumeSlider = Slider(_view, "FxVolume", "ToggleFxVolumeHandler");
            _view.MusicVolumeSlider = Slider(_view, "MusicVolume", "ToggleMusicVolumeHandler");
            _view.EngineVolumeSlider = Slider(_view, "EngineVolume", "ToggleEngineVolumeHandler");
            _view.ControlSensibilitySlider = Slider(_view, "Sensitivity", "ToggleControlSensibilityHandler");
            // on/off sliders, built on as a new game's settings start
            Slider(_view, "SaveOnCloud", "ToggleSaveOnCloudHandler", 1f).wholeNumbers = true;
            // With a Slider's default range of 0 to 1 and wholeNumbers, the value can only be 0 or
            // 1. Neither on/off slider is kept on the view.
            Slider(_view, "Notifications", "ToggleEnableNotificationsHandler", 1f).wholeNumbers = true;
            // The three control toggles share this ToggleGroup, and each sends its change to a
            // view handler.
            ToggleGroup controls = Child<ToggleGroup>(_view, "Controls");
            _view.Arrrows = Toggle(controls, "Arrows", _view, "ToggleArrowsControl");
            _view.Steering = Toggle(controls, "Steering", _view, "ToggleWheelControl");
            _view.Acelerometer = Toggle(controls, "Accelerometer", _view, "ToggleAcelerometerControl");
            Button(_view, "Units", _view, "ChangeSpeedDisplayHandler");
            Button(_view, "Language", _view, "ChangeLocaleHandler");
            // Close goes through InputBack, like the Ok buttons of M210.
            Button(_view, "Close", _view.InputBack, "Action");
            return _view.gameObject;
        }

        #region Helpers

        private static WindowData Navigation(WindowId _id, int _level, System.Func<GameObject> _build, params WindowId[] _connections)
        {
            WindowData data = WindowAssets.Window(_id, WindowType.Navigation, _build,
                "InputBack", "WindowConfiguration", "SearchInputField", "SelectAllButton", "UnSelectAllButton");
            data.Level = _level;
            data.Connections.AddRange(_connections);
            return data;
        }

        private static WindowData Popup(WindowId _id, AnimationClip _out, System.Func<GameObject> _build)
        {
            // Popups pass only the last three names of the navigation list, leaving out InputBack
            // and WindowConfiguration.
            WindowData data = WindowAssets.Window(_id, WindowType.Popup, _build, "SearchInputField", "SelectAllButton", "UnSelectAllButton");
            // Every popup gets the same _popupOut clip as its exit animation and no level or
            // connections.
            data.Animations.Add(new GUIAnimation { AnimationContext = GUIAnimationContext.Exit, Animation = _out });
            return data;
        }

        /// <summary>
        /// Navigation view controllers get their id and bar, which is null unless given. Popup view
        /// controllers get a new GUIInputBack as InputBack. Other views are returned as
        /// WindowAssets.Root made them.
        /// </summary>
        private static T Root<T>(WindowId _id, GameObject _bar = null) where T : Component
        {
            T view = WindowAssets.Root<T>(_id);
            if (view is ECDS2017NavigationWindowViewController navigation)
            {
                navigation.WindowId = _id;
                navigation.NavigationBarPrefab = _bar;
            }
            else if (view is PopupWindowViewController popup)
            {
                popup.InputBack = view.gameObject.AddComponent<GUIInputBack>();
            }
            return view;
        }

        // the prefab of a list's entries: toggles
        private static GameObject Item<T>(string _name, System.Action<T> _setup) where T : Component
        {
            // The entry prefab already has a Toggle before T is added. _setup is called without a
            // null check, so it must not be null, and it runs before Placeholders.Fill.
            return EngineLoop.Asset(() =>
            {
                T item = new GameObject(_name, typeof(RectTransform), typeof(Toggle)).AddComponent<T>();
                _setup(item);
                return Placeholders.Fill(item.gameObject);
            });
        }

        // the button navigates to the window, with the configuration
        private static void Navigate(GameObject _button, WindowId _id, WindowConfiguration _cfg = null)
        {
            // Each call adds another InputWindowNavigation; a null _cfg leaves the navigation
            // without a configuration.
            InputWindowNavigation nav = _button.AddComponent<InputWindowNavigation>();
            nav.WindowId = _id;
            nav.WindowConfiguration = _cfg;
            WindowAssets.Click(_button).AddPersistentListener(nav, "Action");
        }

        private static Sprite[] Sprites(params string[] _names)
        {
            // One blank sprite per name, in order: Sprites("Power", "Brake", "Handling") gives
            // three.
            return System.Array.ConvertAll(_names, n => new Sprite { name = n });
        }

        private static Slider Slider(Component _view, string _name, string _method, float _value = 0f)
        {
            Slider slider = Child<Slider>(_view, _name);
            slider.value = _value;
            slider.onValueChanged.AddPersistentListener(_view, _method);
            return slider;
        }

        private static Toggle Toggle(ToggleGroup _group, string _name, Object _target, string _method)
        {
            Toggle toggle = Child<Toggle>(_group, _name);
            // Joining the group makes the toggles in it mutually exclusive.
            toggle.group = _group;
            toggle.onValueChanged.AddPersistentListener(_target, _method);
            return toggle;
        }

        private static GameObject Button(Component _parent, string _name, Object _target, string _method)
        {
            return Button(_parent.gameObject, _name, _target, _method);
        }

        private static GameObject Button(GameObject _parent, string _name, Object _target, string _method)
        {
            GameObject button = WindowAssets.Button(_parent, _name);
            // The click listener goes to _target, which can differ from the parent; e.g. a stat's
            // button sits under GroupLevelGo but calls the stat.
            WindowAssets.Click(button).AddPersistentListener(_target, _method);
            return button;
        }

        private static T Child<T>(Component _parent, string _name) where T : Component
        {
            return Child<T>(_parent.transform, _name);
        }

        private static T Child<T>(Transform _parent, string _name) where T : Component
        {
            // Every call makes a new child with a RectTransform; an existing child of the same
            // name is never looked up.
            GameObject child = new GameObject(_name, typeof(RectTransform));
            child.transform.SetParent(_parent, false);
            // T may be RectTransform or Transform, which the new child already has and
            // AddComponent cannot add again; the lookup returns the existing component.
            T found = child.GetComponent<T>();
            return found != null ? found : child.AddComponent<T>();
        }

        #endregion
    }
}
