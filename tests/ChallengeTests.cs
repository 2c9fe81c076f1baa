/*
 * Drives the checkpoint challenge in the city and checks its timing, its tier rewards, the saved
 * best time and the windows around it. The first test goes the player's way: the toast near the
 * trigger at (-30, -30), the Start taps that put the car on the start line with Time.timeScale at
 * 0 until the run begins, the two checkpoints, the Claim, and a second run left through Pause. The
 * second test starts and ends the challenge from code for set times and compares what each claim
 * pays.
 */
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.ActionPhase;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.UI.Components;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges.Addons;
using UnityEngine;
using Xunit;

namespace ECDS2017.Tests
{
    public class ChallengeTests : EngineTest
    {
        [Fact]
        public void ARunFromTheZoneThroughTheCheckpointsPaysItsTiersAndAnExitFromThePauseReturnsToFreeRoam()
        {
            WindowManager windows = DrivingTests.DriveIn(ZoneType.CITY);
            UserWallet wallet = GameApp.Instance.UserMgr.GetCurrentUser.Wallet;
            ChallengesManager challenges = GameApp.Instance.GetAddon<ChallengesBackendAddon>(ChallengesBackendAddon.ADDON_TOKEN).ChallengesMgr;
            ECDS2017_CheckpointChallenge challenge = (ECDS2017_CheckpointChallenge)Object.FindObjectOfType<ChallengeTrigger>().Challenge2Load;
            Transform car = GameObject.FindWithTag("Player").transform;
            // True when the car is within a hundredth of a unit of (x, 0, z).
            System.Func<float, float, bool> at = (_x, _z) => Vector3.Distance(car.position, new Vector3(_x, 0f, _z)) < 0.01f;
            uint hard = wallet.GetQuantityOfCurrency("Hard"), soft = wallet.GetQuantityOfCurrency("Soft");

            PlayerScreen.MovePlayerCar(new Vector3(-30f, 0f, -30f));
            Assert.True(Object.FindObjectOfType<ChallengeToast>() != null);
            PlayerScreen.MovePlayerCar(Vector3.zero);
            Assert.True(Object.FindObjectOfType<ChallengeToast>() == null);
            PlayerScreen.MovePlayerCar(new Vector3(-30f, 0f, -30f));
            // The first Start tap puts the car at (-30, -100) on the challenge HUD with
            // Time.timeScale at 0; after the second tap the clock stays at 0 for a second, and
            // time runs again within three more.
            Assert.True(PlayerScreen.Tap("Start"));
            EngineLoop.RunFor(0.5f);
            Assert.Equal((WindowId.G100_HUD, true), (windows.CurrentWindow.WindowId, at(-30f, -100f)));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(PlayerScreen.Tap("Start"));
            EngineLoop.RunFor(1f);
            Assert.Equal(0f, challenge.ClockTime);
            EngineLoop.RunFor(3f);
            Assert.Equal(1f, Time.timeScale);

            PlayerScreen.MovePlayerCar(new Vector3(-80f, 0f, -100f));
            // The second move returns true and ends the run; its clock of 4.5 to 6 seconds becomes
            // the best time, as the first run recorded.
            Assert.True(PlayerScreen.MovePlayerCar(new Vector3(-80f, 0f, -150f)));
            float time = challenge.ClockTime;
            Assert.InRange(time, 4.5f, 6f);
            Assert.Equal(time, challenge.ECDS2017CheckpointChallengeData.BestTime);
            Assert.Contains(ChallengeUIUtils.GetTimeLabel(time), PlayerScreen.Show());
            Assert.True(PlayerScreen.Tap("Claim"));
            EngineLoop.RunFor(0.5f);
            // Claiming all three tiers at once pays 15 hard and 850 soft, the sums of the second
            // test's 20-second (5, 350) and 10-second (10, 500) claims.
            Assert.Equal((15u, 850u), (wallet.GetQuantityOfCurrency("Hard") - hard, wallet.GetQuantityOfCurrency("Soft") - soft));
            Assert.True(new[] { 1, 2, 3 }.All(challenge.ECDS2017CheckpointChallengeData.IsRewardClaimedByTier));
            Assert.Equal((WindowId.G000_HUD, true, false), (windows.CurrentWindow.WindowId, at(-30f, -30f), challenges.IsAnyChallengeActive));

            Assert.True(PlayerScreen.Tap("Start"));
            EngineLoop.RunFor(0.5f);
            // The second Start's result is not asserted; the four seconds let the run begin before
            // Pause.
            PlayerScreen.Tap("Start");
            EngineLoop.RunFor(4f);
            Assert.Equal(0, ExceptionsLoggedWhile(() =>
            {
                Assert.True(PlayerScreen.Tap("Pause"));
                EngineLoop.RunFor(0.5f);
            }));
            Assert.True(PlayerScreen.Tap("ExitChallenge"));
            EngineLoop.RunFor(0.5f);
            Assert.Equal((WindowId.G000_HUD, 0, true, false, 1f), (windows.CurrentWindow.WindowId, windows.PopupStack.Count, at(-30f, -30f), challenges.IsAnyChallengeActive, Time.timeScale));
        }

        [Fact]
        public void TheTimePicksTheTiersAClaimedTierIsNotPaidAgainAndOnlyAFasterRunIsTheBestTime()
        {
            StartTests.ToHome();
            UserWallet wallet = GameApp.Instance.UserMgr.GetCurrentUser.Wallet;
            ECDS2017_CheckpointChallenge challenge = ChallengeAssets.Checkpoint("CITY_CHECKPOINTS_02");
            int newBest = 0;
            // Counts best-time events: the 20-second run, being the first, and the 10-second run
            // raise one each, while the 30- and 12-second runs are slower than the best.
            challenge.OnNewBestTime.AddListener(() => newBest++);

            // a run of the given seconds, claimed: the currencies it paid
            System.Func<float, (uint, uint)> run = _seconds =>
            {
                uint hard = wallet.GetQuantityOfCurrency("Hard"), soft = wallet.GetQuantityOfCurrency("Soft");
                challenge.StartChallenge();
                EngineLoop.RunFor(_seconds);
                challenge.EndChallenge();
                Assert.True(challenge.GiveReward().Claim());
                return (wallet.GetQuantityOfCurrency("Hard") - hard, wallet.GetQuantityOfCurrency("Soft") - soft);
            };

            Assert.Equal(2, challenge.ECDS2017TimeTiersChallengeReward.NextPossibleRewardByTime(challenge.ChallengeData, 20f));
            Assert.Equal((5u, 350u), run(20f));
            // The 30-second and 12-second runs each pay 50 soft and no hard, because every tier
            // they reach has already been claimed by an earlier run.
            Assert.Equal((0u, 50u), run(30f));
            Assert.Equal((10u, 500u), run(10f));
            Assert.Equal((0u, 50u), run(12f));
            Assert.Equal(2, newBest);

            bool saved = false, loaded = false;
            // A save and then a load, each waited for up to five seconds, show that the best time
            // and tiers 1 to 3 survive, while tier 0 reads unclaimed.
            GameApp.Instance.RequestSaveGame(_ok => saved = _ok);
            Assert.True(EngineLoop.RunUntil(() => saved, 5f));
            GameApp.Instance.RequestLoadGame(_ok => loaded = _ok);
            Assert.True(EngineLoop.RunUntil(() => loaded, 5f));
            // The range allows for the frames RunFor steps through in ten seconds.
            Assert.InRange(challenge.ECDS2017CheckpointChallengeData.BestTime, 9.9f, 10.1f);
            Assert.True(new[] { 1, 2, 3 }.All(challenge.ECDS2017CheckpointChallengeData.IsRewardClaimedByTier));
            Assert.False(challenge.ECDS2017CheckpointChallengeData.IsRewardClaimedByTier(0));
        }
    }
}
