namespace DRATAVIO.ECDS2017.UI.Windows
{
	using DRATAVIO.ECDS2017.Analytics.Data;
	using DRATAVIO.ECDS2017.GarageCameraSystem;
	using GameLibrary.Core.Addons.Interfaces;
	using GameLibrary.Core.App;
	using GameLibrary.Core.UI.Localization;
	using GameLibrary.Core.UI.Windows.Controller;
	using GameLibrary.Core.Utils;
	using GameLibrary.Gameplay.Rewards.Addons;
	using GameLibrary.Gameplay.Rewards.Addons.Data;
    using GameLibrary.Gameplay.Rewards.SaveGame.Data;
    using GameLibrary.Revenue.Ads.Addons.Interfaces;
	using System;
	using TMPro;
	using UnityEngine;
	using UnityEngine.UI;

	/// <summary>
	/// M300 - Rewards Window ViewController class.
	/// </summary>
	/// <seealso cref="DRATAVIO.ECDS2017.UI.Windows.ECDS2017NavigationWindowViewController" />
	public class M300_RewardsWindowViewController : ECDS2017NavigationWindowViewController
	{
		/// <summary>
		/// Rewards window hosting a gacha claim panel and a chest inventory panel. Either panel may
		/// be left unassigned and is then skipped.
		/// </summary>
		public M300_GachaClaimController gachaClaimPanel;
		public M300_ChestRewardsInventoryController inventoryClaimPanel;

		private RewardBackendAddon m_theRewardAddon;
		private RewardAddonUserData m_theRewardAddonUserData;

        protected internal override void DynamicConfigure()
		{
			base.DynamicConfigure();

			// Apply free Orbit camera - CAMERA Changes
			GarageCameraManager cameraManager = UnityEngine.Object.FindObjectOfType<GarageCameraManager>();
			// Without a camera manager in the scene, the camera change is skipped.
			if( cameraManager != null )
			{
				cameraManager.ChangeToZoneSelectionCamera();
			}

			// Panels are configured after base.DynamicConfigure has run.
			if( this.gachaClaimPanel != null )
			{
				this.gachaClaimPanel.DynamicConfigure();
			}
			if( this.inventoryClaimPanel != null )
			{
				this.inventoryClaimPanel.DynamicConfigure();
			}
		}

		/// <summary>
		/// Subroutine for translating strings.
		/// </summary>
		protected internal override void OnTranslate()
		{
			base.OnTranslate();
		}

		#region Implementation BaseWindowViewController

		/// <summary>
		/// Subroutine for implementing specialized window initialization.
		/// </summary>
		protected internal override void OnInitialize()
		{
			base.OnInitialize();

			// Check if the App's instance is valid
			if( !GameApp.IsInstanceValid )
			{
				// Without a valid app, neither the reward data nor the panels are initialized.
				return;
			}

			// Retrieve the Rewards Backend from the App
			this.m_theRewardAddon = GameApp.Instance.GetAddon<IBackendAddon>(RewardBackendAddon.ADDON_TOKEN) as RewardBackendAddon;

			// Retrieve the Reward UserAddonData from the App
			this.m_theRewardAddonUserData = (RewardAddonUserData)GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN);

			// Call initialize on each panel
			if( this.gachaClaimPanel != null )
			{
				this.gachaClaimPanel.Initialize( WindowMgr );
			}
			if( this.inventoryClaimPanel != null )
			{
				// The inventory panel keeps these references for its later DynamicConfigure calls.
				this.inventoryClaimPanel.Initialize( this.m_theRewardAddonUserData, this.m_theRewardAddon, WindowMgr);
			}
		}

		/// <summary>
		/// Subroutine for implementing specialized window termination.
		/// </summary>
		protected internal override void OnTerminate()
		{
			base.OnTerminate();
		}
		#endregion

		/// <summary>
		/// Asks every registered ads addon to fetch a banner using this window's banner position
		/// and token.
		/// </summary>
		protected void RequestFetchBanner()
		{
			// Request banner
			var iRevenueAdsAddons = GameApp.Instance.GetAddons<IRevenueAdsAddon>();
			foreach( IRevenueAdsAddon adsAddon in iRevenueAdsAddons )
			{
				adsAddon.RequestFetchBannerAd( this.BannerPosition, this.BannerToken );
			}
		}
		
		protected internal override void OnShow()
		{
			base.OnShow();
		}

		protected internal override void OnHide()
		{
			base.OnHide();
		}
	}
}
