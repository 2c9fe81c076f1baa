/*
 * Tracks one reward's unlock countdown and claim state in saved data. SetRewardAndStartUnlock
 * fixes the start and unlock times, and Tick recomputes pending time from a supplied clock. Paying
 * hard currency or watching a video moves the unlock time earlier through Skip, and Claim pays the
 * reward once. Prices come from the tweaks addon when present, otherwise from the reward's fixed
 * values.
 */
using System;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.Data;
using GameLibrary.Core.Data.Attributes;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.Gameplay.Tweaks.Data;

namespace GameLibrary.Gameplay.Rewards.Addons.Data
{
    /// A reward being unlocked: its countdown (from the online time), the ways to shorten it (hard currency, a
    /// video) and the claim that pays it, doubled after a video.
    [DataClass("Reward Unlocker")]
    public partial class RewardUnlocker : DataContainer
    {
        #region Data
        [Child("Reward")]
        public RewardItem Reward { get; set; }
        [Data("Source Inventory Slot", -1)]
        public int SourceInventorySlot { get; private set; }

        [Data("Start Time")]
        protected DateTime m_startTime;
        [Data("Unlock Time")]
        protected DateTime m_unlockTime;
        [Data("Is Already Claim")]
        protected bool m_isAlreadyClaim;
        [Data("Double Quantity")]
        protected bool m_shouldGiveDoubleQuantity;

        /// <summary>
        /// Pending time can become negative after a server-valid tick or a large skip.
        /// </summary>
        protected TimeSpan m_pendindTime;

        /// <summary>
        /// Saves m_pendindTime as a tick count; the setter rebuilds the TimeSpan.
        /// </summary>
        [Data("Pending Time")]
        private long PendingTicks { get { return m_pendindTime.Ticks; } set { m_pendindTime = new TimeSpan(value); } }
        #endregion Data

        #region Public Properties
        /// <summary>
        /// Negative pending time is shown as zero: with -5 s pending, the display shows 0.
        /// </summary>
        public TimeSpan Time2Display { get { return m_pendindTime.Ticks > 0 ? m_pendindTime : TimeSpan.Zero; } }
        public TimeSpan RealPendingTime { get { return m_pendindTime; } }
        public bool ShouldGiveDoubleQuantity { get { return m_shouldGiveDoubleQuantity; } }

        public bool CanUseVideos
        {
            get
            {
                RewardAddonUserData userData = GetUserData();
                // With no current user or no reward user data, only the reward's own setting
                // limits videos.
                return Reward.CanUseVideos && (userData == null || userData.CanUseDailyVideo);
            }
        }

        public virtual bool CanBeClaim
        {
            // A reward without the TIME flag is claimable at once, whatever its countdown.
            get { return !m_isAlreadyClaim && ((Reward.UnLockedWith & RewardItem.UnlockType.TIME) == 0 || m_pendindTime.Ticks <= 0); }
        }

        /// <summary>
        /// Currency unlocks are offered only while the reward cannot yet be claimed.
        /// </summary>
        public virtual bool CanUseSoftCurrency { get { return !CanBeClaim && Reward.CanUseSoftCurrency; } }
        public virtual bool CanUseHardCurrency { get { return !CanBeClaim && Reward.CanUseHardCurrency; } }

        /// The price of the time still pending, as the tweaks convert it.
        public virtual uint RequiredSoftCurrency2Unlock
        {
            get
            {
                TweaksData tweaks = GetTweaksData();
                // Without tweaks, the full base price applies whatever time remains. With tweaks,
                // the price is converted from the base price, the full unlock time and the whole
                // seconds still displayed.
                return tweaks == null ? Reward.RequiredSoftCurrency2Unlock : tweaks.Time2SoftCurrencyConversion(Reward.RequiredSoftCurrency2Unlock, Reward.RequiredTime2UnlockInSeconds, (int)Time2Display.TotalSeconds);
            }
        }

        public virtual uint RequiredHardCurrency2Unlock
        {
            get
            {
                TweaksData tweaks = GetTweaksData();
                return tweaks == null ? Reward.RequiredHardCurrency2Unlock : tweaks.Time2HardCurrencyConversion(Reward.RequiredHardCurrency2Unlock, Reward.RequiredTime2UnlockInSeconds, (int)Time2Display.TotalSeconds);
            }
        }
        #endregion Public Properties

        #region Public Methods
        public void SetRewardAndStartUnlock(RewardItem _reward, DateTime _startTime, int _sourceInventorySlot)
        {
            Reward = _reward;
            SourceInventorySlot = _sourceInventorySlot;
            m_startTime = _startTime;
            m_isAlreadyClaim = false;
            m_shouldGiveDoubleQuantity = false;
            // Reward must already be set here, because the unlock time reads its duration.
            init_unlock_time();
        }

        /// The countdown from the start: the reward's whole unlock time.
        public void init_unlock_time()
        {
            // For a 3600 s reward started at time T, the unlock time is T plus 3600 s and the
            // pending time is 3600 s.
            m_unlockTime = m_startTime.AddSeconds(Reward.RequiredTime2UnlockInSeconds);
            m_pendindTime = m_unlockTime - m_startTime;
        }

        /// Counts down to _currentTime; the countdown ends only on a time that the server gave (_isValid4Claim).
        /// True when it has just ended.
        public bool Tick(bool _isValid4Claim, DateTime _currentTime)
        {
            // Claimed or finished countdowns do not tick, so Tick returns true at most once per
            // countdown.
            if (m_isAlreadyClaim || m_pendindTime.Ticks <= 0)
            {
                return false;
            }

            TimeSpan pending = m_unlockTime - _currentTime;
            // Without a server-valid time, the countdown stops at one tick instead of ending. A
            // result of -3 s becomes 1 tick, so CanBeClaim stays false until a valid time arrives.
            m_pendindTime = pending.Ticks > 0 || _isValid4Claim ? pending : new TimeSpan(1);
            return m_pendindTime.Ticks <= 0;
        }

        public bool Claim()
        {
            // The claimed flag is set only when the reward's own Claim succeeds, so a failed
            // payout can be tried again.
            if (CanBeClaim && Reward.Claim(m_shouldGiveDoubleQuantity))
            {
                m_isAlreadyClaim = true;
                return true;
            }
            return false;
        }

        /// Ends the countdown at once for its price in hard currency.
        public bool PayWithHardCurrency()
        {
            if (!CanUseHardCurrency || !GameApp.IsInstanceValid)
            {
                return false;
            }

            // The price is computed once, so the balance check and the spend use the same amount.
            uint price = RequiredHardCurrency2Unlock;
            UserWallet wallet = GameApp.Instance.UserMgr.GetCurrentUser.Wallet;
            if (!wallet.HasOfCurrencyAtLeast(UserWallet.HARD_CURRENCY_TOKEN, price) || !wallet.SpendOfCurrency(UserWallet.HARD_CURRENCY_TOKEN, price))
            {
                return false;
            }

            // Skipping all pending time brings it to exactly zero, which makes the reward
            // claimable.
            Skip(m_pendindTime);
            return true;
        }

        /// Shows a rewarded video: watched to the end, it doubles the claim (_x2) or skips the tweaks' seconds of the
        /// countdown, then calls _onDone. False when no video could be shown.
        public bool WatchVideo(bool _x2, string _token, Action _onDone)
        {
            RewardItem.UnlockType use = _x2 ? RewardItem.UnlockType.VIDEO_DOUBLE_MULTIPLIER : RewardItem.UnlockType.VIDEO_SKIP_TIME;
            // This check runs before any ad is requested, so a video the reward does not allow
            // never starts.
            if (!CanUseVideos || (Reward.UnLockedWith & use) == 0)
            {
                return false;
            }

            bool started = false;
            // The callback runs later, only if an ads addon reports that the reward should be
            // given; the return value only tells whether a video started.
            ShowIncentivizedAd(_token, () => OnVideoWatched(_x2, _onDone), ref started);
            return started;
        }
        #endregion Public Methods

        #region Private Methods
        partial void ShowIncentivizedAd(string _token, Action _onReward, ref bool _started);

        private void OnVideoWatched(bool _x2, Action _onDone)
        {
            if (_x2)
            {
                m_shouldGiveDoubleQuantity = true;
                // Only the flag is set here; Claim pays the doubled amount later.
                GameApp.Instance.RequestSaveGame();
            }
            else
            {
                TweaksData tweaks = GetTweaksData();
                // The tweaks choose the skip from the whole pending seconds. Without tweaks the
                // skip is zero, so the countdown is unchanged but a save is still requested.
                Skip(TimeSpan.FromSeconds(tweaks == null ? 0 : tweaks.GetVideoAdsSkipSeconds((int)RealPendingTime.TotalSeconds)));
            }
            if (_onDone != null)
            {
                _onDone();
            }
        }

        private void Skip(TimeSpan _time)
        {
            // Unlock time and pending time move together, so later Ticks keep the shortened
            // countdown. A skip larger than the pending time leaves it negative.
            m_unlockTime -= _time;
            m_pendindTime -= _time;
            GameApp.Instance.RequestSaveGame();
        }

        private static TweaksData GetTweaksData()
        {
            // A missing app, a missing addon or an addon of another type all give null, which
            // callers treat as no tweaks.
            TweaksBackendAddon tweaks = GameApp.IsInstanceValid ? GameApp.Instance.GetAddon<IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon : null;
            return tweaks == null ? null : tweaks.Data;
        }

        private static RewardAddonUserData GetUserData()
        {
            UserData user = GameApp.IsInstanceValid ? GameApp.Instance.UserMgr.GetCurrentUser : null;
            return user == null ? null : user.GetAddonData(RewardBackendAddon.ADDON_TOKEN) as RewardAddonUserData;
        }
        #endregion Private Methods
    }
}
