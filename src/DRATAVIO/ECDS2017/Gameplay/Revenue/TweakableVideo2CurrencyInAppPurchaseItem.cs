/*
 * Rewarded-video store items that grant a currency pack after the player watches an incentivized
 * ad. GivePurchaseImpl only starts the ad: it subscribes three handlers to the events of the ad
 * addon's config, keeps that config in m_cfg, and asks the addon to show the ad named by
 * VideoToken. Currency is earned later in the reward handler, which also requests a save and
 * raises the in-app success event. The listeners are removed on a reward callback, when no ad can
 * be shown, or two seconds after the ad requests unmuting.
 */
namespace DRATAVIO.ECDS2017.Gameplay.Revenue
{
  using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
  using DRATAVIO.ECDS2017.Gameplay.Tweaks;
  using GameLibrary.Core.App;
  using GameLibrary.Core.SaveGame.Data;
  using GameLibrary.Core.Utils;
  using GameLibrary.Core.Utils.CustomYields;
  using GameLibrary.Gameplay.Tweaks.Addons;
  using GameLibrary.Revenue.Ads.IronSource.Addons;
  using GameLibrary.Revenue.Ads.IronSource.Addons.Config;
  using GameLibrary.Revenue.IAP.Addons;
  using GameLibrary.Revenue.IAP.Addons.Config;
  using GameLibrary.Revenue.IAP.Addons.Data;
  using UnityEngine;

  public abstract class TweakableVideo2CurrencyInAppPurchaseItem : InAppPurchaseItem
  {
    /// <summary>
    /// Passed to RequestShowIncentivizedAd to pick the ad to show.
    /// </summary>
    public string VideoToken;

    public Sprite Icon;

    public Sprite Image;

    public Sprite PurchaseWithIcon;

    /// <summary>
    /// Config whose events currently hold this item's handlers; null means none are registered.
    /// </summary>
    private IronSourceRevenueAdsAddonConfig m_cfg;

    public override bool PurchaseWithRealMoney { get { return false; } }

    public override string QuantityDisplay { get { return this.Quantity.ToString("N0"); } }

    protected abstract string GetCurrencyToken { get; }

    protected abstract uint Quantity { get; }

    public override bool ShowNotifications { get { return false; } }

    public override bool GivePurchaseImpl()
    {
      if (!Singleton<GameApp>.IsInstanceValid)
      {
        return false;
      }
      var addon = this.RegisterEvents();
      // True here only means that an ad was requested; the reward arrives later through the event
      // handlers.
      if (addon != null && addon.RequestShowIncentivizedAd(this.VideoToken))
      {
        return true;
      }
      // When there is no addon or the request fails, the same cleanup as for a missing ad runs, so
      // no listeners are left behind.
      this.OnIncentivizedAdNothing2ShowEventHandler("Client Side");
      return false;
    }

    protected ECDS2017TweaksData GetTweakData()
    {
      var backendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;
      if (backendAddon != null) return backendAddon.Data as ECDS2017TweaksData;
      return null;
    }

    private RevenueInAppBackendAddonConfig GetRevenueInAppBackendAddonConfig()
    {
      var backendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(RevenueInAppBackendAddon.ADDON_TOKEN) as RevenueInAppBackendAddon;
      if (backendAddon != null) return backendAddon.AddonConfig as RevenueInAppBackendAddonConfig;
      return null;
    }

    private void OnIncentivizedAdShouldGiveRewardEventHandler(bool _giveReward, string _adTag)
    {
      // Listeners are removed before granting, so a second reward event from this config cannot
      // credit the wallet twice for the same request.
      this.UnregisterEvents(false);
      if (_giveReward)
      {
        var app = Singleton<GameApp>.Instance;
        if (app.UserMgr.GetCurrentUser.Wallet.EarnOfCurrency(this.GetCurrencyToken, this.Quantity))
        {
          // The save is requested only when the wallet accepted the earn, and a false _giveReward
          // grants nothing at all.
          app.RequestSaveGame(null);
          var rbcfg = this.GetRevenueInAppBackendAddonConfig();
          if (rbcfg != null)
          {
            rbcfg.OnInAppPurchaseSuccessEvent.Invoke(this);
          }
        }
      }
    }

    private void OnIncentivizedAdNothing2ShowEventHandler(string _adTag)
    {
      this.UnregisterEvents(false);
    }

    private void OnIncentivizedAdAudioMuteRequestEventHandler(bool _shouldMute, string _adTag)
    {
      // Only an unmute request starts cleanup, and that cleanup is deferred rather than immediate.
      if (!_shouldMute)
      {
        this.UnregisterEvents(true);
      }
    }

    private IronSourceRevenueAdsAddon RegisterEvents()
    {
      // Drops any listeners left over from an earlier request, so each handler is subscribed once.
      this.UnregisterEvents(false);
      var addon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Revenue.Ads.Addons.Interfaces.IRevenueAdsAddon>(
          GameLibrary.Revenue.Ads.IronSource.Addons.IronSourceBackendAddon.ADDON_TOKEN) as IronSourceRevenueAdsAddon;

      if(addon == null)
      {
        return null;
      }

      // Hard cast: the addon's config must be an IronSourceRevenueAdsAddonConfig.
      this.m_cfg = (IronSourceRevenueAdsAddonConfig)addon.AddonConfig;

      this.m_cfg.OnIncentivizedAdShouldGiveRewardEvent.AddListener(
          this.OnIncentivizedAdShouldGiveRewardEventHandler);

      this.m_cfg.OnIncentivizedAdNothing2ShowEvent.AddListener(
          this.OnIncentivizedAdNothing2ShowEventHandler);

      this.m_cfg.OnIncentivizedAdAudioMuteRequestEvent.AddListener(
          this.OnIncentivizedAdAudioMuteRequestEventHandler);

      return addon;
    }

    private void UnregisterEvents(bool _onCoroutine)
    {

      if (this.m_cfg != null)
      {
        if (_onCoroutine)
        {
          // The coroutine runs on the GameApp instance, and m_cfg stays set until the delayed call
          // removes the listeners.
          Singleton<GameApp>.Instance.StartCoroutine(this.UnregisterEventsCallback());
        }
        else
        {
          this.m_cfg.OnIncentivizedAdAudioMuteRequestEvent.RemoveListener(
            this.OnIncentivizedAdAudioMuteRequestEventHandler);

          this.m_cfg.OnIncentivizedAdNothing2ShowEvent.RemoveListener(
              this.OnIncentivizedAdNothing2ShowEventHandler);

          this.m_cfg.OnIncentivizedAdShouldGiveRewardEvent.RemoveListener(
              this.OnIncentivizedAdShouldGiveRewardEventHandler);

          // Clearing m_cfg turns later calls into no-ops until RegisterEvents runs again.
          this.m_cfg = null;
        }
      }
    }

    private System.Collections.IEnumerator UnregisterEventsCallback()
    {
      // During this two-second wait the handlers stay subscribed, so events that arrive in that
      // window still reach them.
      yield return new Wait4SecondsRealtime(2f);
      this.UnregisterEvents(false);
      yield break;
    }
  }

  [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Revenue/InApp/Purchases/Video 2 Hard Currency")]
  public sealed class TweakableVideo2HardCurrencyInAppPurchaseItem : TweakableVideo2CurrencyInAppPurchaseItem
  {
    public PackHardCurrencyType PackId;

    protected override string GetCurrencyToken { get { return "Hard"; } }

    protected override uint Quantity
    {
      get
      {
        var tweaksData = this.GetTweakData();
        return (tweaksData == null) ? 0 : tweaksData.GetStoreCurrencyItem4Pack(this.PackId).Amount;
      }
    }
  }

  [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Revenue/InApp/Purchases/Video 2 Soft Currency")]
  public sealed class TweakableVideo2SoftCurrencyInAppPurchaseItem : TweakableVideo2CurrencyInAppPurchaseItem
  {
    public PackSoftCurrencyType PackId;

    protected override string GetCurrencyToken { get { return "Soft"; } }

    protected override uint Quantity
    {
      get
      {
        var tweaksData = this.GetTweakData();
        // The pack amount comes from tweak data, or 0 when tweak data is missing.
        return (tweaksData == null) ? 0 : tweaksData.GetStoreCurrencyItem4Pack(this.PackId).Amount;
      }
    }
  }
}
