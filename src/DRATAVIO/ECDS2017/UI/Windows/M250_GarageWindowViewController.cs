/*
 * Runs the screen shown after a car purchase: a success message, the bought car's name and class
 * icon, and a return button that replaces the message either at once or after a real-time delay.
 * OnInitialize caches the tweak data and the current user's slot. OnPreShow finds the garage
 * camera manager and resets the message and button. OnShow sets up the exit navigation from the
 * window configuration, picks the orbit or animated camera, and fills in the car details. OnHide
 * leaves the orbit camera and drops the camera manager, so the lookup in OnPreShow has to happen
 * again before the next OnShow.
 */
namespace DRATAVIO.ECDS2017.UI.Windows
{
	using DRATAVIO.ECDS2017.GarageCameraSystem;
	using DRATAVIO.ECDS2017.Gameplay.Common;
	using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
	using DRATAVIO.ECDS2017.Gameplay.Tweaks;
	using DRATAVIO.ECDS2017.SaveGame.Data;
	using GameLibrary.Core.Addons.Interfaces;
	using GameLibrary.Core.App;
	using GameLibrary.Core.SaveGame.Data;
	using GameLibrary.Core.UI.Localization;
	using GameLibrary.Core.UI.Windows.ViewController;
	using GameLibrary.Core.Utils;
	using GameLibrary.Gameplay.Tweaks.Addons;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// Garage Window ViewController class.
	/// </summary>
	/// <seealso cref="GameLibrary.Core.UI.Windows.ViewController.NavigationWindowViewController" />
	public class M250_GarageWindowViewController : NavigationWindowViewController
	{
		public Gameplay.Common.AvailableCarClasses CarClasses;

		public Image carIcon;
		public TMP_Text carNameLabel;
		public TMP_Text CarPurchaseMessageLabel;
		public GameLibrary.Core.UI.Input.Model.Navigation.InputWindowNavigation WindowNav;

		public Button Return2GarageButton;
		public TMP_Text Return2GarageButtonLabel;
		/// <summary>
		/// Delay before the return button appears when the free camera is not used. The inspector
		/// limits it to 1–10 seconds.
		/// </summary>
		[Range(1,10)]
		public float ButtonDelayInSeconds = 5;
		// Private
		private GarageCameraManager m_cameraManager;

		private ECDS2017TweaksData m_tweakData;

		private ECDS2017Slot m_theSlot;

		#region GameLibrary.Core.UI.Windows.ViewController.BaseWindowViewController Implementation

		/// <summary>
		/// Subroutine for implementing specialized window initialization.
		/// </summary>
		protected internal override void OnInitialize()
		{
			base.OnInitialize();

			// Check if the App's instance is valid
			if( !GameApp.IsInstanceValid )
			{
				// Returning early leaves m_tweakData and m_theSlot null, and OnShow later
				// dereferences both.
				return;
			}

			// Get the GamePlay Tweaks
			TweaksBackendAddon theTweaksAddon = GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
			// The as-cast yields null when the addon is missing or of another type. In that case
			// m_tweakData stays unset.
			if( theTweaksAddon != null )
			{
				// A direct cast, which throws if the addon's Data is not ECDS2017TweaksData.
				this.m_tweakData = (ECDS2017TweaksData)theTweaksAddon.Data;
			}
			UserData theUser = GameApp.Instance.UserMgr.GetCurrentUser;
			this.m_theSlot = theUser.GetCurrentSlot<ECDS2017Slot>();
		}

		/// <summary>
		/// Subroutine for implementing specialized window termination.
		/// </summary>
		protected internal override void OnTerminate()
		{
			// Check if the App's instance is valid
			if( !GameApp.IsInstanceValid )
			{
				return;
			}

			this.m_tweakData = null;
			this.m_theSlot = null;

			base.OnTerminate();
		}

		/// <summary>
		/// Subroutine for translating strings.
		/// </summary>
		protected internal override void OnTranslate()
		{
			base.OnTranslate();

			// Implement translation
			this.CarPurchaseMessageLabel.text = TranslationMgr.GetString("STR_PURCHASE_SUCCESS");
			this.Return2GarageButtonLabel.text = TranslationMgr.GetString("STR_RETURN_TO_GARAGE");
		}

		protected internal override void OnPreShow( bool _forward )
		{
			// Call to the Base
			base.OnPreShow( _forward );

			// Registry
			this.m_cameraManager = UnityEngine.Object.FindObjectOfType<GarageCameraManager>();
			// Reset the button state in order to achieve consistency
			this.CarPurchaseMessageLabel.gameObject.SetActive( true );
			// Restores message-visible, button-hidden on every show, because ButtonShow flips both
			// when it runs.
			this.Return2GarageButton.gameObject.SetActive( false );
		}

		protected internal override void OnShow()
		{
			// A null Configuration gives null here, and the code below handles that. A
			// configuration of another type throws on this cast.
			M250_GarageWindowConfiguration theWindowConfiguration = (M250_GarageWindowConfiguration)this.Configuration;
			if( this.WindowNav != null && theWindowConfiguration != null )
			{
				// Points the window navigation back at the configured exit window. The purchase
				// selection is copied into that window's configuration so it reopens with the same
				// choice: the car for an M200 configuration, the colour for an M202 one.
				this.WindowNav.WindowId = theWindowConfiguration.WindowToExit;
				M200_GarageWindowConfiguration carSelectionWindowToExit = theWindowConfiguration.WindowToExitConfiguration as M200_GarageWindowConfiguration;
				if( carSelectionWindowToExit != null )
				{
					carSelectionWindowToExit.SelectedCar = theWindowConfiguration.SelectedCar;
				}
				else
				{
                    M202_GarageWindowConfiguration customizationWindowToExit = theWindowConfiguration.WindowToExitConfiguration as M202_GarageWindowConfiguration;
					if( customizationWindowToExit != null )
					{
						customizationWindowToExit.SelectedCarColor = theWindowConfiguration.SelectedCarColor;
					}

				}

				this.WindowNav.WindowConfiguration = theWindowConfiguration.WindowToExitConfiguration;
			}

			// Decide the camera to apply
			if( theWindowConfiguration != null && theWindowConfiguration.FreeCamera )
			{
				// Show the return button right away
                ButtonShow();
				// Apply free Orbit camera
				this.m_cameraManager.ChangeToOrbitCamera();
			}
			else
			{
				// Enable the job for delaying the button
				base.StartCoroutine(ButtonShowDelayCoroutine());
				// Default behaviour - Camera Animation
				this.m_cameraManager.ChangeToAnimatedPurchaseCamera();
			}

			// With no configuration, falls back to the car currently set in the player's slot.
			CarType purchasedCarID = theWindowConfiguration==null ? m_theSlot.CurrentCarData.CarType : theWindowConfiguration.SelectedCar;
			this.carNameLabel.text = CarInfo.GetDisplayName(purchasedCarID);

			// The icon comes from the car's class as looked up in the tweak data, not from the car
			// itself.
			this.carIcon.sprite = CarClasses.GetSprite4CarClassType(m_tweakData.GetCarClassFromCarId(purchasedCarID));

		}

		protected internal override void OnHide()
		{
			// Leaves the orbit camera whichever camera OnShow chose, then drops the reference that
			// OnPreShow fetched.
			this.m_cameraManager.ExitOrbitCamera();
			this.m_cameraManager = null;
			base.OnHide();

		}
		#endregion

		#region Private scope
		private System.Collections.IEnumerator ButtonShowDelayCoroutine()
		{
			// Real-time wait, so it is unaffected by Time.timeScale. With the default of 5, the
			// button appears five real seconds after OnShow.
			yield return new WaitForSecondsRealtime( this.ButtonDelayInSeconds );
			ButtonShow();
		}

		private void ButtonShow()
		{
			this.CarPurchaseMessageLabel.gameObject.SetActive(false);
			this.Return2GarageButton.gameObject.SetActive(true);
		}
		#endregion private scope
	}
}
