/*
 * Splash window that drives startup. It shows the loading screen on pre-show and waits for the app
 * to be ready, then enables the user loader. When user data is ready it shows the garage loading
 * screen and navigates to the next window. Listeners on the app and the user loader are added in
 * OnInitialize and removed in OnTerminate.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.App.Utils;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Core.Utils;
using UnityEngine;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Implementation of <see cref="WindowViewController"/>.
    /// </summary>
    public class SplashWindowViewController : NavigationWindowViewController
    {
        public WindowId NextWindow;
        public Gameplay.UserLoader userLoader;
        public LoadingWindowViewConfiguration LoadGarageConfiguration;
        public WaitForNextLevel GarageLevelLoader;

        #region Overrides of WindowViewController

        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            // Looks up each splash and loading text key without keeping the returned strings.
            TranslationMgr.GetString("STR_BETA_HEADER");
            TranslationMgr.GetString("STR_BETA_BODY");
            TranslationMgr.GetString("STR_LOADING");
            TranslationMgr.GetString("STR_LOADING_LEGAL");
            TranslationMgr.GetString("STR_TAP_TO_CONTINUE");
            TranslationMgr.GetString("STR_LOADING_TIP_1");
            TranslationMgr.GetString("STR_LOADING_TIP_2");
            TranslationMgr.GetString("STR_LOADING_TIP_3");
            TranslationMgr.GetString("STR_LOADING_TIP_4");
            TranslationMgr.GetString("STR_LOADING_TIP_5");
            TranslationMgr.GetString("STR_LOADING_TIP_6");
            TranslationMgr.GetString("STR_LOADING_TIP_7");
            TranslationMgr.GetString("STR_LOADING_TIP_8");
        }

        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            // Without a valid GameApp no listeners are added, so this window never enables the
            // user loader.
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }

            GameApp app = Singleton<GameApp>.Instance;
            app.OnAppReadyEvent.AddListener(OnAppReadyEventHandler);
            userLoader.OnUserDataReadyEvent.AddListener(OnUserLoaderReadyEventHandler);
        }

        protected internal override void OnTerminate()
        {
            // Mirrors the guard in OnInitialize; if the singleton has become invalid in between,
            // the listeners are left in place.
            if (Singleton<GameApp>.IsInstanceValid)
            {
                userLoader.OnUserDataReadyEvent.RemoveListener(OnUserLoaderReadyEventHandler);
                Singleton<GameApp>.Instance.OnAppReadyEvent.RemoveListener(OnAppReadyEventHandler);
            }

            base.OnTerminate();
        }

        protected internal override void OnPreShow(bool _forward)
        {
            base.OnPreShow(_forward);
            // Passing null shows the loading screen without a specific loading configuration.
            WindowMgr.ShowLoading(null);
        }

        private void OnAppReadyEventHandler()
        {
            userLoader.enabled = true;
        }
        private void OnUserLoaderReadyEventHandler()
        {
            // With NextWindow set to NONE, user data loading ends on the splash window with no
            // navigation.
            if (NextWindow != WindowId.NONE)
            {
                // The garage level loader is attached to the shared configuration asset before
                // that asset is handed to ShowLoading.
                LoadGarageConfiguration.NextLevelLoader = GarageLevelLoader;
                WindowMgr.ShowLoading(LoadGarageConfiguration);
                WindowMgr.NavigateTo(NextWindow, null, false, NavigationActionPriority.ExecuteIfReady);
            }
        }
        #endregion
    }
}
