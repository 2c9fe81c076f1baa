/*
 * A reward whose amount is Quantity, optionally doubled, then scaled by a random multiplier drawn
 * between MinMultiplier and MaxMultiplier.
 */
using System;

using GameLibrary.Core.Data.Attributes;

using UnityEngine;

namespace GameLibrary.Gameplay.Rewards.Addons.Data
{
  [DataClass("Reward Item Range Quantity")]
  public abstract class RewardItemRangeQuantity : RewardItem
  {
    [Data("Min Multiplier", 1U)] public uint MinMultiplier ;
    [Data("Max Multiplier", 2U)] public uint MaxMultiplier ;
    [Data("Quantity", 50U)] public uint Quantity;

    //protect
    protected uint ComputeQuantity(bool _doubleQuantity)
    {
      // The uint bounds convert implicitly to float, so Unity's float Range is used and the (uint)
      // cast truncates the result. For example, Quantity 50 doubled gives 100, and a draw of 1.7
      // truncates to 1, so the result is 100.
      return (_doubleQuantity ? Quantity * 2 : Quantity) * (uint)UnityEngine.Random.Range(MinMultiplier, MaxMultiplier);
    }
  }
}
