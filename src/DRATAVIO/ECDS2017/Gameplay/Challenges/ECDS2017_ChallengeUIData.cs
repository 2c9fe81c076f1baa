/*
 * Maps the challenge's HUD switches onto window navigation. Each Go2 method passes its configured
 * WindowId to the window manager, which is taken from the app's UI backend addon. Navigation is
 * skipped when no valid GameApp instance exists.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Gameplay.Challenges;
using UnityEngine;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Utils;

namespace DRATAVIO.ECDS2017.Gameplay.Challenges
{
    public abstract class ECDS2017_ChallengeUIData : ChallengeUIData
    {
        public WindowId ChallengeHUDId;
        public WindowId GameHUDId;

        /// <summary>
        /// Looked up on every access. The addon registered under ADDON_TOKEN must be a
        /// UIBackendAddon, because the as-cast gives null otherwise.
        /// </summary>
        public WindowManager WindowMgr
        {
            get
            {
                UIBackendAddon uiAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
                return uiAddon.WindowManager;
            }
        }

        public override void Go2ChallengeHUD()
        {
            Go2Window(ChallengeHUDId);
        }

        public override void Go2GameHUD()
        {
            Go2Window(GameHUDId);
        }

        private void Go2Window(WindowId _WindowId)
        {
            if (Singleton<GameApp>.IsInstanceValid)
            {
                WindowMgr.NavigateTo(_WindowId, null, false, NavigationActionPriority.ExecuteIfReady);
            }
        }

    }
}
