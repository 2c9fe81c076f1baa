/*
 * These are the Unity view controllers for a zone selection window, a settings popup, a starter
 * pack bundle popup, a purchase success popup, a rewards popup and two reward info panels, plus
 * the ScriptableObject configurations for the bundle and purchase windows. Most controllers get
 * their addons and user data from the GameApp singleton in OnInitialize and drop those references
 * in OnTerminate. DynamicConfigure pushes current data into the widgets, and the bundle and
 * purchase windows read their optional Configuration asset there. The settings popup writes every
 * control change straight into the shared app config and asks for a save when it hides. The bundle
 * popup keeps a countdown that a time addon refreshes every second while the popup is shown, and
 * an IAP expiry event can switch it to a last-chance offer or close it.
 */
using System.Collections.Generic;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Addons.Interfaces;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.GarageCameraSystem;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using UnityEngine;
using UnityEngine.UI;
using GameLibrary.Core.UI.Windows.ViewController;
using TMPro;
using System;
using GameLibrary.Gameplay.Rewards.Addons;
using System.Linq;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.Revenue.IAP.Addons.Data;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Zone selection window: builds one loader button per spawn location and moves the garage
    /// camera to its zone selection view.
    /// </summary>
    public class M401_GamePlayWindowViewController : ECDS2017NavigationWindowViewController
    {
        #region INSPECTOR
        [Header("Zone Selection")]
        public AvailableSpawnLocations AvailableSpawnLocations;
        public RectTransform ZoneLoaderParentGO;
        public GameObject ZoneLoaderPrefab;
        #endregion

        #region IMPLEMENTACION
        /// <summary>
        /// Slot of the current user, handed to every loader button so the chosen zone loads for
        /// that slot.
        /// </summary>
        private ECDS2017Slot m_theSlot;
        
        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            // Without a valid GameApp no slot can be read, so the method returns before creating
            // any loader buttons and the list stays empty.
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }
            GameApp the_App = Singleton<GameApp>.Instance;
            m_theSlot = the_App.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>();
            // One prefab instance per spawn location, in the order of Locations; for example three
            // locations give three buttons, each bound to its own SpawnLocation and the shared
            // slot.
            foreach (SpawnLocation _spawn in this.AvailableSpawnLocations.Locations)
            {
                GameObject _loaderGO = GameObject.Instantiate(this.ZoneLoaderPrefab);
                // Passing false for worldPositionStays keeps the prefab's local layout values, so
                // the button fits into the layout parent rather than keeping its world position.
                _loaderGO.transform.SetParent(this.ZoneLoaderParentGO, false);
                // ===
                ZoneLoaderButton _loader = _loaderGO.GetComponent<ZoneLoaderButton>();
                _loader.Zone2Load = _spawn;
                _loader.TheSlot = m_theSlot;
            }
        }
        
        /// <summary>
        /// FindObjectOfType returns null when no GarageCameraManager is in the scene, so the camera
        /// switch is skipped in that case.
        /// </summary>
        protected internal override void DynamicConfigure()
        {
            // ===
            base.DynamicConfigure();
            // ===
            GarageCameraManager _theCamera = GameObject.FindObjectOfType<GarageCameraManager>();
            if (_theCamera != null) {
                _theCamera.ChangeToZoneSelectionCamera();
            }
        }
        
        #endregion
    }

    /// <summary>
    /// Settings popup that binds audio sliders, control toggles, the units label and the language
    /// flag to the app config and the UI addon config.
    /// </summary>
    public class P001_SettingsWindowViewController : PopupWindowViewController
    {
        #region INSPECTOR
        [Header("Title")]
        public TMP_Text             PopupTitleLabel;

        [Header("Units")]
        public TMP_Text             UnitsTitleLabel;
        public TMP_Text             UnitsValueLabel;

        [Header("Languages")]
        public TMP_Text             LanguageLabel;
        public Image                LanguageImage;
        /// <summary>
        /// Ordered list of selectable languages that ChangeLocaleHandler cycles through;
        /// DynamicConfigure needs an entry whose Language equals the configured locale.
        /// </summary>
        public LanguageDef[]        Languages;

        [Header("Audio")]
        public TMP_Text             AudioTitleLabel;
        public Slider               FxVolumeSlider;
        public Slider               MusicVolumeSlider;
        public Slider               EngineVolumeSlider;

        [Header("Controls")]
        public Toggle               Arrrows;
        public Toggle               Steering;
        public Toggle               Acelerometer;
        // ===
        public Slider               ControlSensibilitySlider;
        #endregion

        #region IMPLEMENTACION
        /// <summary>
        /// App config that every handler writes into; OnHide asks GameApp to save it.
        /// </summary>
        private DRATAVIO.ECDS2017.Config.ECDS2017AppConfig       m_appCfg;
        /// <summary>
        /// Comes from an `as` cast, so it is null when the addon data is missing or is not
        /// UIAddonData; in that case DynamicConfigure leaves m_currentLocale unchanged.
        /// </summary>
        private GameLibrary.Core.UI.Addons.Config.UIAddonData         m_uiCfg;
        // ===
        private LanguageDef m_currentLocale;
        /// <summary>
        /// True while DynamicConfigure loads config values into the controls. Setting a slider
        /// value or toggle state raises its change event, and every handler returns early on this
        /// flag, so loading does not write the values back or re-apply volumes.
        /// </summary>
        private bool        m_loadingCFG;
        // ===
        [System.Serializable]
        public class LanguageDef
        {
            /// <summary>
            /// Language is compared with the UI config locale, and Sprite is the flag shown in
            /// LanguageImage.
            /// </summary>
            public SystemLanguage   Language;
            public Sprite           Sprite;
        }
        // ===
        protected internal override void OnTranslate()
        {
            // Static labels come first, then the units text and the flag sprite are refreshed from
            // current state; UpdateLocaleUI reads m_currentLocale, so that must already be set.
            base.OnTranslate();
            // ---
            this.PopupTitleLabel.text = TranslationMgr.GetString("STR_SETTINGS_TITLE");
            // ---
            this.UnitsTitleLabel.text   = TranslationMgr.GetString("STR_UNITS");
            this.LanguageLabel.text     = TranslationMgr.GetString("STR_LANGUAGE");
            // ---
            this.AudioTitleLabel.text   = TranslationMgr.GetString("STR_AUDIO");
            // ---
            this.UpdateUnitsUI();
            /* Actualizacion de etiquetas de idioma debido a traducciones dinamicas */
            this.UpdateLocaleUI();
        }

        /// <summary>
        /// Caches both config objects from GameApp; with no valid GameApp they stay null.
        /// </summary>
        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            if (!Singleton<GameApp>.IsInstanceValid) {
                return;
            }
            GameApp the_App = Singleton<GameApp>.Instance;
            // ===
            this.m_appCfg  = (DRATAVIO.ECDS2017.Config.ECDS2017AppConfig)the_App.AppData;
            this.m_uiCfg = the_App.AppData.GetAddonData(GameLibrary.Core.UI.Addons.UIBackendAddon.ADDON_TOKEN) as GameLibrary.Core.UI.Addons.Config.UIAddonData;
        }

        /// <summary>
        /// Releases the config references before the base terminate runs.
        /// </summary>
        protected internal override void OnTerminate()
        {
            this.m_appCfg = null;
            this.m_uiCfg = null;
            base.OnTerminate();
        }

        /// <summary>
        /// Raises the loading flag, copies volumes, control scheme, sensitivity and locale into the
        /// widgets, then lowers the flag so that later user changes reach the handlers.
        /// </summary>
        protected internal override void DynamicConfigure()
        {
            // ---
            base.DynamicConfigure();
            // ---
            this.m_loadingCFG = true;
            // ---
            this.FxVolumeSlider.value = this.m_appCfg.FxVolume;
            this.MusicVolumeSlider.value = this.m_appCfg.MusicVolume;
            this.EngineVolumeSlider.value = this.m_appCfg.CarFxVolume;
            // ===
            switch (this.m_appCfg.Control) {
                // Only the toggle of the current scheme is switched on here.
                case DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.ControlSquema.Arrow:
                    this.Arrrows.isOn = true;
                    break;
                case DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.ControlSquema.Wheel:
                    this.Steering.isOn = true;
                    break;
                case DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.ControlSquema.Acelerometer:
                    this.Acelerometer.isOn = true;
                    break;
                // Any scheme not listed above falls back to the arrows toggle.
                default:
                    this.Arrrows.isOn = true;
                    break;
            }
            this.ControlSensibilitySlider.value = this.m_appCfg.ControlSensitivity;
            // ---
            if (this.m_uiCfg != null) {
                // First throws InvalidOperationException if no entry in Languages matches the
                // locale.
                this.m_currentLocale = this.Languages.First(_l =>  _l.Language == this.m_uiCfg.Locale);
            }
            // ---
            this.m_loadingCFG = false;
        }

        /// <summary>
        /// Asks GameApp to save app data so that changes made in the popup are kept, then mutes car
        /// and gameplay effects through the audio manager.
        /// </summary>
        protected internal override void OnHide()
        {
            // ---
            if (Singleton<GameApp>.IsInstanceValid) {
                Singleton<GameApp>.Instance.RequestSaveAppData();
            }
            // ===
            Singleton<ManagerAudio>.Instance.MuteCarFx();
            Singleton<ManagerAudio>.Instance.MuteGameplayFx();
            base.OnHide();
        }

        /// <summary>
        /// The slider value is turned into a bool by exact comparison: only 1.0 stores true, and
        /// any other value, such as 0.5, stores false.
        /// </summary>
        public void ToggleSaveOnCloudHandler(float _value)
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.SaveOnCloud = (_value == 1.0f);
        }

        public void ToggleEnableNotificationsHandler(float _value)
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.EnabledNotifications = (_value == 1.0f);
        }

        /// <summary>
        /// Volume handlers store the value in the config and apply it to the audio manager at once,
        /// so the change is heard while dragging.
        /// </summary>
        public void ToggleFxVolumeHandler(float _value)
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.FxVolume = _value;
            Singleton<ManagerAudio>.Instance.SetFxVolume(_value);
        }

        public void ToggleMusicVolumeHandler(float _value)
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.MusicVolume = _value;
            Singleton<ManagerAudio>.Instance.SetMusicVolume(_value);
        }

        public void ToggleEngineVolumeHandler(float _value)
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.CarFxVolume = _value;
            Singleton<ManagerAudio>.Instance.SetCarFxVolume(_value);
        }
        
        /* Toggle de velocidad lineal */
        public void ChangeSpeedDisplayHandler()
        {
            if (this.m_loadingCFG) {
                return;
            }
            // ---
            DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.DisplayUnits[] _units = (DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.DisplayUnits[])Enum.GetValues(typeof(DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.DisplayUnits));
            // Moves to the next DisplayUnits value in Enum.GetValues order and wraps at the end.
            // With two values, index 1 + 1 = 2 reaches the length, so it wraps to 0. If the
            // current value is not found, FindIndex gives -1, so the first value is chosen.
            int _nextIndex = Array.FindIndex(_units, _i => _i == this.m_appCfg.Units) + 1;
            if (_nextIndex >= _units.Length) {
                _nextIndex = 0;
            }
            this.m_appCfg.Units = _units[_nextIndex];
            // ---
            this.UpdateUnitsUI();
            // ===
            TranslationMgr.LoadLocale(this.m_uiCfg.Locale);
        }

        /// <summary>
        /// Each control handler sets its scheme whenever it is invoked, without checking the
        /// toggle's isOn state.
        /// </summary>
        public void ToggleArrowsControl()
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.Control = DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.ControlSquema.Arrow;
        }

        public void ToggleWheelControl()
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.Control = DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.ControlSquema.Wheel;
        }

        public void ToggleAcelerometerControl()
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.Control = DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.ControlSquema.Acelerometer;
        }
        
        /// <summary>
        /// Only stored in the config; nothing in this controller applies it.
        /// </summary>
        public void ToggleControlSensibilityHandler(float _value)
        {
            if (this.m_loadingCFG) {
                return;
            }
            this.m_appCfg.ControlSensitivity = _value;
        }
        
        public void ChangeLocaleHandler() 
        {
            if (this.m_loadingCFG) {
                return;
            }
            // Same wrap-around as for units: with three languages and the current one at index 2,
            // 2 + 1 = 3 wraps to 0. A null m_currentLocale is not found, which gives -1 + 1 = 0.
            int _nextIndex = System.Array.FindIndex(this.Languages, _i =>  _i == this.m_currentLocale) + 1;
            if (_nextIndex >= this.Languages.Length) {
                _nextIndex = 0;
            }
            // ===
            this.m_currentLocale = this.Languages[_nextIndex];
            // The flag is updated before the locale is stored in the UI config and loaded.
            this.UpdateLocaleUI();
            // ===
            this.m_uiCfg.Locale = this.m_currentLocale.Language;
            // Loads the newly chosen locale through TranslationMgr.
            TranslationMgr.LoadLocale(this.m_uiCfg.Locale);
        }
        
        /// <summary>
        /// Needs m_currentLocale to be non-null.
        /// </summary>
        private void UpdateLocaleUI()
        {
            this.LanguageImage.sprite   = this.m_currentLocale.Sprite;
        }

        /// <summary>
        /// MpH shows the mph string, and every other DisplayUnits value shows the km/h string.
        /// </summary>
        private void UpdateUnitsUI()
        {
            this.UnitsValueLabel.text = TranslationMgr.GetString(
                this.m_appCfg.Units == DRATAVIO.ECDS2017.Config.ECDS2017AppConfig.DisplayUnits.MpH ? "STR_M_H" : "STR_KM_H"
            );
        }

        #endregion
    }

    // First Bundle

    public class P002_BundleWindowViewController : PopupWindowViewController, GameLibrary.OnLine.Time.Addons.Interfaces.ITimeTickNotifier
    {
        #region INSPECTOR
        /// <summary>
        /// One card built from this prefab in OnInitialize shows the pack's blueprint reward.
        /// </summary>
        public GameObject   BlueprintCardPrefab;
        public Transform    BlueprintParent;
        public TMP_Text     DiscountLabel;
        public TMP_Text     StarterPackHeaderLabel;
        public TMP_Text     LastChanceLabel;
        /// <summary>
        /// Countdown panel, hidden by OfferLastChance.
        /// </summary>
        public GameObject   TimerParent;
        // ===
        public TMP_Text     TimerLabel;
        public TMP_Text     HardCurrencyLabel;
        public TMP_Text     BlueprintCountLabel;
        public TMP_Text     SoftCurrencyLabel;
        public TMP_Text     RealValueLabel;
        // ===
        public GameLibrary.Revenue.IAP.UI.Windows.Components.BuyProductButton BuyButton;
        #endregion

        #region IMPLEMENTACION
        /// <summary>
        /// Time addon that calls Tick once per second between OnShow and OnHide.
        /// </summary>
        private GameLibrary.OnLine.Time.Addons.TimeManagerBackendAddon                  m_timerAddon;
        private GameLibrary.Revenue.IAP.Addons.Config.RevenueInAppBackendAddonConfig    m_theCfg;
        /// <summary>
        /// Current user's IAP data, which holds the limited offer expiry time and the last-chance
        /// state for each product.
        /// </summary>
        private GameLibrary.Revenue.IAP.SaveGame.Data.RevenueInAppAddonUserData         m_theData;
        // ===
        private System.TimeSpan                             m_time2Display;

        /// <summary>
        /// Direct cast, so it throws InvalidCastException if the buy button holds a different
        /// product type.
        /// </summary>
        public DRATAVIO.ECDS2017.Gameplay.Revenue.StarterPackInAppPurchaseItem Product => (DRATAVIO.ECDS2017.Gameplay.Revenue.StarterPackInAppPurchaseItem)this.BuyButton.Product;

        /// <summary>
        /// Positive while the offer's expiry time is still in the future.
        /// </summary>
        private bool CanBeClaim => (this.m_time2Display.TotalSeconds > 0);

        protected internal override void OnTranslate()
        {
            // ---
            base.OnTranslate();
            // ---
            DRATAVIO.ECDS2017.Gameplay.Revenue.StarterPackInAppPurchaseItem _item = this.BuyButton.Product as DRATAVIO.ECDS2017.Gameplay.Revenue.StarterPackInAppPurchaseItem;
            // ---
            this.DiscountLabel.text = TranslationMgr.GetString("STR_DISCOUNT", _item.Discount);
            // Amount labels use the N0 format, which is an integer with thousands separators.
            this.StarterPackHeaderLabel.text = TranslationMgr.GetString("STR_BUNDLE_1");
            this.LastChanceLabel.text = TranslationMgr.GetString("STR_LAST_CHANCE");
            // ---
            this.HardCurrencyLabel.text = _item.HardCurrencyAmount.ToString("N0");
            this.BlueprintCountLabel.text = _item.BlueprintQuantity.ToString("N0");
            this.SoftCurrencyLabel.text = _item.SoftCurrencyAmount.ToString("N0");
            
            // The real-value label is optional; when it is null, that text is skipped.
            if (this.RealValueLabel != null) {
                // Reverses the discount percentage: price × 100 / (100 − discount). For example,
                // price 4.99 at 50% off gives 499 / 50 = 9.98, shown as "9.98".
                this.RealValueLabel.text = TranslationMgr.GetString("STR_BUNDLE_REAL_VALUE", string.Format("{0:f2}", (float)_item.Price * 100.0f / (100.0f - _item.Discount)));
            }
        }

        /// <summary>
        /// Gets the user IAP data, the time addon and the IAP config, subscribes to the offer
        /// expiry event, and builds the blueprint card for the pack's car.
        /// </summary>
        protected internal override void OnInitialize()
        {
            base.OnInitialize();
            // ---
            if (!Singleton<GameApp>.IsInstanceValid) {
                return;
            }
            GameApp the_App = Singleton<GameApp>.Instance;
            this.m_theData = the_App.UserMgr.GetCurrentUser.GetAddonData(GameLibrary.Revenue.IAP.Addons.RevenueInAppBackendAddon.ADDON_TOKEN) as GameLibrary.Revenue.IAP.SaveGame.Data.RevenueInAppAddonUserData;
            // ---
            this.m_timerAddon = the_App.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(GameLibrary.OnLine.Time.Addons.TimeManagerBackendAddon.ADDON_TOKEN) as GameLibrary.OnLine.Time.Addons.TimeManagerBackendAddon;
            // ---
            GameLibrary.Revenue.IAP.Addons.RevenueInAppBackendAddon _iapAddon = the_App.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(GameLibrary.Revenue.IAP.Addons.RevenueInAppBackendAddon.ADDON_TOKEN) as GameLibrary.Revenue.IAP.Addons.RevenueInAppBackendAddon;
            if (_iapAddon != null) {
                this.m_theCfg = _iapAddon.AddonConfig as GameLibrary.Revenue.IAP.Addons.Config.RevenueInAppBackendAddonConfig;
                if (this.m_theCfg != null) {
                    // This listener stays attached until OnTerminate removes it.
                    this.m_theCfg.OnTimeLimitedProductExpiredEvent.AddListener(this.OnTimeLimitedProductExpiredEventHandler);
                }
            }
            // ---
            GameLibrary.Gameplay.Tweaks.Addons.TweaksBackendAddon _tweaksAddon = the_App.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(GameLibrary.Gameplay.Tweaks.Addons.TweaksBackendAddon.ADDON_TOKEN) as GameLibrary.Gameplay.Tweaks.Addons.TweaksBackendAddon;
            // ===
            this.m_BPcard = GameObject.Instantiate(this.BlueprintCardPrefab);
            this.m_BPcard.transform.SetParent(this.BlueprintParent, false);
            // ---
            CardItem _item = this.m_BPcard.GetComponent<CardItem>();
            // ---
            StarterPackInAppPurchaseItem _product = (StarterPackInAppPurchaseItem)this.BuyButton.Product;
            ECDS2017TweaksData _tweaksData = _tweaksAddon.Data as ECDS2017TweaksData;
            // The card shows the blueprint that the tweaks data maps to the product's car, with
            // the pack's blueprint quantity.
            _item.ConfigureCard(_tweaksData.GetBlueprintFromCarId(_product.Car4Blueprint), _product.BlueprintQuantity);
        }
        /// <summary>
        /// Card instance created in OnInitialize and destroyed in OnTerminate.
        /// </summary>
        private GameObject m_BPcard;

        /// <summary>
        /// Destroys the card, unsubscribes the expiry listener and clears the cached addon
        /// references before the base terminate.
        /// </summary>
        protected internal override void OnTerminate()
        {
            if (this.m_BPcard != null) {
                GameObject.Destroy(this.m_BPcard);
                this.m_BPcard = null;
            }
            // ---
            if (this.m_theCfg != null) {
                // [i] Listeners configurados durante la inicializacion deben ser desconfigurados durante la terminacion
                this.m_theCfg.OnTimeLimitedProductExpiredEvent.RemoveListener(this.OnTimeLimitedProductExpiredEventHandler);
                this.m_theCfg = null;
            }
            // ---
            this.m_timerAddon = null;
            this.m_theData = null;
            // ---
            base.OnTerminate();
        }

        /// <summary>
        /// With a configuration, a last-chance request tries to grant the last chance, and
        /// otherwise the last-chance label is hidden. The remaining time is computed last so the
        /// timer has a value before the first Tick.
        /// </summary>
        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();
            // ---
            if (this.Configuration != null) {
                // An `as` cast, so a configuration of another type becomes null here.
                P002_BundleWindowConfiguration _config = this.Configuration as P002_BundleWindowConfiguration;
                // ---
                if (_config.IsLastChance) {
                    // [i] Obtener la oferta ultimos momentos!
                    this.OfferLastChance();
                } else {
                    // [i] Oferta normal ... ocultar leyenda.
                    this.LastChanceLabel.gameObject.SetActive(false);
                }
            }
            // ---
            this.ComputePendingTime();
        }

        /// <summary>
        /// Registers for one-second ticks and sends a show analytics event with the configured
        /// access point and last-chance flag, or "unknown" and false when there is no
        /// configuration.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();
            // ---
            this.m_timerAddon.AddNotifier(1f, true, this);
            // ===
            if (this.Configuration != null) {
                P002_BundleWindowConfiguration _config = this.Configuration as P002_BundleWindowConfiguration;
                new DRATAVIO.ECDS2017.Analytics.Data.ShowBundleAnalyticsAction(this.Product.ProductName, true, _config.AccessPoint, _config.IsLastChance).Send();
            } else {
                new DRATAVIO.ECDS2017.Analytics.Data.ShowBundleAnalyticsAction(this.Product.ProductName, false, "unknown", false).Send();
            }
        }

        /// <summary>
        /// Unregisters with the same interval and flag that OnShow used.
        /// </summary>
        protected internal override void OnHide()
        {
            base.OnHide();
            // ---
            this.m_timerAddon.RemoveNotifier(1f, true, this);
        }

        /// <summary>
        /// Expiry minus the current UTC time; for example, expiry at 10:00:30 and now at 10:00:00
        /// give 30 seconds, and the result turns negative once the offer has expired.
        /// </summary>
        private void ComputePendingTime()
        {
            this.m_time2Display = this.m_theData.GetLimitedTimeOffer(this.Product) - System.DateTime.UtcNow;
        }
        
        /// <summary>
        /// When this window's product expires and no last chance remains, the popup closes, but
        /// only if it is the current popup. In every other case, including an event for a different
        /// product, OfferLastChance runs for this window's product.
        /// </summary>
        private void OnTimeLimitedProductExpiredEventHandler(TimeLimitedInAppPurchaseItem _product)
        {
            if (this.Product == _product && this.m_theData != null && !this.m_theData.CanOfferLastChance(this.Product)) {
                if (WindowMgr.CurrentPopup == this.Window) {
                    WindowMgr.Back(false, GameLibrary.Core.UI.Windows.Controller.NavigationActionPriority.ExecuteIfReady);
                }
            } else {
                this.OfferLastChance();
            }
        }

        /// <summary>
        /// If a last chance is still available, shows its label, uses it up and requests a game
        /// save so it cannot be granted again. The timer panel is hidden whether or not a last
        /// chance was granted.
        /// </summary>
        private void OfferLastChance()
        {
            if (this.m_theData.CanOfferLastChance(this.Product)) {
                // [i] Ok! Si puedo ofrecer una ultima oferta!!
                this.LastChanceLabel.gameObject.SetActive(true);
                this.m_theData.ConsumeLastChance(this.Product);
                // ---
                Singleton<GameApp>.Instance.RequestSaveGame();
            }
            // ---
            // Ocultar panel de tiempo!
            this.TimerParent.SetActive(false);
        }
        // ===
        public void Tick(float _elapsedTime)
        {
            // The remaining time is recomputed from the clock on every tick instead of subtracting
            // the elapsed time.
            this.ComputePendingTime();
            // ---
            this.TimerLabel.text = GameLibrary.OnLine.Time.Utils.TimeUtils.GetDisplayTime(this.m_time2Display, false);
        }
        #endregion
    }

    // Window Configuration (Scriptable Objects)

    [CreateAssetMenu(menuName = "Northbay/ECDS 2017/UI/Window Configuration/P002_Bundle")]
    public class P002_BundleWindowConfiguration : GameLibrary.Core.UI.Windows.ViewController.WindowConfiguration
    {
        /// <summary>
        /// When true, DynamicConfigure tries to grant the last-chance offer.
        /// </summary>
        public bool IsLastChance = false;
        /// <summary>
        /// Sent with the show analytics event to record where the popup was opened from.
        /// </summary>
        public string AccessPoint = "unknown";
    }

    /// <summary>
    /// Rate-us popup that adds no behaviour of its own to the base popup.
    /// </summary>
    public class P100_RateUsWindowViewController : PopupWindowViewController
    {
    }

    /// <summary>
    /// Purchase success popup that shows the bought item and tells the store window whether to open
    /// on gold.
    /// </summary>
    public class P200_PurchaseWindowViewController : PopupWindowViewController
    {
        #region INSPECTOR
        /// <summary>
        /// Shared store configuration asset; DynamicConfigure sets ShowGoldOnOpen when the item was
        /// bought with real money.
        /// </summary>
        public P900_StoreWindowConfiguration StoreWindowConfiguration;
        // ===
        public GameObject ItemPrefab;
        public Transform ItemParent;
        // ---
        public TMP_Text TitleLabel;
        public TMP_Text ButtonLabel;
        #endregion

        #region IMPLEMENTACION
        /// <summary>
        /// Detail component of the item instance created in OnInitialize; its game object is
        /// destroyed in OnTerminate.
        /// </summary>
        private Components.PurchaseItemDetail m_runtimeItem;

        protected internal override void OnInitialize()
        {
            base.OnInitialize();
            // ---
            GameObject _go = UnityEngine.Object.Instantiate(this.ItemPrefab);
            _go.transform.SetParent(this.ItemParent, false);
            // ---
            this.m_runtimeItem = _go.GetComponent<Components.PurchaseItemDetail>();
        }
        
        protected internal override void OnTerminate()
        {
            if (this.m_runtimeItem != null) {
                UnityEngine.Object.Destroy(this.m_runtimeItem.gameObject);
                this.m_runtimeItem = null;
            }
            // ---
            base.OnTerminate();
        }
        
        protected internal override void OnTranslate()
        {
            base.OnTranslate();
            this.TitleLabel.text = TranslationMgr.GetString("STR_PURCHASE_SUCCESS");
            // ---
            this.ButtonLabel.text = TranslationMgr.GetString("STR_CONTINUE_BUTTON");
        }

        /// <summary>
        /// Casts Configuration directly, so it throws if the configuration is of another type.
        /// </summary>
        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();
            // ---
            P200_PurchaseWindowConfiguration _cfg = (P200_PurchaseWindowConfiguration)this.Configuration;
            // ===
            this.StoreWindowConfiguration.ShowGoldOnOpen = _cfg.Item.PurchaseWithRealMoney;
            // ---
            this.m_runtimeItem.SetInAppPurchaseItem(_cfg.Item, false);
        }
        #endregion
    }

    /// <summary>
    /// Configuration asset carrying the purchased item that P200 displays.
    /// </summary>
    [CreateAssetMenu(menuName = "Northbay/ECDS 2017/UI/Window Configuration/P200_Purchase Success")]
    public class P200_PurchaseWindowConfiguration : GameLibrary.Core.UI.Windows.ViewController.WindowConfiguration
    {
        public GameLibrary.Revenue.IAP.Addons.Data.InAppPurchaseItem    Item;
    }
}

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Rewards popup that moves the garage camera and passes initialization and configuration on to
    /// its optional gacha and inventory claim panels.
    /// </summary>
    public class P300_RewardsWindowViewController : PopupWindowViewController
    {
        #region INSPECTOR
        public TMP_Text TitleLabel;
        public M300_GachaClaimController gachaClaimPanel;
        public M300_ChestRewardsInventoryController inventoryClaimPanel;
        #endregion

        #region IMPLEMENTACION
        // ---
        private RewardBackendAddon m_theRewardAddon;
        /// <summary>
        /// Reward user data of the current user, passed to the inventory panel.
        /// </summary>
        private RewardAddonUserData m_theRewardAddonUserData;
        // ---
        protected internal override void DynamicConfigure()
        {
            // ---
            base.DynamicConfigure();
            // Same camera switch as the zone selection window, skipped when no GarageCameraManager
            // exists.
            GarageCameraManager _theCamera = GameObject.FindObjectOfType<GarageCameraManager>();
            if (_theCamera != null) {
                _theCamera.ChangeToZoneSelectionCamera();
            }

            // Each panel is optional and is reconfigured only when assigned.
            if (this.gachaClaimPanel != null) {
                this.gachaClaimPanel.DynamicConfigure();
            }

            if (this.inventoryClaimPanel != null) {
                this.inventoryClaimPanel.DynamicConfigure();
            }
        }

        protected internal override void OnTranslate()
        {
            base.OnTranslate();
            this.TitleLabel.text = TranslationMgr.GetString("STR_CRATES_OPENING_POP_UP_TITLE");
        }

        /// <summary>
        /// Without a valid GameApp, neither the addon references nor the panels are initialized.
        /// </summary>
        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }

            m_theRewardAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;

            // Direct cast, so it throws if the user's reward addon data is of another type.
            m_theRewardAddonUserData = (RewardAddonUserData)Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN);

            // ===
            if (gachaClaimPanel != null)
            {
                gachaClaimPanel.Initialize(WindowMgr);
            }

            if (inventoryClaimPanel != null)
            {
                inventoryClaimPanel.Initialize(m_theRewardAddonUserData, m_theRewardAddon, WindowMgr);
            }
        }

        protected internal override void OnTerminate()
        {
            base.OnTerminate();
        }

        /// <summary>
        /// Asks every ads addon that GameApp returns to fetch a banner at this window's banner
        /// position and token.
        /// </summary>
        protected void RequestFetchBanner()
        {
            foreach (GameLibrary.Revenue.Ads.Addons.Interfaces.IRevenueAdsAddon _addon in Singleton<GameApp>.Instance.GetAddons<GameLibrary.Revenue.Ads.Addons.Interfaces.IRevenueAdsAddon>())
            {
                _addon.RequestFetchBannerAd(this.BannerPosition, this.BannerToken);
            }
        }

        protected internal override void OnShow()
        {
            base.OnShow();
        }

        protected internal override void OnHide()
        {
            base.OnHide();
        }
        #endregion
    }
}

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Pager over InfoPanels, showing one panel at a time, with one indicator toggle per panel and
    /// left and right arrows.
    /// </summary>
    public class P301_CardInfoController : P301_PanelController
    {
        #region INSPECTOR
        public List<GameObject> InfoPanels;
        public GameObject InfoTogglePrefab;
        public Transform TogglesParent;
        public ToggleGroup ToggleGroup;
        public GameObject LeftArrow;
        public GameObject RightArrow;
        /// <summary>
        /// Index of the visible page; GoToPage sets it only when the target index is valid.
        /// </summary>
        private int m_actualPage;
        private GameObject m_activePanel;
        /// <summary>
        /// One toggle per info panel, at the same index, recreated on every SetPanel.
        /// </summary>
        private List<Toggle> m_toggles = new List<Toggle>();
        #endregion

        #region IMPLEMENTACION
        protected override void DoTranslateImpl()
        {
            
        }

        protected internal override void HidePanelImpl()
        {
        }

        protected internal override void ShowPanelImpl()
        {
            
        }

        /// <summary>
        /// Destroys the previous toggles, hides every panel, creates and registers a toggle for
        /// each panel, then opens page 0.
        /// </summary>
        public override void SetPanel(RewardUnlocker _rewardUnlocker)
        {
            this.ClearToggles();
            // ---
            GameObject _go;
            Toggle _toggle;
            for (int _i = 0; _i < this.InfoPanels.Count; _i++) {
                this.InfoPanels[_i].SetActive(false);
                // ---
                // Instantiate + Cache
                _go = GameObject.Instantiate(this.InfoTogglePrefab);
                _go.transform.SetParent(this.TogglesParent, false);
                _toggle = _go.GetComponent<Toggle>();
                this.ToggleGroup.RegisterToggle(_toggle);
                // ---
                m_toggles.Add(_toggle);
            }
            ToggleGroup.SetAllTogglesOff();
            // With an empty InfoPanels list, GoToPage(0) returns at once and no page is shown.
            GoToPage(0);
        }

        /// <summary>
        /// Page buttons change the index first and depend on GoToPage to ignore indices outside the
        /// list.
        /// </summary>
        public void NextPageButton()
        {
            m_actualPage++;
            GoToPage(m_actualPage);
        }

        public void PreviousPageButton()
        {
            m_actualPage--;
            GoToPage(m_actualPage);
        }

        private void GoToPage(int _pageIdx)
        {
            // ---
            if (_pageIdx < 0 || _pageIdx >= this.InfoPanels.Count) {
                return;
            }
            // ---
            this.LeftArrow.SetActive(_pageIdx != 0);
            this.RightArrow.SetActive(_pageIdx != (this.InfoPanels.Count - 1));
            // ---
            if (m_activePanel != null) {
                m_activePanel.SetActive(false);
            }
            this.m_activePanel = this.InfoPanels[_pageIdx];
            this.m_activePanel.SetActive(true);
            // ---
            this.ToggleGroup.SetAllTogglesOff();
            this.m_toggles[_pageIdx].isOn = true;
            // --- 
            m_actualPage = _pageIdx;
        }

        /// <summary>
        /// Removes the toggles made by an earlier SetPanel; Unity's Destroy takes effect at the end
        /// of the frame, while the list is emptied at once.
        /// </summary>
        private void ClearToggles()
        {
            foreach (Toggle _toggle in m_toggles)
            {
                Destroy(_toggle.gameObject);
            }
            m_toggles.Clear();
        }
        #endregion
    }

    /// <summary>
    /// Panel that shows the reward's mystery box, idles it while visible and plays the full open
    /// animation on tap.
    /// </summary>
    public class P301_OpenBoxController : P301_PanelController
    {
        #region INSPECTOR
        [Header("Open Box Panel")]
        public DRATAVIO.ECDS2017.UI.Components.MisteryBoxVisual MisteryBoxVisual;
        public TMPro.TMP_Text Tap2OpenLabel;
        #endregion

        #region IMPLEMENTACION 
        /// <summary>
        /// Restarts the idle animation; ShowPanelImpl calls it each time the panel is shown.
        /// </summary>
        public void UpdateUI()
        {
            this.MisteryBoxVisual.StartIdleAnimation();
        }

        protected override void DoTranslateImpl()
        {
            Tap2OpenLabel.text = TranslationMgr.GetString("STR_TAP_TO_OPEN");
        }

        protected internal override void HidePanelImpl()
        {
        }

        protected internal override void ShowPanelImpl()
        {
            this.UpdateUI();
        }

        public override void SetPanel(RewardUnlocker _rewardUnlocker)
        {
            // Sets the box visual from the unlocker's reward.
            this.MisteryBoxVisual.SetRewardVisualRepresentation(_rewardUnlocker.Reward);
        }
        // ===
        public void Top2Open()
        {
            // Plays the full open animation on the box visual.
            this.MisteryBoxVisual.StartFullOpenAnimation();
        }
        #endregion
    }
}
