/*
 * A reward with a fixed Quantity (default 50) that subclasses read through ComputeQuantity, which
 * doubles it on request.
 */
using GameLibrary.Core.Data.Attributes;

using UnityEngine;

namespace GameLibrary.Gameplay.Rewards.Addons.Data
{
  [DataClass("Reward Item Fix Quantity")]
  public abstract class RewardItemFixQuantity : RewardItem
  {
    [Data("Quantity", 50U)] public uint Quantity;

    //protect
    protected uint ComputeQuantity(bool _doubleQuantity)
    {
      // In unchecked arithmetic, a Quantity above uint.MaxValue / 2 wraps around when doubled.
      return _doubleQuantity ? Quantity * 2 : Quantity;
    }
  }
}
