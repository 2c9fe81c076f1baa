/*
 * Warns the player on the HUD when the current car's class differs from RecommendedCarClass. At
 * wake, the trigger collider is enabled only for a mismatching car, so a fitting car never fires
 * it. On entry it sets the HUD configuration to show the car-class toast instead of a challenge or
 * garage toast. On exit it hides that toast again.
 */
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using GameLibrary.Core;
using GameLibrary.Core.App;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Gameplay.Tweaks.Addons;
using UnityEngine.UI;
using DRATAVIO.ECDS2017.UI.Windows;
using GameLibrary.Core.UI.Input.Model.Navigation;
using UnityEngine;

namespace DRATAVIO.ECDS2017.Gameplay.ActionPhase
{
    public class WrongVehicleWarning : TriggerPopupWindowNavigation
    {

        /// <summary>
        /// Defaults to OFFROAD and is set per trigger in the inspector.
        /// </summary>
        public CarClassType RecommendedCarClass = CarClassType.OFFROAD;

        /// <summary>
        /// The base AwakeImpl runs before the collider is touched. The car class comes from the
        /// tweaks data, looked up by the slot's current car type. Without the tweaks backend, the
        /// collider keeps whatever state it already had.
        /// </summary>
        protected override void AwakeImpl()
        {
            base.AwakeImpl();

            GameApp _gameApp = GameLibrary.Core.Utils.Singleton<GameApp>.Instance;
            TweaksBackendAddon _tweaksBackend = _gameApp.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
            if (_tweaksBackend != null)
            {
                CarType _carId = _gameApp.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>().CurrentCarData.CarType;
                m_myCollider.enabled = ((ECDS2017TweaksData)_tweaksBackend.Data).GetCarClassFromCarId(_carId) != RecommendedCarClass;
            }
        }

        protected override bool OnTriggerEnterImpl(Collider _other)
        {
            if (m_windowMgr.CurrentWindow.WindowId != this.WindowId)
                return false;

            if (!base.OnTriggerEnterImpl(_other))
                return false;


            G000_HUDWindowConfiguration configuration = this.WindowConfiguration as G000_HUDWindowConfiguration;
            if (configuration == null)
                return false;

            // Clearing Challenge2Load means no challenge is offered alongside the warning.
            configuration.Challenge2Load = null;
            configuration.ShowGo2GarageToast = false;
            configuration.ShowCarClassWarningToast = true;

            return true;
        }

        protected override bool OnTriggerExitImpl(Collider _other)
        {
            if (m_windowMgr.CurrentWindow.WindowId != this.WindowId)
                return false;


            G000_HUDWindowConfiguration configuration = this.WindowConfiguration as G000_HUDWindowConfiguration;
            if (configuration == null)
                return false;

            // Only the warning flag is reset; Challenge2Load and ShowGo2GarageToast stay as entry
            // left them.
            configuration.ShowCarClassWarningToast = false;

            return base.OnTriggerExitImpl(_other);
        }

    }
}
