/*
 * Initialises the UI in one step. It builds the TranslationManager from the stored locale, then
 * builds the WindowManager that uses it, and reports itself ready when the window manager does.
 */
using System.Collections;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons.Config;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Controller;

namespace GameLibrary.Core.UI.Addons
{
    /// The UI: the translation manager, loaded with the locale kept in the app data, and the window manager.
    public sealed class UIBackendAddon : BackendAddon
    {
        /// <summary>
        /// Key under which GameApp.GetAddon finds this addon; the navigation and localization
        /// components use it for their lookups.
        /// </summary>
        public static string ADDON_TOKEN = "UI";

        protected override string AddonName { get { return ADDON_TOKEN; } }

        public WindowManager WindowManager { get; private set; }

        public TranslationManager TranslationMgr { get; private set; }

        public UIBackendAddon(UIBackendAddonConfig _config) : base(_config)
        {
        }

        public override AddonData CreateAddonData()
        {
            return new UIAddonData();
        }

        protected override IEnumerator InitializeImpl(GameApp _theApp)
        {
            // The translation manager must exist and have its locale before the WindowManager is
            // built, because the WindowManager receives it at construction. The cast expects
            // AddonData to be the UIAddonData that CreateAddonData makes.
            TranslationMgr = new TranslationManager();
            TranslationMgr.LoadLocale(((UIAddonData)AddonData).Locale);

            WindowManager = new WindowManager(_theApp, TranslationMgr);
            WindowManager.Initialize((UIBackendAddonConfig)AddonConfig);

            // Initialisation succeeds only as far as the WindowManager reports it.
            IsInitialized = WindowManager.Initialized;
            yield break;
        }

        protected override void DeinitializedImpl()
        {
            WindowManager = null;
            TranslationMgr = null;
        }
    }
}
