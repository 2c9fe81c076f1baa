/*
 * Base MonoBehaviour for a window's view that exposes hooks for the window's life. Initialize
 * stores the window manager, translation manager and window, and SetConfiguration attaches a
 * configuration asset. Show, hide, foreground and background hooks follow, and Terminate releases
 * the references. Between OnPreShow and OnHide the view listens to the translation manager's
 * change event and retranslates through the configuration. The F2P fields drive ad addons: ads are
 * fetched at pre-show, the banner is shown or hidden and the interstitial shown in the foreground,
 * and the banner is hidden in the background.
 */
using GameLibrary.Revenue.Ads.Addons.Interfaces;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Windows.WindowModel;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;

namespace GameLibrary.Core.UI.Windows.ViewController
{
    //-----------------------------------------------------------------------
    // Public Class
    //-----------------------------------------------------------------------
    public abstract class WindowViewController : UnityEngine.MonoBehaviour
    {
        //-----------------------------------------------------------------------
        // F2P
        //-----------------------------------------------------------------------
        [UnityEngine.Header("F2P")]
        public bool ShowBanner;
        /// <summary>
        /// Token passed with every banner fetch, show and hide request.
        /// </summary>
        public string BannerToken;
        public bool ShowInterestitial;
        /// <summary>
        /// Token passed with interstitial fetch and show requests.
        /// </summary>
        public string InterestitialToken;
        public BannerPlacement BannerPosition = BannerPlacement.BOTTOM;

        //-----------------------------------------------------------------------
        // Protected Properties
        //-----------------------------------------------------------------------
        protected WindowManager WindowMgr { get; private set; }
        protected TranslationManager TranslationMgr { get; private set; }
        protected Window Window { get; private set; }
        /// <summary>
        /// Set only through SetConfiguration and cleared by Terminate.
        /// </summary>
        protected WindowConfiguration Configuration { get; private set; }
        
        //-----------------------------------------------------------------------
        // Public Methods
        //-----------------------------------------------------------------------
        internal void Initialize(WindowManager _owner, TranslationManager _translationMgr, Window _window)
        {
            // The references are stored before OnInitialize, so overrides can use them.
            WindowMgr = _owner;
            TranslationMgr = _translationMgr;
            Window = _window;

            OnInitialize();
        }

        internal void Terminate(bool _stopAllCoroutines, bool _cancelAllInvokes)
        {
            // Coroutines and pending Invoke calls are stopped before OnTerminate, which still sees
            // the stored references; those references are cleared afterwards.
            if (_stopAllCoroutines)
            {
                StopAllCoroutines();
            }

            if (_cancelAllInvokes)
            {
                CancelInvoke();
            }

            OnTerminate();

            Configuration = null;
            TranslationMgr = null;
            WindowMgr = null;
        }

        internal void SetConfiguration(WindowConfiguration _configuration)
        {
            Configuration = _configuration;

            // An exception from an override's DynamicConfigure is logged and not rethrown, so the
            // configuration stays set and the caller continues.
            try
            {
                DynamicConfigure();
            }
            catch (System.Exception exception)
            {
                UnityEngine.Debug.LogException(exception);
            }
        }

        //-----------------------------------------------------------------------
        // Protected Methods
        //-----------------------------------------------------------------------
        protected internal virtual void OnTranslate()
        {
            // Translation is handed to the configuration asset, which receives the current manager
            // even when it is null.
            if (Configuration != null)
            {
                Configuration.DoTranslate(TranslationMgr);
            }
        }

        protected internal virtual void OnInitialize() { }
        protected internal virtual void OnTerminate() { }

        protected internal virtual void StaticConfigure() { }
        protected internal virtual void DynamicConfigure() { }

        protected internal virtual void OnForeground()
        {
            var _app = Core.Utils.Singleton<GameApp>.Instance;

            // Nothing happens until the app reports ready. After that, each ads addon gets a
            // banner show or hide request every time the window comes to the foreground, plus an
            // interstitial show request when one is enabled.
            if (_app.IsReady)
            {
                var _addons = _app.GetAddons<IRevenueAdsAddon>();

                foreach (var item in _addons)
                {
                    if (ShowBanner)
                    {
                        item.RequestShowBannerAd(BannerPosition, BannerToken);
                    }
                    else
                    {
                        item.RequestHideBannerAd(false, BannerPosition, BannerToken);
                    }                    

                    if (ShowInterestitial)
                    {
                        item.RequestShowInterstitialAd(InterestitialToken);
                    }
                }
            }
        }

        protected internal virtual void OnPreShow(bool _forward)
        {
            // The listener is added before translating, so a language change while the window is
            // shown calls DoTranslate.
            AddTranslationListener();

            if (TranslationMgr != null)
            {
                OnTranslate();
            }

            var _app = Core.Utils.Singleton<GameApp>.Instance;

            // Ad fetches need a ready app; the translation above runs regardless.
            if (!_app.IsReady)
            {
                return;
            }

            // Fetch requests go out at pre-show, before OnForeground asks the same addons to show
            // the ads.
            if (ShowBanner || ShowInterestitial)
            {
                var _addons = _app.GetAddons<IRevenueAdsAddon>();

                foreach (var item in _addons)
                {                    
                    if (ShowBanner)
                    {
                        item.RequestFetchBannerAd(BannerPosition, BannerToken);
                    }

                    if (ShowInterestitial)
                    {
                        item.RequestFetchInterstitialAd(InterestitialToken);
                    }
                }
            }
        }

        protected internal virtual void OnAnimationStart(GUIAnimationContext _guiAnimationContext) { }
        protected internal virtual void OnAnimationEnd(GUIAnimationContext _guiAnimationContext) { }

        protected internal virtual void OnShow() { }
        protected internal virtual void OnPreHide(bool _forward) { }
        protected internal virtual void OnHide()
        {
            // Ends the translation subscription started in OnPreShow; an override that skips the
            // base leaves the listener attached.
            RemoveTranslationListener();
        }

        protected internal virtual void OnBackground()
        {
            var _app = Singleton<GameApp>.Instance;

            if (!_app.IsReady)
            {
                return;
            }

            // Only a window with ShowBanner set asks the addons to hide the banner here.
            if (ShowBanner)
            {
                var _addons = _app.GetAddons<IRevenueAdsAddon>();

                foreach (var item in _addons)
                {
                    item.RequestHideBannerAd(true, BannerPosition, BannerToken);
                }
            }
        }

        private void DoTranslate(TranslationManager _translationMgr)
        {
            // Detaches from the current manager before storing the new one, so only the new
            // manager's change event calls back here; the window then retranslates.
            RemoveTranslationListener();

            TranslationMgr = _translationMgr;

            AddTranslationListener();

            OnTranslate();
        }

        private void AddTranslationListener()
        {
            if(TranslationMgr != null)
            {
                // Called on each OnPreShow and each manager change; with no manager set, nothing
                // is subscribed.
                TranslationMgr.OnChangeTranlationEvent.AddListener(DoTranslate);
            }            
        }

        private void RemoveTranslationListener()
        {
            if (TranslationMgr != null)
            {
                TranslationMgr.OnChangeTranlationEvent.RemoveListener(DoTranslate);
            }
        }
    }
}
