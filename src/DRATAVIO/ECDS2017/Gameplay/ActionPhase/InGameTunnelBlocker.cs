/*
 * Trigger popup for a tunnel blocker; its Location is supplied by InGameTunelBlockadePosition.
 */
using UnityEngine;
using GameLibrary.Core;
using GameLibrary.Core.UI.Input.Model;
using UnityEngine.UI;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Input.Model.Navigation;
using DRATAVIO.ECDS2017.Gameplay.Common;

namespace DRATAVIO.ECDS2017.Gameplay.ActionPhase 
{
    public class InGameTunnelBlocker : TriggerPopupWindowNavigation
    {

        [HideInInspector]
        public SpawnLocation Location;





        /// <summary>
        /// Runs the base entry handling only when the current window matches, but returns false on
        /// every path, even after the base succeeds.
        /// </summary>
        protected override bool OnTriggerEnterImpl(Collider _other)
        {
            if (m_windowMgr.CurrentWindow.WindowId != this.WindowId)
                return false;

            if (!base.OnTriggerEnterImpl(_other))
                return false;

            return false;
        }
    }
}
