/*
 * On Start, if GameApp exists and WindowId is not NONE, this component asks the UI addon's window
 * manager to navigate to that window. It passes the reuse flag and ExecuteWhenReady priority.
 * Nothing happens if the app, the id or the UI addon is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.UI.Utils {

	public class AutoLoadWindow : MonoBehaviour {

		public WindowId WindowId;
		public bool AllowReuseWindow;

		private void Start() {
			if(Singleton<GameApp>.IsInstanceValid) {
				if(WindowId != WindowId.NONE) {
					UIBackendAddon _uiAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
					if(_uiAddon != null) {
						_uiAddon.WindowManager.NavigateTo(this.WindowId, null, this.AllowReuseWindow, NavigationActionPriority.ExecuteWhenReady);
                    } // if
                } // if
            } // if
		} // Start
	}
}
