/*
 * Paint window for the slot's current car. On configure it switches to the paint camera, reads the
 * car's data and selected color, then previews either the configured color or the current one.
 * Previewing an owned color applies it to the car data at once and requests a save. An unowned
 * color shows a purchase button labelled with its soft-currency price, and a successful purchase
 * applies and saves the color. On hide, an unowned preview resets the color list unless
 * KeepCarOnExit was called. The free-view configuration follows the car and color.
 */
using DRATAVIO.ECDS2017.Analytics.Data;
using GameLibrary.OnLine.Analytics.Addons.Data;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Localization;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Gameplay.Tweaks.Addons;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using DRATAVIO.ECDS2017.GarageCameraSystem;

namespace DRATAVIO.ECDS2017.UI.Windows
{
	public class M202_GarageWindowViewController : ECDS2017NavigationWindowViewController
    {
        public AvailableCarColors AvailableCarColors;
        public CarColorProxyList  CarColorList;
        public Button             PurchaseButton;
		public TMP_Text           PurchaseButtonLabel;

        [Header("Free View")]
        public WindowConfiguration FreeViewWindowConfiguration;

        // m_* -> member variables (properties)
        private GarageCameraManager m_cameraManager;
        private ECDS2017TweaksData  m_tweakData;
        private ECDS2017Wallet      m_theWallet;
        private ECDS2017Slot        m_theSlot;
        private CarData             m_carData;
        /// <summary>
        /// m_currentCarColor is the color saved on the car; m_selectedCarColor is the one
        /// previewed, which may not be owned yet.
        /// </summary>
        private CarColorType        m_currentCarColor, m_selectedCarColor;
        private bool                m_keepCarOnExit;

        private bool IsCurrentColor       { get { return m_selectedCarColor == m_currentCarColor; } }
        /// <summary>
        /// A color counts as owned when the car data reports it can no longer be purchased.
        /// </summary>
        private bool IsSelectedColorOwned { get { return !m_carData.CanPurchaseColor(m_selectedCarColor); } }

        public void CheckAndResetCarColor()
        {
            if(!IsSelectedColorOwned)
            {
                CarColorList.ResetSelection();
            }
        }

        public void KeepCarOnExit()
        {
            m_keepCarOnExit = true;
        }

        /// <summary>
        /// Looks up the purchase item for the previewed color. Only when GivePurchase succeeds does
        /// it send analytics with the soft-currency price, apply the color, rerun the change
        /// handler and refresh the list.
        /// </summary>
        public void OnPurchaseColorClickEventHandler()
        {
            TweakableCarPaintInAppPurchaseItem item = AvailableCarColors.GetCarColor4CarColor(m_selectedCarColor).PurchaseItem;
            if (item.GivePurchase())
            {
                AnalyticsAction analytics = new CarCustomizationBoughtAnalyticsAction(m_carData.CarType, item.ProductName, PriceType.SOFT_CURRENCY, item.Price);
                analytics.Send();

                ApplyColorChange();
                // Now that the color is current and owned, the handler hides the purchase button
                // without applying a second time.
                OnCarColorChangedEventHandle(m_selectedCarColor);
                CarColorList.Refresh();
            }
        }

        public void OnCancelClickEventHandler()
        {
            CheckAndResetCarColor();
        }

        #region Controller life-cycle methods
        protected internal override void OnInitialize()
        {
            base.OnInitialize();

            if (!GameApp.IsInstanceValid) { return; }
            GameApp gameApp = GameApp.Instance;

            // A direct cast, so an addon of another type throws here instead of yielding null as
            // in the car window.
            TweaksBackendAddon tweaks = (TweaksBackendAddon) gameApp.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN);
            m_tweakData = (ECDS2017TweaksData) tweaks.Data;

            UserData user = gameApp.UserMgr.GetCurrentUser;
            m_theWallet = (ECDS2017Wallet) user.Wallet;
            m_theSlot = user.GetCurrentSlot<ECDS2017Slot>();

            m_cameraManager = FindObjectOfType<GarageCameraManager>();
            if (m_cameraManager == null) { Debug.LogError("There is no GarageCameraSystemManager in scene."); }
        }

        protected internal override void OnTerminate()
        {
            m_cameraManager = null;
            m_theSlot  = null;
            m_theWallet = null;
            m_tweakData = null;

            base.OnTerminate();
        }

        protected internal override void DynamicConfigure()
        {
            base.DynamicConfigure();

            // Cleared on every configure so an earlier KeepCarOnExit does not carry over.
            m_keepCarOnExit = false;
            m_cameraManager.ChangeToPaintJobCamera();

            // Cached car data serves IsSelectedColorOwned and the analytics car type until the
            // next configure.
            m_carData = m_theSlot.CurrentCarData;
            (FreeViewWindowConfiguration as M250_GarageWindowConfiguration).SelectedCar = m_carData.CarType;

            m_currentCarColor = m_carData.SelectedCarColor;

            // A direct cast: a configuration of another type throws, while a null one passes
            // through, and `!config` then falls back to the current color.
            M202_GarageWindowConfiguration config = (M202_GarageWindowConfiguration) Configuration;
            // When a configuration is present, its SelectedCarColor is used as given, including
            // its INVALID default.
            OnCarColorChangedEventHandle(!config ? m_currentCarColor : config.SelectedCarColor);
        }

        protected internal override void OnPreShow(bool _forward)
        {
            base.OnPreShow(_forward);

            CarColorList.OnCarColorChangedEvent.AddListener(OnCarColorChangedEventHandle);
        }

        protected internal override void OnHide()
        {
            if(!m_keepCarOnExit) { CheckAndResetCarColor(); }

            CarColorList.OnCarColorChangedEvent.RemoveListener(OnCarColorChangedEventHandle);
            base.OnHide();
        }
        #endregion

        /// <summary>
        /// Runs for list changes, for the configure step and after a purchase. It records the
        /// preview, mirrors it to free view and sets the purchase button.
        /// </summary>
        private void OnCarColorChangedEventHandle(CarColorType _color)
        {
            m_selectedCarColor = _color;

            (FreeViewWindowConfiguration as M250_GarageWindowConfiguration).SelectedCarColor = _color;

            bool isColorOwned = IsSelectedColorOwned;

            // Example: current color RED, player picks owned BLUE, so BLUE is applied and saved;
            // picking RED again only updates the button.
            if(isColorOwned && !IsCurrentColor)
            {
                ApplyColorChange();
            }

            PurchaseButton.gameObject.SetActive(!isColorOwned);
            // The price label is refreshed even when the button is hidden for an owned color.
            PurchaseButtonLabel.text = m_tweakData.GetCarPaintCustomization(m_selectedCarColor).SoftCurrenctPrice.ToString();
        }

        /// <summary>
        /// Makes the previewed color current, mirrors it into the free-view configuration and the
        /// slot's current car data, then requests a save.
        /// </summary>
        private void ApplyColorChange()
        {
            m_currentCarColor = m_selectedCarColor;

            (FreeViewWindowConfiguration as M250_GarageWindowConfiguration).SelectedCarColor = m_selectedCarColor;

            m_theSlot.CurrentCarData.SelectedCarColor = m_selectedCarColor;

            GameApp.Instance.RequestSaveGame();
        }
    }
}
