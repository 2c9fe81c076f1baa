/*
 * Car-selection garage window: it shows the chosen car's name, class description, class icon and
 * either an owned panel or purchase buttons filled with that car's unlock requirements. Picking an
 * owned car commits it at once as the slot's selected car and requests a save; picking an unowned
 * car only previews it. OnInitialize fetches the tweak data, the save slot and the scene's camera
 * manager, which DynamicConfigure and the change handler then rely on. The car list's change event
 * is subscribed in OnPreShow and removed in OnHide. On hide, an unowned preview resets the list
 * selection unless KeepCarOnExit was called. The free-view and showcase-purchase configurations,
 * both used as M250_GarageWindowConfiguration, are kept in step with the selected car.
 */
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data;
using DRATAVIO.ECDS2017.GarageCameraSystem;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    public class M200_GarageWindowViewController : ECDS2017NavigationWindowViewController
    {
        [Header("Garage")]
        public CarInfoProxyList CarList;
        public AvailableCarClasses AvailableCarClasses;

        [Header("Status")]
        public GameObject       OwnedCarParent;
        public GameObject       NotOwnedParent;
        public Image            CarClassIcon;
        public PurchaseCarButton[] PurchaseButtons;

        [Header("Free View")]
        public WindowConfiguration FreeViewWindowConfiguration;

        [Header("Showcase Purchase")]
        public WindowId ShowcasePurchaseWindow = WindowId.M250_Garage;
        public WindowConfiguration ShowcasePurchaseWindowConfiguration;

        [Header("Localization")]
        public TMP_Text BlueprintButtonHeaderLabel;
		public TMP_Text CarNameLabel;
        public TMP_Text CarDescriptionLabel;
        public TMP_Text CustomizeButtonLabel;
        public TMP_Text CustomizeSubTitleButtonLabel;
        public TMP_Text UpgradeButtonLabel;
        public TMP_Text UpgradeSubTitleButtonLabel;

        // m_* -> member variables (properties)
        private ECDS2017TweaksData m_tweakData;
        private ECDS2017Slot m_theSlot;
        private GarageCameraManager m_cameraManager;
        /// <summary>
        /// m_currentCarType is the car last committed to the slot; m_selectedCarType is the car
        /// currently shown, which may be an unowned preview.
        /// </summary>
        private CarType m_currentCarType, m_selectedCarType;
        private bool m_keepCarOnExit;

        private bool IsCurrentCar { get { return m_selectedCarType == m_currentCarType; } }
        /// <summary>
        /// Looks up the slot's car data for the selected type and reads its stored Owned flag.
        /// </summary>
        private bool IsSelectedCarOwned { get { return m_theSlot.GetCarData(m_selectedCarType).Owned.StoredValue; } }

        /// <summary>
        /// Only an unowned preview is undone; an owned selection has already been committed to the
        /// slot by the change handler.
        /// </summary>
        public void CheckAndResetCar()
        {
            if (!IsSelectedCarOwned)
            {
                CarList.ResetSelection();
            }
        }

        /// <summary>
        /// OnHide reads this flag to skip the reset; DynamicConfigure clears it each time the
        /// window is configured.
        /// </summary>
        public void KeepCarOnExit()
        {
            m_keepCarOnExit = true;
        }

        /// <summary>
        /// With _save false nothing happens. With true, the selection is committed and saved, then
        /// navigation to the showcase window runs with the ExecuteIfReady priority.
        /// </summary>
        public void ApplyCarChange(bool _save)
        {
            if(_save)
            {
                UpdateAndSaveSlot();
                WindowMgr.NavigateTo(ShowcasePurchaseWindow, ShowcasePurchaseWindowConfiguration, false, NavigationActionPriority.ExecuteIfReady);
            }
        }

        #region Controller life-cycle methods
        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            CustomizeButtonLabel.text = TranslationMgr.GetString("STR_WORKSHOP_BUTTON");
            CustomizeSubTitleButtonLabel.text = TranslationMgr.GetString("STR_WORKSHOP_SUBTITLE_BUTTON");
            UpgradeButtonLabel.text = TranslationMgr.GetString("STR_UPGRADE_BUTTON");
            UpgradeSubTitleButtonLabel.text = TranslationMgr.GetString("STR_UPGRADE_SUBTITLE_BUTTON");
            BlueprintButtonHeaderLabel.text = TranslationMgr.GetString("STR_CAR_BLUEPRINTS");
        }

        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            // Without a live GameApp the method returns early and the tweak data, slot and camera
            // fields stay null.
            if (!GameApp.IsInstanceValid) { return; }
            GameApp gameApp = GameApp.Instance;

            // The backend addon is looked up by token and converted with `as`, then its Data is
            // cast to the game-specific tweak data type.
            TweaksBackendAddon tweaks = gameApp.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
            m_tweakData = (ECDS2017TweaksData)tweaks.Data;

            UserData user = gameApp.UserMgr.GetCurrentUser;
            m_theSlot = user.GetCurrentSlot<ECDS2017Slot>();

            m_cameraManager = FindObjectOfType<GarageCameraManager>();
            // A missing camera manager is only logged here; initialization carries on without one.
            if (m_cameraManager == null) { Debug.LogError("There is no GarageCameraSystemManager in scene."); }
        }

        protected internal override void OnTerminate()
        {
            m_cameraManager = null;
            m_theSlot = null;
            m_tweakData = null;

            base.OnTerminate();
        }

        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();

            // Cleared on every configure, so a KeepCarOnExit from an earlier visit does not carry
            // over.
            m_keepCarOnExit = false;
            m_cameraManager.ChangeToSelectionCamera();

            // The committed car is read before the handler runs, so IsCurrentCar compares against
            // the slot's actual selection.
            m_currentCarType = m_theSlot.SelectedCarType;

            M200_GarageWindowConfiguration config = Configuration as M200_GarageWindowConfiguration;
            // `!config` uses UnityEngine.Object's bool conversion, so a missing or non-M200
            // configuration falls back to the committed car instead of a preselected one.
            OnCarChangeEventHandle(!config ? m_currentCarType : config.SelectedCar);
        }

        protected internal override void OnPreShow(bool _forward)
        {
            base.OnPreShow(_forward);

            CarList.OnCarChangeEvent.AddListener(OnCarChangeEventHandle);
        }

        protected internal override void OnHide()
        {
            // Runs before the list listener is removed.
            if (!m_keepCarOnExit) { CheckAndResetCar(); }

            CarList.OnCarChangeEvent.RemoveListener(OnCarChangeEventHandle);
            base.OnHide();
        }
        #endregion

        /// <summary>
        /// Central update for every car change, whether it comes from the list or from
        /// DynamicConfigure. It records the selection, refreshes labels and panels, commits owned
        /// cars and fills purchase buttons for unowned ones.
        /// </summary>
        private void OnCarChangeEventHandle(CarType _carId)
        {
            m_selectedCarType = _carId;

            (FreeViewWindowConfiguration as M250_GarageWindowConfiguration).SelectedCar = _carId;

            CarClassType type = m_tweakData.GetCarClassFromCarId(m_selectedCarType);
            // Name and description are only set when a translation manager exists; the icon and
            // panels are updated either way.
            if (TranslationMgr != null)
            {
                CarNameLabel.text = CarInfo.GetDisplayName(m_selectedCarType);
                CarDescriptionLabel.text = CarClass.GetDisplayDescription(TranslationMgr, type);
            }
            CarClassIcon.sprite = AvailableCarClasses.GetSprite4CarClassType(type);

            bool owned = IsSelectedCarOwned;
            OwnedCarParent.SetActive( owned);
            NotOwnedParent.SetActive(!owned);

            // Example: the committed car is A and the player picks owned car B, so B is committed,
            // m_currentCarType becomes B and a save is requested. Picking A again changes nothing
            // in the slot.
            if (owned)
            {
                if (!IsCurrentCar)
                {
                    UpdateAndSaveSlot();
                }
            }
            else
            {
                CarUnlock.CarUnlockRequirement requisites = m_tweakData.GetCarUnlockRequirement(_carId);
				// With no unlock requirement entry for this car, the method returns and the
				// purchase buttons keep whatever they showed before.
				if (requisites == null)
				{
					return;
				}

                foreach (PurchaseCarButton button in PurchaseButtons)
                {
                    button.SetRequisite(_carId, requisites);
                }
            }
        }

        /// <summary>
        /// Commits m_selectedCarType to the slot. Only when the slot accepts it are the current car
        /// and both M250 configurations updated.
        /// </summary>
        private void UpdateAndSaveSlot()
        {
            if (m_theSlot.SelectCarByType(m_selectedCarType))
            {
                m_currentCarType = m_selectedCarType;

                (FreeViewWindowConfiguration as M250_GarageWindowConfiguration).SelectedCar = m_selectedCarType;

                (ShowcasePurchaseWindowConfiguration as M250_GarageWindowConfiguration).SelectedCar = m_selectedCarType;
            }

            // The save is requested even when SelectCarByType returned false.
            GameApp.Instance.RequestSaveGame();
        }
    }
}
