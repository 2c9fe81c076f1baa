/*
 * Connects this game's logic to the app's addons. Initialize subscribes to game start events and
 * to the in-app purchase, online time, ads and tweaks addon configs, keeping each config in a
 * field. Terminate removes these subscriptions in reverse order and clears the fields. The wallet
 * is hooked only when a game starts or loads, and a shortage of currency opens a purchase or error
 * window. Purchase results, lost online time and empty ad inventory open windows, and ad audio
 * requests mute or unmute all sound. When the tweaks have loaded, it asks the app to load a saved
 * game or to start a new one.
 */
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.Utils;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.Addons.Interfaces;
using UnityEngine;
using GameLibrary.Core.Logic;
using GameLibrary.Revenue.IAP.Addons;
using GameLibrary.Revenue.IAP.Addons.Data;
using GameLibrary.Revenue.IAP.Addons.Config;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.Addons.Config;
using GameLibrary.Revenue.Ads.Addons.Interfaces;
using GameLibrary.Revenue.Ads.IronSource.Addons;
using GameLibrary.Revenue.Ads.Addons.Config;
using GameLibrary.Revenue.Ads.Addons;
using UnityEngine.Purchasing;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Windows;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.Gameplay.Tweaks.Addons.Config;

namespace DRATAVIO.ECDS2017.Logic
{
	public class ECDS2017GameManager : GameManager
	{
		/// <summary>
		/// Both managers are set only when the UI addon is found, and every window navigation below
		/// uses m_windowMgr directly.
		/// </summary>
		private TranslationManager m_theTranslationMgr;
		private WindowManager m_windowMgr;

		private RevenueInAppBackendAddonConfig m_theInAppAddonCfg;
		/// <summary>
		/// Assigned when a game starts or loads, not in Initialize, because it belongs to the
		/// current user.
		/// </summary>
		private ECDS2017Wallet m_theWallet;
		private TimeManagerBackendAddonConfig m_theTimeAddonCfg;
		private RevenueAdsAddonConfig m_theAdsAddonCfg;
		private TweaksBackendAddonConfig m_tweaksCfg;

		#region implementation of GameManager

		public override void Initialize(GameApp _theApp)
		{
			_theApp.OnGameNewEvent.AddListener(OnGameNewEventHandler);
			_theApp.OnGameLoadedEvent.AddListener(OnGameLoadedEventHandler);

			//Setup UI
			UIBackendAddon _addonUI = _theApp.GetAddon<IBackendAddon>(UIBackendAddon.ADDON_TOKEN) as UIBackendAddon;
			if (_addonUI != null)
			{
				m_theTranslationMgr = _addonUI.TranslationMgr;
				m_windowMgr = _addonUI.WindowManager;
			}

			//Setup Revenue In App backend addon config
			RevenueInAppBackendAddon _inappCfg = _theApp.GetAddon<IBackendAddon>(RevenueInAppBackendAddon.ADDON_TOKEN) as RevenueInAppBackendAddon;
			if (_inappCfg != null)
			{
				m_theInAppAddonCfg = _inappCfg.AddonConfig as RevenueInAppBackendAddonConfig;
				m_theInAppAddonCfg.OnInAppPurchaseSuccessEvent.AddListener(OnInAppPurchaseEventHandler);
				m_theInAppAddonCfg.OnInAppPurchasePendingEvent.AddListener(OnInAppPurchasePendingEventHandler);
				m_theInAppAddonCfg.OnInAppPurchaseFailEvent.AddListener(OnInAppPurchaseFailEventHandler);
			}

			//Setup Time Manager backend addon config
			TimeManagerBackendAddon _timeAddon = _theApp.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;
			if (_timeAddon != null)
			{
				m_theTimeAddonCfg = _timeAddon.AddonConfig as TimeManagerBackendAddonConfig;
				m_theTimeAddonCfg.OnNoReachableOnlineTimeEvent.AddListener(OnNoReachableOnlineTimeEventHandler);
				m_theTimeAddonCfg.OnReachableOnlineTimeEvent.AddListener(OnReachableOnlineTimeEventHandler);
			}

			//Setup Revenue Ads backend addon config
			
				IronSourceRevenueAdsAddon _adsAddon = (IronSourceRevenueAdsAddon)_theApp.GetAddon<IRevenueAdsAddon>(IronSourceBackendAddon.ADDON_TOKEN);
				if(_adsAddon != null)
				{
					m_theAdsAddonCfg = _adsAddon.AddonConfig as RevenueAdsAddonConfig;
					m_theAdsAddonCfg.OnIncentivizedAdNothing2ShowEvent.AddListener(OnIncentivizedAdNothing2ShowEventHandler);
					m_theAdsAddonCfg.OnIncentivizedAdAudioMuteRequestEvent.AddListener(OnIncentivizedAdAudioMuteRequestEventHandler);
					m_theAdsAddonCfg.OnInterstitialAdAudioMuteRequestEvent.AddListener(OnInterstitialAdAudioMuteRequestEventHandler);
					m_theAdsAddonCfg.OnVideoAdAudioMuteRequestEvent.AddListener(OnVideoAdAudioMuteRequestEventHandler);
				}
			//Setup tweak parameters config
			TweaksBackendAddon _tweakAddon = _theApp.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
			if (_tweakAddon != null)
			{
				m_tweaksCfg = _tweakAddon.AddonConfig as TweaksBackendAddonConfig;
				// Tweaks already loaded: the handler runs now, and the field is cleared so
				// Terminate does not remove a listener that was never added. This step comes last,
				// so every subscription above, including the game start events, is in place before
				// a load or new game is requested.
				if(_tweakAddon.Data != null)
				{
					OnTweaksLoadedEventHandler();
					m_tweaksCfg = null;
				}
				else
				{
					m_tweaksCfg.OnTweaksLoadedEvent.AddListener(OnTweaksLoadedEventHandler);
				}
			}
		}

		public override void Terminate(GameApp _theApp)
		{
			//Remove tweaks config
			if(m_tweaksCfg != null)
			{
				// Each block below only runs if its field was set, and it clears the field
				// afterwards, so a repeated Terminate skips them.
				m_tweaksCfg.OnTweaksLoadedEvent.RemoveListener(OnTweaksLoadedEventHandler);
				m_tweaksCfg = null;
			}

			//Revert Revenu Ads backend addon config
			if (m_theAdsAddonCfg != null)
			{
				m_theAdsAddonCfg.OnVideoAdAudioMuteRequestEvent.RemoveListener(OnVideoAdAudioMuteRequestEventHandler);
				m_theAdsAddonCfg.OnInterstitialAdAudioMuteRequestEvent.RemoveListener(OnInterstitialAdAudioMuteRequestEventHandler);
				m_theAdsAddonCfg.OnIncentivizedAdAudioMuteRequestEvent.RemoveListener(OnIncentivizedAdAudioMuteRequestEventHandler);
				m_theAdsAddonCfg.OnIncentivizedAdNothing2ShowEvent.RemoveListener(OnIncentivizedAdNothing2ShowEventHandler);
				m_theAdsAddonCfg = null;
			}

			//Revert Time Manager backend addon config
			if (m_theTimeAddonCfg != null)
			{
				m_theTimeAddonCfg.OnReachableOnlineTimeEvent.RemoveListener(OnReachableOnlineTimeEventHandler);
				m_theTimeAddonCfg.OnNoReachableOnlineTimeEvent.RemoveListener(OnNoReachableOnlineTimeEventHandler);
				m_theTimeAddonCfg = null;
			}

			//Revert Revenue In App backend addon config
			if (m_theInAppAddonCfg != null)
			{
				m_theInAppAddonCfg.OnInAppPurchaseFailEvent.RemoveListener(OnInAppPurchaseFailEventHandler);
				m_theInAppAddonCfg.OnInAppPurchasePendingEvent.RemoveListener(OnInAppPurchasePendingEventHandler);
				m_theInAppAddonCfg.OnInAppPurchaseSuccessEvent.RemoveListener(OnInAppPurchaseEventHandler);
				m_theInAppAddonCfg = null;
			}

			// Revert wallet
			if (m_theWallet != null)
			{
				m_theWallet.OnShortOnCurrencyEvent.RemoveListener(OnShortOnCurrencyEventHandler);
				m_theWallet = null;
			}

			_theApp.OnGameLoadedEvent.RemoveListener(OnGameLoadedEventHandler);
			_theApp.OnGameNewEvent.RemoveListener(OnGameNewEventHandler);

			m_windowMgr = null;
		}

		internal override void OnHacked()
		{
			// Sending this analytics action is the only response to OnHacked.
			var _theAnalyticsAction = new DRATAVIO.ECDS2017.Analytics.Data.HackerAnalyticsAction();
			_theAnalyticsAction.Send();
		}

		#endregion

		private void OnShortOnCurrencyEventHandler(string _currencyName, uint _requiredAmount)
		{
			// Only the exact names "Hard" and "Soft" map to a price type, and any other name maps
			// to INVALID.
			Gameplay.Common.Enums.PriceType _price = _currencyName == "Hard" ? Gameplay.Common.Enums.PriceType.HARD :
					_currencyName == "Soft" ? Gameplay.Common.Enums.PriceType.SOFT : Gameplay.Common.Enums.PriceType.INVALID;

			if(_price != Gameplay.Common.Enums.PriceType.INVALID)
			{
				// For example, being short 500 "Soft" opens P302 with SOFT and 500.
				P302_PurchaseWindowConfiguration _params = ScriptableObject.CreateInstance<P302_PurchaseWindowConfiguration>();
				_params.CurrencyType = _price;
				_params.RequiredAmount = _requiredAmount;
				m_windowMgr.NavigateTo(WindowId.P302_Purchase, _params, true, NavigationActionPriority.ExecuteIfReady);
			}
			else if (_currencyName == "Upgrade Point Brake" || _currencyName == "Upgrade Point Handling" || _currencyName == "Upgrade Point Power")
			{
				Show_P402_Error_NotEnoughUpgradePoints();
			}
			else
			{
				Show_P401_Error_NotEnoughBlueprints();
			}
		}

		private void OnGameNewEventHandler()
		{
			// The cast gives null if the wallet is not an ECDS2017Wallet, and then no shortage
			// handler is added.
			m_theWallet = GameApp.Instance.UserMgr.GetCurrentUser.Wallet as ECDS2017Wallet;
			if(m_theWallet != null)
				m_theWallet.OnShortOnCurrencyEvent.AddListener(OnShortOnCurrencyEventHandler);
		}

		private void OnGameLoadedEventHandler(bool _success)
		{
			// A failed load leaves the wallet unhooked.
			if (_success)
				OnGameNewEventHandler();
		}

		private void OnInAppPurchaseEventHandler(InAppPurchaseItem _item)
		{
			// A successful purchase opens P200 with the bought item.
			P200_PurchaseWindowConfiguration _params = ScriptableObject.CreateInstance<P200_PurchaseWindowConfiguration>();
			_params.Item = _item;
			m_windowMgr.NavigateTo(WindowId.P200_Purchase, _params, false, NavigationActionPriority.ExecuteIfReady);
		}

		/// <summary>
		/// A pending purchase opens no window.
		/// </summary>
		private void OnInAppPurchasePendingEventHandler(InAppPurchaseItem _item)
		{
		}

		private void OnInAppPurchaseFailEventHandler(InAppPurchaseItem _item, PurchaseFailureReason _error)
		{
			// A failed purchase opens P404 with the item and the failure reason.
			P404_PurchaseWindowConfiguration _params = ScriptableObject.CreateInstance<P404_PurchaseWindowConfiguration>();
			_params.Item = _item;
			_params.Error = _error;
			m_windowMgr.NavigateTo(WindowId.P404_Purchase, _params, false, NavigationActionPriority.ExecuteIfReady);
		}

		private void OnNoReachableOnlineTimeEventHandler()
		{
			Show_P400_Error_NoInternet();
		}

		private static void OnReachableOnlineTimeEventHandler()
		{
			RevenueAdsAddon _revenueAds = GameApp.Instance.GetAddon<IRevenueAdsAddon>(IronSourceBackendAddon.ADDON_TOKEN) as RevenueAdsAddon;
			if (_revenueAds == null)
				return;
		}

		private void OnIncentivizedAdNothing2ShowEventHandler(string _adTag)
		{
			Show_P403_Error_NoVideoAvailable();
		}

		/// <summary>
		/// The incentivized, interstitial and video ad handlers all share SoundMute and ignore the
		/// ad tag.
		/// </summary>
		private static void OnIncentivizedAdAudioMuteRequestEventHandler(bool _shouldMute, string _adTag)
		{
			SoundMute(_shouldMute);
		}

		private static void OnInterstitialAdAudioMuteRequestEventHandler(bool _shouldMute, string _adTag)
		{
			SoundMute(_shouldMute);
		}

		private static void OnVideoAdAudioMuteRequestEventHandler(bool _shouldMute, string _adTag)
		{
			SoundMute(_shouldMute);
		}

		private void Show_P400_Error_NoInternet()
		{
			m_windowMgr.NavigateTo(WindowId.P400_Error, null, false, NavigationActionPriority.ExecuteIfReady);
		}

		private void Show_P401_Error_NotEnoughBlueprints()
		{
			m_windowMgr.NavigateTo(WindowId.P401_Error, null, false, NavigationActionPriority.ExecuteIfReady);
		}

		private void Show_P402_Error_NotEnoughUpgradePoints()
		{
			m_windowMgr.NavigateTo(WindowId.P402_Error, null, false, NavigationActionPriority.ExecuteIfReady);
		}

		private void Show_P403_Error_NoVideoAvailable()
		{
			m_windowMgr.NavigateTo(WindowId.P403_Error, null, false, NavigationActionPriority.ExecuteIfReady);
		}

		private static void SoundMute(bool _shouldMute)
		{
			// true mutes all audio through ManagerAudio, and false unmutes it.
			if (_shouldMute)
				Audio.ManagerAudio.ManagerAudio.Instance.MuteAll();
			else
				Audio.ManagerAudio.ManagerAudio.Instance.UnMuteAll();
		}

		private static void OnTweaksLoadedEventHandler()
		{
			// Without a valid app nothing happens. Otherwise the app loads the saved game when
			// CanLoadGame allows it, or else starts a new game.
			if (Singleton<GameApp>.IsInstanceValid)
			{
				GameApp _app = Singleton<GameApp>.Instance; 
				if (_app.CanLoadGame)
					_app.RequestLoadGame();
				else
					_app.RequestNewGame();
			}
		}
	}
}
