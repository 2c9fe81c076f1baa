/*
 * Closes the loading screen through the UI backend addon when this object starts, then resumes the
 * game through the time manager addon. Both addons are looked up by token from the GameApp
 * singleton.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.OnLine.Time.Addons;
using UnityEngine;

namespace GameLibrary.Core.UI.Windows.Utils
{
    //-----------------------------------------------------------------------
    // Public Class
    //-----------------------------------------------------------------------
    public class HideLoadingWindow : MonoBehaviour
    {
        //-----------------------------------------------------------------------
        // Unity
        //-----------------------------------------------------------------------
        private void Start()
        {
            var _uiBackend = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
            var _tmBackend = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;

            // Without the UI backend nothing happens, and that includes the resume below, even
            // when the time addon exists.
            if (_uiBackend == null) return;
            _uiBackend.WindowManager.HideLoading();

            if (_tmBackend == null) return;
            _tmBackend.ResumeGame(true);
        }
    }
}
