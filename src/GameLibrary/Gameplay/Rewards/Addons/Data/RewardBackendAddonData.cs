/*
 * Addon data type for the reward backend. It adds no fields and only registers its data-class
 * label.
 */
using UnityEngine;

using GameLibrary.Core.Addons.Data;
using GameLibrary.Core.Data.Attributes;

using GameLibrary.Gameplay.Rewards.SaveGame.Data;

namespace GameLibrary.Gameplay.Rewards.Addons.Data
{
  [DataClass("Reward Backend Addon Data")]
  public sealed class RewardBackendAddonData : AddonData
  {
  }
}
