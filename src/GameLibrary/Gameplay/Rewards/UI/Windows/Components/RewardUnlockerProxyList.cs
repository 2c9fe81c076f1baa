/*
 * Lists the current user's reward unlocker slots in a single-selection UI list. A private cache
 * reads the slot array straight from the user's reward data, counts items as duplicates only when
 * they are the same object, and refuses removal. Each row's component is
 * RewardUnlockerProxyListItem.
 */
using System;

using UnityEngine;

using GameLibrary.Core.App;

using GameLibrary.Core.Utils;
using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Utils;

using GameLibrary.Core.UI.Windows.Utils;

using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;

namespace GameLibrary.Gameplay.Rewards.UI.Windows.Components
{
  public class RewardUnlockerProxyList : ProxySelectableList<RewardUnlocker>
  {
    #region Nested Classes
    private sealed class CachedRewardUnlockerList : CacheList<RewardUnlocker>
    {
      private RewardAddonUserData m_theRewardUserData;

      public CachedRewardUnlockerList(Addon owner) : base(owner)
      {
        // Reads GameApp.Instance directly, so the cache must be built while the app singleton
        // exists. The user data is captured once per cache.
        m_theRewardUserData = Singleton<GameApp>.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN) as RewardAddonUserData;
      }

      //override
      protected override bool DataIsLocal
      {
        get { return true; }
      }

      //override
      protected override void PopulateListImpl(Action<RewardUnlocker[]> callback)
      {
        // Returns the user data's slot array to the callback synchronously, with no copy made
        // here.
        callback(m_theRewardUserData.RewardUnlockerSlots);
      }

      //override
      protected override bool IsDuplicatedImpl(RewardUnlocker newItem, RewardUnlocker oldItem)
      {
        return newItem == oldItem; //For implementation, at this moment is enough to compare references, ¿for some game maybe it should be compared considering the whole contained data?
      }

      //override
      protected override void RemoveImpl(RewardUnlocker oldItem, Action<bool> callback)
      {
        callback(false); //No implementation
      }
    }
    #endregion

    //Base
    public override bool AllowMultiSelection
    {
      get { return false; }
    }

    //override
    protected override CacheList<RewardUnlocker> CreateCachedItemList(Addon theAddon)
    {
      return new CachedRewardUnlockerList(m_theAddon);
    }

    //override
    protected override ProxyListItem<RewardUnlocker> GetProxyComponent(GameObject go)
    {
      // GetComponent returns null when the row object lacks this component.
      return go.GetComponent<RewardUnlockerProxyListItem>();
    }

    //override
    protected override void SelectDefaultItems()
    {
    }
  }
}
