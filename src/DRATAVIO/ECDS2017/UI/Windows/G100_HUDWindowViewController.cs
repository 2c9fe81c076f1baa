/*
 * Drives the HUD for a checkpoint time challenge, from the start offer to the reward. Showing the
 * window binds the in-progress challenge, builds the reward tier list and pauses the game behind
 * the start popup. AcceptChallenge runs the CallReadySetGo coroutine, and the countdown's callback
 * reaches ChallengeReady and StartChallenge, which arm the clock and subscribe to the finish and
 * best-time events. Tick, driven by the time manager, refreshes the clock, the distance and the
 * next reward target only while m_isClockActive is set. EndChallenge pauses the game, grants the
 * reward and opens the end popup, and ClaimReward or the manager's exit event closes things down.
 */
using System.Collections;
using System.Collections.Generic;
using DRATAVIO.ECDS2017.Analytics.Data;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.OnLine.Time.Addons.Interfaces;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges.Addons;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using DRATAVIO.ECDS2017.UI.Components;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.Core.UI.Localization;
using DRATAVIO.ECDS2017.Gameplay.Compass;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Challenges.Data;

namespace DRATAVIO.ECDS2017.UI.Windows
{
    /// <summary>
    /// Challenge play HUD Window definition.
    /// </summary>
    public sealed class G100_HUDWindowViewController : G000_HUDWindowViewController, ITimeTickNotifier
    {
        /*----------------------------------------------------------------------*/
        // CONSTANTS AND STATIC
        /*----------------------------------------------------------------------*/
        private class RewardTier
        {
            /// <summary>
            /// Tier value that the reward data reports for this entry's required time; entries with
            /// 0 are skipped when deciding whether every reward is claimed.
            /// </summary>
            public int Tier;
            public bool IsClaimed;
            /// <summary>
            /// Clock time this tier must stay under: SetNextBestRewardBracket picks a tier only
            /// while ClockTime is still below it.
            /// </summary>
            public float RequiredTime;
        }

        /*----------------------------------------------------------------------*/
        // STATIC ACCESSORS FOR CORE ADDONS
        /*----------------------------------------------------------------------*/
        internal static TimeManagerBackendAddon TimeManager
        {
            // Resolved through the GameApp singleton on every access; the 'as' cast gives null if
            // the addon under that token is of another type.
            get { return Singleton<GameApp>.Instance.GetAddon<IBackendAddon>( TimeManagerBackendAddon.ADDON_TOKEN ) as TimeManagerBackendAddon; }
        }

        /*----------------------------------------------------------------------*/
        // INSPECTOR PROPERTIES (settable from the Editor)
        /*----------------------------------------------------------------------*/
        [Header("Challenges HUD")]

        public TMP_Text TimeTitleLabel;
        public TMP_Text ActualTimeLabel;
        public TMP_Text RemainingDistanceLabel;
        public ECDS2017_Compass Compass;
        /// <summary>
        /// Indexed by m_NextPossibleReward, so it needs an entry for every tier value that can be
        /// picked, including 0.
        /// </summary>
        public Color[] ChallengeTiersColor;
        public Image RewardTierColorImage;
        public Image PlayerRecordImage;
        public TMP_Text RecordOrRewardTimeLabel;
        public ReadySetGoController ReadySetGoController;
        /// <summary>
        /// Unit suffix added to every distance text, including the '---' placeholder.
        /// </summary>
        private string m_DistanceSymbol = "m";

        [Header("Challenge Panel")]
        public ChallengePopupController ChallengePanelController;

        private ECDS2017_CheckpointChallenge m_Challenge;
        private ECDS2017_CheckpointChallengeHelper m_ChallengeHelper;
        private ChallengesManager m_ChallengesManager;
        private List<RewardTier> m_ChallengeRewardTiers;
        private bool m_AllPossibleRewardsClaimed;
        private bool m_isNewRecord;
        /// <summary>
        /// -1 until the first SetChallenge, then a Tier value; 0 means no tier can still be earned
        /// on this run, and the HUD shows the localized free text instead of a target.
        /// </summary>
        private int m_NextPossibleReward = -1;
        /// <summary>
        /// Best time, read from the challenge data only when every reward is already claimed.
        /// </summary>
        private float m_ActualRecordTime = -1f;
        /// <summary>
        /// Reward granted by EndChallenge; ClaimReward uses it once and then sets it back to null.
        /// </summary>
        private RewardUnlocker m_Reward;
        private ECDS2017_RewardSummary m_RewardSummary;
        /// <summary>
        /// Gate for Tick: true from StartChallenge until EndChallenge, so outside a run the labels
        /// show placeholders.
        /// </summary>
        private bool m_isClockActive;
        private string m_freeTimeLocalizedText;

        /*----------------------------------------------------------------------*/
        // VIEWCONTROLLER LIFECYCLE
        /*----------------------------------------------------------------------*/
        protected internal override void OnTranslate()
        {
            base.OnTranslate();

            // Cached here because ShowGrindableReward can run on every tick, so the lookup happens
            // once per translation.
            m_freeTimeLocalizedText = TranslationMgr.GetString( "STR_FREE" );
        }


        /// <summary>
        /// HUD Window initialization.
        /// </summary>
        protected internal override void OnInitialize()
        {
            base.OnInitialize();
            if( Singleton<GameApp>.IsInstanceValid )
            {
                // Stays null when GameApp is not valid, and OnShow and CloseChallenge dereference
                // it.
                m_ChallengesManager = ( Singleton<GameApp>.Instance.GetAddon<IBackendAddon>( ChallengesBackendAddon.ADDON_TOKEN ) as ChallengesBackendAddon ).ChallengesMgr;
            }

            OnActionPhaseSceneLoaded();

            // Gives the countdown controller a back reference; without it PlayAnimation returns
            // without playing.
            ReadySetGoController.Initialize( this );
            m_isClockActive = false;            

            // Registers Tick with the time manager; OnTerminate removes it with the same 0.03 and
            // false arguments.
            TimeManager.AddNotifier( 0.03f, false, this );
        }

        /// <summary>
        /// HUD Window termination.
        /// </summary>
        protected internal override void OnTerminate()
        {
            TimeManager.RemoveNotifier( 0.03f, false, this );

            base.OnTerminate();
        }

        /// <summary>
        /// What to do when the HUD Window shows up.
        /// </summary>
        protected internal override void OnShow()
        {
            base.OnShow();            

            // Must run before the popup and analytics calls, which read m_Challenge; with no
            // in-progress challenge, m_Challenge keeps whatever it held before.
            SetChallenge();
            ChallengePanelController.SetChallengePopup( m_Challenge );
            ChallengePanelController.ShowChallengeStartPopup();
            SendChallengeTriggerAnalytics();

            // Added on each show and removed in OnExitChallengeCallback, so each show and exit
            // pair leaves no extra listener.
            m_ChallengesManager.OnChallengeExitEvent.AddListener( OnExitChallengeCallback );

            // The game stays paused while the start popup waits for AcceptChallenge or an exit.
            TimeManager.PauseGame();
        }

        protected internal override void OnHide()
        {
            base.OnHide();
        }

        /// <summary>
        /// Handles the manager's exit event, which can fire mid-run; that is why the finish and
        /// best-time listeners are also removed here, since EndChallenge's removal may not have run
        /// yet.
        /// </summary>
        private void OnExitChallengeCallback()
        {
            SendChallengeExitAnalytics();

            ChallengePanelController.HideChallengePopup();

            TimeManager.ResumeGame( true );

            m_ChallengesManager.OnChallengeExitEvent.RemoveListener( OnExitChallengeCallback );
            m_Challenge.OnChallengeFinishEvent.RemoveListener( EndChallenge );
            m_Challenge.OnNewBestTime.RemoveListener( NewRecord );
            Singleton<ManagerAudio>.Instance.UnMuteGameplayAndCarFx();
        }

        /*----------------------------------------------------------------------*/
        // ITIMETICKINTERFACE
        /*----------------------------------------------------------------------*/
        public void Tick( float _elapsedTime )
        {
            // Both checks are needed because ticks start in OnInitialize, before SetChallenge has
            // bound a challenge.
            if( m_isClockActive && m_Challenge != null )
            {
                ShowActualTime( m_Challenge.ClockTime );
                ShowRemainingDistance( Compass.Distance2Target );

                // Once every reward is claimed, the label shows the stored record, so target
                // tracking is skipped.
                if( !m_AllPossibleRewardsClaimed )
                {
                    CheckNextPossibleReward();
                    ShowNextBestReward();
                }
            }

            else
            {
                // Negative values make ShowRemainingDistance print the '---' placeholder.
                ShowRemainingDistance( -1f );
                ShowActualTime( -1f );
            }
        }

        /*----------------------------------------------------------------------*/
        // AUX METHODS
        /*----------------------------------------------------------------------*/
        public void StartChallenge()
        {
            // Cleared before subscribing to OnNewBestTime so that a record from an earlier run
            // does not reach this run's end popup.
            m_isNewRecord = false;
            m_isClockActive = true;
            m_Challenge.StartChallenge();
            // Added per run and removed in EndChallenge or OnExitChallengeCallback, so each event
            // keeps a single subscription.
            m_Challenge.OnChallengeFinishEvent.AddListener( EndChallenge );
            m_Challenge.OnNewBestTime.AddListener( NewRecord );
            SendChallengeStartAnalytics();
            // Undoes the pause that CallReadySetGo leaves in place while the countdown plays.
            TimeManager.ResumeGame( true );
        }

        public void NewRecord()
        {
            // Set by the challenge's best-time event; EndChallenge passes it to the end popup.
            m_isNewRecord = true;
        }

        public void EndChallenge()
        {
            m_isClockActive = false;
            // The clock flag is cleared first, so Tick goes back to placeholders.
            TimeManager.PauseGame();

            // The summary is taken before GiveReward and kept for ClaimReward, whose analytics
            // read its quantities.
            m_RewardSummary = m_Challenge.ActualRewardQuantitySummary();
            SendChallengeEndsAnalytics( m_RewardSummary.RewardsUnlocked );

            m_Reward = m_Challenge.GiveReward();

            ChallengePanelController.ShowChallengeEndPopup( m_Challenge.ClockTime, m_isNewRecord, m_RewardSummary );
            m_Challenge.OnChallengeFinishEvent.RemoveListener( EndChallenge );
            m_Challenge.OnNewBestTime.RemoveListener( NewRecord );
        }

        /// <summary>
        /// Called by ReadySetGoController.ChallengeReady once the countdown is done.
        /// </summary>
        public void ChallengeReady()
        {
            StartChallenge();
        }

        /*----------------------------------------------------------------------*/
        // UI CALLBACKS
        /*----------------------------------------------------------------------*/
        public void AcceptChallenge()
        {
            // The countdown coroutine runs on the GameApp instance, not on this window.
            ChallengePanelController.HideChallengePopup();

            TimeManager.ResumeGame( true );

            Singleton<GameApp>.Instance.StartCoroutine( CallReadySetGo() );
        }

        public void CloseChallenge()
        {
            // Only asks the manager to exit; this window's cleanup is in OnExitChallengeCallback,
            // the listener on the manager's exit event.
            m_ChallengesManager.ExitActualChallenge();
        }

        public void ClaimReward()
        {
            // Only EndChallenge sets m_Reward and it is cleared after the first claim, so repeat
            // calls do nothing.
            if( m_Reward == null )
            {
                return;
            }

            // Analytics are sent before Claim, whatever it returns; the summary's quantities must
            // hold both currency keys, because the dictionary indexer throws on a missing key.
            SendChallengeRewardClaimedAnalytics( m_Reward, m_RewardSummary.RewardsQuantity );

            // Only a successful claim closes the challenge; either way the reward is dropped
            // below, so this window cannot retry a claim.
            if( m_Reward.Claim() )
            {
                CloseChallenge();
            }

            m_Reward = null;
        }
        public void ClaimIncentivizedReward( string _adPlacement )
        {
            // After the AMenu call, the same ClaimReward path runs, with its null guard and exit
            // rule.
            AMenu.mInstance.showRateCenter( 7 );
            ClaimReward();
        }

        /*----------------------------------------------------------------------*/
        // FLOW CONTROL METHODS
        /*----------------------------------------------------------------------*/
        /* Clock */
        private void ShowActualTime( float _time )
        {
            ActualTimeLabel.text = ChallengeUIUtils.GetTimeLabel( _time );
        }

        private void ShowRemainingDistance( float _distance )
        {
            if( _distance < 0 )
            {
                RemainingDistanceLabel.text = "---" + m_DistanceSymbol;
            }

            else
            {
                // '00.0' pads to two integer digits and one decimal: 5 becomes '05.0m' and 7.4
                // becomes '07.4m'.
                RemainingDistanceLabel.text = _distance.ToString( "00.0" ) + m_DistanceSymbol;
            }
        }

        /* Rewards */
        private void ShowNextBestReward()
        {
            // The color is picked from the Tier value before the 0 case is handled.
            RewardTierColorImage.color = ChallengeTiersColor[m_NextPossibleReward];

            // Values below 1 mean no tier is still reachable this run, so the free text replaces a
            // target time.
            if( m_NextPossibleReward < 1 )
            {
                ShowGrindableReward();
                return;
            }

            else
            {
                // The same value is used as the list position when reading the target time.
                RecordOrRewardTimeLabel.text = ChallengeUIUtils.GetTimeLabel( m_ChallengeRewardTiers[m_NextPossibleReward].RequiredTime );
            }
        }

        private void ShowGrindableReward()
        {
            RecordOrRewardTimeLabel.text = m_freeTimeLocalizedText;
        }

        private void ShowActualRecord()
        {
            RecordOrRewardTimeLabel.text = ChallengeUIUtils.GetTimeLabel( m_ActualRecordTime );
        }

        /*-----------------------------------------------------*/
        private void SetChallenge()
        {
            // With no in-progress challenge nothing is rebound, and the reward state from the
            // previous show stays.
            if( m_ChallengesManager.InProgressChallenge != null )
            {
                m_Challenge = m_ChallengesManager.InProgressChallenge as ECDS2017_CheckpointChallenge;
                // Both casts use 'as', so a challenge or helper of another type gives null and the
                // lines below throw.
                m_ChallengeHelper = m_Challenge.ECDS2017_ChallengeHelper as ECDS2017_CheckpointChallengeHelper;

                // The compass measures from the car transform to the helper, and Tick reads its
                // Distance2Target.
                Compass.CompassOrigin = m_ChallengeHelper.AxesRepositionCarBehaviour.transform;
                Compass.CompassTarget = m_ChallengeHelper;

                // Order matters: the tiers must exist before the claimed check, and that check
                // decides whether SetNextRewardOrRecord shows the record or a target.
                PopulateChallengeRewardTiers();
                CheckIfAllRewardsAreClaimed();
                SetNextRewardOrRecord();
            }
        }

        private IEnumerator CallReadySetGo()
        {
            // After the camera reset the game runs for five end-of-frame waits and then pauses
            // again for the countdown; StartChallenge resumes it later.
            TimeManager.ResumeGame( true );

            if( m_RCCCamera != null )
            {
                m_RCCCamera.ResetCamera();
            }

            // One WaitForEndOfFrame instance is reused for all five yields.
            WaitForEndOfFrame waitFrame = new WaitForEndOfFrame();

            for( int i = 0; i < 5; i++ )
            {
                yield return waitFrame;
            }

            TimeManager.PauseGame();

            ReadySetGoController.PlayAnimation();
        }

        private void SetNextBestRewardBracket()
        {            
            // 0 is the fallback when no tier qualifies.
            int nextReward = 0;
            for( int j = 0; j < m_ChallengeRewardTiers.Count; j++ )
            {
                // The first unclaimed entry in list order whose required time is still above the
                // clock wins; 1e-05 leaves exact ties out, for example clock 30.0 against required
                // 30.0 gives 30.00001 < 30, which is false, so that tier is skipped.
                if( !m_ChallengeRewardTiers[j].IsClaimed && m_Challenge.ClockTime + 1e-05f < m_ChallengeRewardTiers[j].RequiredTime )
                {
                    nextReward = m_ChallengeRewardTiers[j].Tier;
                    break;
                }
            }
            m_NextPossibleReward = nextReward;
        }

        private void GetActualRecord()
        {
            m_ActualRecordTime = m_Challenge.ECDS2017CheckpointChallengeData.BestTime;
        }

        private void PopulateChallengeRewardTiers()
        {
            m_ChallengeRewardTiers = new List<RewardTier>();

            // One entry per reward index: Tier comes from mapping that index's required time back
            // through GetTierByRequiredTime, and the claim flag is read by the same index.
            for( int i = 0; i < m_Challenge.ECDS2017TimeTiersChallengeReward.RewardLength; i++ )
            {
                m_ChallengeRewardTiers.Add( new RewardTier()
                {
                    Tier = m_Challenge.ECDS2017TimeTiersChallengeReward.GetTierByRequiredTime( m_Challenge.ECDS2017TimeTiersChallengeReward.GetRequiredTimeForTier( i ) ),
                    RequiredTime = m_Challenge.ECDS2017TimeTiersChallengeReward.GetRequiredTimeForTier( i ),
                    IsClaimed = m_Challenge.ECDS2017CheckpointChallengeData.IsRewardClaimedByTier( i )
                } );
            }
        }

        private void CheckIfAllRewardsAreClaimed()
        {
            // Starts as true, so an empty list, or one with only Tier 0 entries, counts as all
            // claimed and the record is shown.
            bool allClaimed = true;
            for( int p = 0; p < m_ChallengeRewardTiers.Count; p++ )
            {
                if( m_ChallengeRewardTiers[p].Tier == 0 )
                {
                    continue;
                }
                if( !m_ChallengeRewardTiers[p].IsClaimed )
                {
                    allClaimed = false;
                    break;
                }
            }
            m_AllPossibleRewardsClaimed = allClaimed;
        }

        private void SetNextRewardOrRecord()
        {
            // Exactly one of the two images is active: the tier color while rewards remain, the
            // record badge otherwise.
            RewardTierColorImage.gameObject.SetActive( !m_AllPossibleRewardsClaimed );
            PlayerRecordImage.gameObject.SetActive( m_AllPossibleRewardsClaimed );

            if( m_AllPossibleRewardsClaimed )
            {
                GetActualRecord();
                ShowActualRecord();
            }

            else
            {
                SetNextBestRewardBracket();
                ShowNextBestReward();
            }
        }

        private void CheckNextPossibleReward()
        {
            // Once the value is 0, it is not recomputed for the rest of the run.
            if( m_NextPossibleReward < 1 )
            {
                return;
            }

            // Once the clock passes the current target, the search runs again; for example, at
            // clock 46 against a 45-second target it moves to the next unclaimed entry still above
            // 46, or to 0.
            if( m_Challenge.ClockTime > m_ChallengeRewardTiers[m_NextPossibleReward].RequiredTime )
            {
                SetNextBestRewardBracket();
            }
        }

        /*----------------------------------------------------------------------*/
        // ANALYTICS
        /*----------------------------------------------------------------------*/
        private void SendChallengeTriggerAnalytics()
        {
            new ChallengeTriggerAnalyticsAction( m_Challenge ).Send();
        }

        private void SendChallengeStartAnalytics()
        {
            new ChallengeStartAnalyticsAction( m_Challenge ).Send();
        }

        private void SendChallengeEndsAnalytics( Dictionary<int, bool> _rewardsUnlocked )
        {
            new ChallengeEndsAnalyticsAction( m_Challenge, m_Challenge.ClockTime, _rewardsUnlocked ).Send();
        }

        private void SendChallengeExitAnalytics()
        {
            new ChallengeExitAnalyticsAction( m_Challenge ).Send();
        }

        private void SendChallengeRewardClaimedAnalytics( RewardUnlocker _rewardUnlocker, Dictionary<ItemType, uint> _rewardsQuantity )
        {
            // The currency quantities are cast from uint to int for the event.
            new ChallengeRewardClaimedAnalyticsAction( _rewardUnlocker.ShouldGiveDoubleQuantity, ( int )_rewardsQuantity[ItemType.SOFT_CURRENCY], ( int )_rewardsQuantity[ItemType.HARD_CURRENCY] ).Send();
        }
    }
}
