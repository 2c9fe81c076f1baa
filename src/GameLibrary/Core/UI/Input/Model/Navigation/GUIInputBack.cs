using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Utils;
using UnityEngine;

namespace GameLibrary.Core.UI.Input.Model.Navigation
{
    /// Goes back (or closes the top popup): from its button, or from the device's back key while enabled.
    public class GUIInputBack : MonoBehaviour
    {
        private void Update()
        {
            if (UnityEngine.Input.GetKeyDown(KeyCode.Escape))
            {
                Action();
            }
        }

        public void Action()
        {
            if (!Singleton<GameApp>.IsInstanceValid)
            {
                return;
            }

            var _uiAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
            if (_uiAddon != null && _uiAddon.WindowManager != null)
            {
                _uiAddon.WindowManager.Back();
            }
        }
    }
}
