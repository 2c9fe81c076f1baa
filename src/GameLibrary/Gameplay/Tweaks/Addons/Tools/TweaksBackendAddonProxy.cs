/*
 * Scene proxy that re-raises the tweaks addon's loaded event as its own OnTweaksLoadedEvent. After
 * the base start runs, it subscribes a forwarding handler on the addon config's event. On destroy
 * it removes that handler before the base cleanup.
 */
using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Tools;
using UnityEngine;
using UnityEngine.Events;
using GameLibrary.Gameplay.Tweaks.Addons.Config;


namespace GameLibrary.Gameplay.Tweaks.Addons.Tools
{
    public sealed class TweaksBackendAddonProxy : BackendAddonProxy<TweaksBackendAddon>
    {
        protected override string AddonName { get { return TweaksBackendAddon.ADDON_TOKEN; } }

        public TweaksBackendAddonConfig.TweaksLoadedEvent OnTweaksLoadedEvent = new TweaksBackendAddonConfig.TweaksLoadedEvent();

        protected override void StartImpl()
        {
            // Runs first, because the null check below relies on the m_theBackendAddon state left
            // by the base start.
            base.StartImpl();

            if (m_theBackendAddon != null)
            {
                (m_theBackendAddon.AddonConfig as TweaksBackendAddonConfig).OnTweaksLoadedEvent.AddListener(OnTweaksLoadedEventHandler);
            }
        }
        protected override void OnDestroy()
        {
            // When GameApp is no longer valid, the handler is left registered and only the base
            // cleanup runs.
            if (Singleton<GameApp>.IsInstanceValid && m_theBackendAddon != null)
            {
                (m_theBackendAddon.AddonConfig as TweaksBackendAddonConfig).OnTweaksLoadedEvent.RemoveListener(OnTweaksLoadedEventHandler);
            }
            base.OnDestroy();
        }

        private void OnTweaksLoadedEventHandler()
        {
            OnTweaksLoadedEvent.Invoke();
        }
    }
}
