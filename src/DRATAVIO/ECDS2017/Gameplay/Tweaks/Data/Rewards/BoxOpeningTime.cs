using System;
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;

namespace DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Rewards
{
    /// The seconds a box takes to open, cycle after cycle (from 1); the last cycle's timer holds after it.
    [DataClass("Box Opening Time")]
    public sealed class BoxOpeningTime : DataContainer
    {
        [Data("Id")]
        public BoxFreeRoamType Id;

        [Child("Cycle Timers")]
        public List<int> CycleTimers;

        public int GetTimerForCycle(int _cycleIndex)
        {
            return CycleTimers[Math.Clamp(_cycleIndex - 1, 0, CycleTimers.Count - 1)];
        }
    }

    /// While at least PendingSeconds are left, a video skips ViewAdWillSkipSeconds.
    [DataClass("Video Ads Skip Timer")]
    public sealed class VideoAdsSkipTimer : DataContainer
    {
        [Data("Pending Seconds")]
        public int PendingSeconds;

        [Data("View Ad Will Skip Seconds")]
        public int ViewAdWillSkipSeconds;
    }
}
