using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Core.Utils;
using UnityEngine;

namespace GameLibrary.Core.UI.Input.Model.Navigation
{
    /// A trigger zone that navigates to its window with its configuration (refreshing it when it is the current
    /// one) when the player enters or leaves it, as far as the subclass's checks let it.
    [RequireComponent(typeof(Collider))]
    public class TriggerPopupWindowNavigation : MonoBehaviour
    {
        public WindowId WindowId;
        public WindowConfiguration WindowConfiguration;

        protected WindowManager m_windowMgr;
        protected Collider m_myCollider;

        private void Awake()
        {
            m_myCollider = GetComponent<Collider>();
            if (Singleton<GameApp>.IsInstanceValid)
            {
                UIBackendAddon uiAddon = Singleton<GameApp>.Instance.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
                m_windowMgr = uiAddon != null ? uiAddon.WindowManager : null;
            }
            AwakeImpl();
        }

        private void OnTriggerEnter(Collider _other)
        {
            if (m_windowMgr != null && OnTriggerEnterImpl(_other))
            {
                m_windowMgr.NavigateTo(WindowId, WindowConfiguration, true);
            }
        }

        private void OnTriggerExit(Collider _other)
        {
            if (m_windowMgr != null && OnTriggerExitImpl(_other))
            {
                m_windowMgr.NavigateTo(WindowId, WindowConfiguration, true);
            }
        }

        protected virtual void AwakeImpl()
        {
        }

        /// Whether the entering collider navigates: the player's does.
        protected virtual bool OnTriggerEnterImpl(Collider _other)
        {
            return _other.gameObject.tag == "Player";
        }

        protected virtual bool OnTriggerExitImpl(Collider _other)
        {
            return _other.gameObject.tag == "Player";
        }
    }
}
