/*
 * Button handler that asks the UI addon's WindowManager to open WindowId with WindowConfiguration.
 */
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Core.Utils;
using UnityEngine;

namespace GameLibrary.Core.UI.Input.Model.Navigation
{
    /// Navigates to its window (with its configuration) when its button is pressed.
    public class InputWindowNavigation : MonoBehaviour
    {
        public WindowId WindowId;
        public WindowConfiguration WindowConfiguration;

        /// <summary>
        /// Looks the addon up on every press. It does nothing when the app, the UI addon or its
        /// WindowManager is missing, for example before the UI addon is initialised or after it is
        /// deinitialised.
        /// </summary>
        public void Action()
        {
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }

            var _uiAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
            if (_uiAddon != null && _uiAddon.WindowManager != null)
            {
                _uiAddon.WindowManager.NavigateTo(WindowId, WindowConfiguration);
            }
        }
    }
}
