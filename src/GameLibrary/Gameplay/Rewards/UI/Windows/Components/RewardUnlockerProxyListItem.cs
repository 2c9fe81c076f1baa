/*
 * Row variant of the reward unlocker view, used inside RewardUnlockerProxyList. It keeps the same
 * button logic, time-event subscription and redraw rules. After a free claim it clears itself and
 * asks its owning list to refresh. It can also match filter text against the unlocker's runtime
 * type name.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using TMPro;

using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.UI.Windows.Utils;

using GameLibrary.Core.UI.Windows;

using GameLibrary.OnLine.Time.Utils;
using GameLibrary.OnLine.Time.Addons;

using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;

namespace GameLibrary.Gameplay.Rewards.UI.Windows.Components
{
  public class RewardUnlockerProxyListItem : ProxyListItem<RewardUnlocker>
  {
    public TMP_Text   CountDownTimerLabel   ;
    public TMP_Text   HardCurrencyLabel     ;
    public Button     ClaimReadyButton      ;
    public Button     PayHardCurrencyButton ;
    public Button     VideoSkipButton       ;

    public string     VideoSkipToken;
    public Button     VideoX2Button         ;

    public string     VideoX2Token          ;

    

    /// <summary>
    /// Set by SetDataImpl. UpdateUIState and the video handlers use it without a null check, so
    /// SetDataImpl must run first.
    /// </summary>
    private RewardAddonUserData     m_theUserData   ;
    private TimeManagerBackendAddon m_theTimeAddon  ;

    //Base
    protected override void DoTranslateImpl() { }


    #region Behaviour
    public virtual void FreeClaimClick()
    {
      if (Item != null && Item.CanBeClaim)
      {
        if (m_theUserData != null && m_theUserData.ClaimRewardFromUnlocker(Item))
        {
          // The row is cleared and the owning list is asked to Refresh, rather than only this row
          // redrawing.
          SetData(m_owner, null);
          m_owner.Refresh();
        }
      }
    }

    public void VideoClaimX2Click()
    {
      if (Item != null && Item.CanBeClaim)
      {
        // Items that already give double quantity claim directly, without another video.
        if (Item.ShouldGiveDoubleQuantity)
        {
          FreeClaimClick();
        }
        else if (Item.CanUseVideos)
        {
          // Video consumption and the claim happen only in the completion callback. A true return
          // only redraws this row.
          if (Item.WatchVideo(true, VideoX2Token, delegate () {
            m_theUserData.ConsumeDailyVideo();
            FreeClaimClick();
          }))
          {
            UpdateUIState();
          }
        }
      }
    }

    public void VideoSkipTimeClick()
    {
      if (Item != null && !Item.CanBeClaim)
      {
        if (Item.CanUseVideos)
        {
          // The daily video is consumed as soon as WatchVideo returns true, and the callback only
          // redraws.
          if (Item.WatchVideo(false, VideoSkipToken, delegate() { UpdateUIState(); }))
          {
            m_theUserData.ConsumeDailyVideo();
          }
        }
      }
    }

    public void HardCurrencyClaim()
    {
      if (Item != null && Item.CanUseHardCurrency)
      {
        if (Item.PayWithHardCurrency())
        {
          UpdateUIState();
        }
      }
    }
    #endregion

    #region UI State Methods
    //override
    protected override void SetDataImpl()
    {
      if (Singleton<GameApp>.IsInstanceValid)
      {
        GameApp app = Singleton<GameApp>.Instance;
        m_theTimeAddon = app.GetAddon<IBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN) as TimeManagerBackendAddon;

        // Removing and then adding keeps a single subscription across repeated SetData calls.
        if (m_theTimeAddon != null)
        {
          ((OnLine.Time.Addons.Config.TimeManagerBackendAddonConfig)m_theTimeAddon.AddonConfig).OnTimeReceivedEvent.RemoveListener(OnTimeReceivedEventHandler);
          ((OnLine.Time.Addons.Config.TimeManagerBackendAddonConfig)m_theTimeAddon.AddonConfig).OnTimeReceivedEvent.AddListener(OnTimeReceivedEventHandler);
        }

        m_theUserData = app.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN) as RewardAddonUserData;
      }
      UpdateUIState();
    }

    protected virtual void OnDestroy()
    {
      // Unsubscribes so the time event stops reaching this destroyed row.
      if (m_theTimeAddon != null)
      {
        ((OnLine.Time.Addons.Config.TimeManagerBackendAddonConfig)m_theTimeAddon.AddonConfig).OnTimeReceivedEvent.RemoveListener(OnTimeReceivedEventHandler);
      }
    }

    protected override bool WillBeFiltered(string _text)
    {
      // A case-insensitive substring test on the runtime type name. For example, filter "gacha"
      // matches GachaUnlocker. Item must be non-null.
      return Item.GetType().Name.ToLower().Contains(_text.ToLower());
    }

    //virtual
    protected virtual void UpdateUIState()
    {
      // Hidden first, so a null item ends with the timer hidden.
      CountDownTimerLabel.gameObject.SetActive(false);

      if (Item == null)
        return;

      if (Item.CanBeClaim)
      {
        // Connectivity is sampled only when the button switches on, not on later redraws while it
        // stays active.
        if (!ClaimReadyButton.gameObject.activeSelf)
        {
          ClaimReadyButton.gameObject.SetActive(true);
          ClaimReadyButton.interactable = CheckInternetConnection();
        }


        if ((Item.Reward.UnLockedWith & RewardItem.UnlockType.VIDEO_DOUBLE_MULTIPLIER) != 0)
        {
          VideoX2Button.gameObject.SetActive(true);
          // Needs both a remaining daily video and a reachable network.
          VideoX2Button.interactable = m_theUserData.CanUseDailyVideo && CheckInternetConnection();
        }

        CountDownTimerLabel.text = "READY!";
        CountDownTimerLabel.gameObject.SetActive(true);

        PayHardCurrencyButton.gameObject.SetActive(false);
        VideoSkipButton.gameObject.SetActive(false);

      }
      else
      {
        if ((Item.Reward.UnLockedWith & RewardItem.UnlockType.HARD_CURRENCY) != 0)
        {
          // Same one-time interactability check as the claim button.
          if (!PayHardCurrencyButton.gameObject.activeSelf)
          {
            PayHardCurrencyButton.gameObject.SetActive(true);
            PayHardCurrencyButton.interactable = CheckInternetConnection();
          }

          // N0 gives group separators without decimals. For example, 1500 shows as 1,500 in an
          // en-US culture.
          HardCurrencyLabel.text = Item.RequiredHardCurrency2Unlock.ToString("N0");
        }

        if ((Item.Reward.UnLockedWith & RewardItem.UnlockType.VIDEO_SKIP_TIME) != 0)
        {
          VideoSkipButton.gameObject.SetActive(true);
          VideoSkipButton.interactable = m_theUserData.CanUseDailyVideo && CheckInternetConnection();
        }

        CountDownTimerLabel.text = TimeUtils.GetDisplayTime(Item.Time2Display, false);
        CountDownTimerLabel.gameObject.SetActive(true);

        ClaimReadyButton.gameObject.SetActive(false);
        // The claim-only buttons are hidden while the countdown is running.
        VideoX2Button.gameObject.SetActive(false);
      }
    }
    #endregion

    #region Receiver
    void OnTimeReceivedEventHandler(bool _isUpdated, DateTime _serverTime)
    {
      // A claimable item needs no further time updates, so the handler removes itself until
      // SetDataImpl runs again. The redraw happens either way.
      if (_isUpdated && Item != null && Item.CanBeClaim)
      {
        ((OnLine.Time.Addons.Config.TimeManagerBackendAddonConfig)m_theTimeAddon.AddonConfig).OnTimeReceivedEvent.RemoveListener(OnTimeReceivedEventHandler);
      }

      UpdateUIState();
    }

    //online
    private bool CheckInternetConnection()
    {
      // Any reachability other than NotReachable, whether carrier or local network, counts as
      // connected.
      return Application.internetReachability != NetworkReachability.NotReachable;
    }
    #endregion
  }
}
