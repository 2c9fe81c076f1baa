/*
 * Bundles child reward items and claims them all together, passing the doubling flag to each one.
 * A child that fails is logged with the box's spawn point and does not stop the rest.
 */
using System.Collections.Generic;

using GameLibrary.Core.SaveGame.Data;

using GameLibrary.Core.Utils;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Attributes;
using UnityEngine;

namespace GameLibrary.Gameplay.Rewards.Addons.Data.Implementation
{
  [DataClass("Reward Item Mistery Box")]
  public sealed class RewardItemMisteryBox : RewardItem
  {
    [Child("Rewards")] public List<RewardItem> Rewards;

    //properties
    public int Quantity
    {
      get { return Rewards.Count; }
    }

    //override
    internal override bool ClaimImpl(UserWallet _wallet, bool _doubleQuantity)
    {
      // Iterates a copy, so a child claim that changes Rewards cannot break the enumeration.
      foreach (RewardItem item in Rewards.ToArray())
      {
        if (!item.ClaimImpl(_wallet, _doubleQuantity))
        {
          Debug.LogErrorFormat("Unable to claim item {0} from spawn point {1}", item.GetType().Name, SpawnPointId);
        }
      }

      return true;
    }
  }
}
