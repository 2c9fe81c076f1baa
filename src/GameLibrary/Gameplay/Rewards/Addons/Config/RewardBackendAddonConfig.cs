/*
 * Configures the reward backend addon as a Unity asset that can be created from the editor's asset
 * menu. It holds the spawner reference, slot limits and inspector-wired events, and builds a
 * RewardBackendAddon bound to itself.
 */
using System;

using UnityEngine;
using UnityEngine.Events;

using GameLibrary.Core.Addons;
using GameLibrary.Core.Addons.Config;

using GameLibrary.Gameplay.Rewards.SaveGame.Data;

namespace GameLibrary.Gameplay.Rewards.Addons.Config
{
  [CreateAssetMenu(menuName = "Game Library/Addons/Reward/Backend")]
  public sealed class RewardBackendAddonConfig : BackendAddonConfig
  {
    #region Inner Classes
    /// <summary>
    /// A concrete, serializable, parameterless event type, so each event below can have listeners
    /// assigned in the inspector.
    /// </summary>
    [Serializable]
    public class RewardEvent : UnityEvent
    { }
    #endregion

    public RewardSpawner SpawnManager;

    /// <summary>
    /// The defaults of 4 queue slots and 3 unlock slots add up to the default cap of 7. Nothing in
    /// this class keeps the three values consistent.
    /// </summary>
    public int AvailableQueueSlots = 4;
    public int AvailableUnlockSlots = 3;
    public int MaxAllowedQueueAndUnlocks = 7;

    public RewardEvent OnPickUpEvent            = new RewardEvent();
    public RewardEvent OnStartUnlockEvent       = new RewardEvent();
    public RewardEvent OnEndUnlockEvent         = new RewardEvent();
    public RewardEvent OnClaimUnlockEvent       = new RewardEvent();
    public RewardEvent OnGachaExpiredEvent      = new RewardEvent();

    #region Properties
    //override
    public override Type GetAddonType
    {
      get { return typeof(RewardBackendAddon); }
    }

    //override
    public override int Ring
    {
      get { return 2; }
    }
    #endregion

    public override Addon CreateAddon()
    {
      return new RewardBackendAddon(this);
    }
  }
}
