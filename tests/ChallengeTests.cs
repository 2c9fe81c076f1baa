using System.Linq;
using DRATAVIO.ECDS2017.Gameplay;
using DRATAVIO.ECDS2017.Gameplay.Challenges;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool;
using DRATAVIO.ECDS2017.UI.Components;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Gameplay.Challenges;
using GameLibrary.Gameplay.Challenges.Addons;
using GameLibrary.Gameplay.Tweaks.Addons;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class ChallengeTests : EngineTest
    {
        // the app on the free-roam HUD (as a driving scene leaves it) with a new game
        private static UserWallet StartOnTheHUD()
        {
            RegisterScenesWithoutStart(WindowId.G000_HUD);
            SceneManager.LoadScene(GameScenes.APP);
            Assert.True(EngineLoop.RunUntil(() => GameApp.IsInstanceValid && GameApp.Instance.IsReady
                && GameApp.Instance.GetAddon<TweaksBackendAddon>(TweaksBackendAddon.ADDON_TOKEN).Data != null, 10f));
            GameApp.Instance.RequestNewGame();
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance.UserMgr.GetCurrentUser != null, 5f));
            return GameApp.Instance.UserMgr.GetCurrentUser.Wallet;
        }

        // the player's car of a driving scene, with the car loader that spawned it (idle: the test places the car)
        private static Transform Car()
        {
            GameObject loader = new GameObject("CarLoader");
            loader.SetActive(false);
            GameObject car = new GameObject("Car", typeof(BoxCollider), typeof(Rigidbody)) { tag = "Player" };
            AxesRepositionCarBehaviour axes = car.AddComponent<AxesRepositionCarBehaviour>();
            axes.carController = car.AddComponent<RCC_CarControllerV3>();
            axes.respawnPoints = new[] { new ReSpawnPoint(), new ReSpawnPoint() };
            axes._CarLoader = loader.AddComponent<CarLoader>();
            axes._CarLoader.SpawnLocations = new SpawnLocationBehaviour[0];
            return car.transform;
        }

        [Fact]
        public void ARunFromTheZoneThroughTheCheckpointsPaysItsTiersAndAnExitFromThePauseReturnsToFreeRoam()
        {
            UserWallet wallet = StartOnTheHUD();
            WindowManager windows = GameApp.Instance.GetAddon<UIBackendAddon>(UIBackendAddon.ADDON_TOKEN).WindowManager;
            ChallengesManager challenges = GameApp.Instance.GetAddon<ChallengesBackendAddon>(ChallengesBackendAddon.ADDON_TOKEN).ChallengesMgr;
            ECDS2017_CheckpointChallenge challenge = ChallengeAssets.Checkpoint("CITY_CHECKPOINTS_01");
            ChallengeZone.Place(challenge, new Vector3(0f, 0f, 30f), new Vector3(0f, 0f, 100f), new Vector3(0f, 0f, 150f), new Vector3(50f, 0f, 150f), new Vector3(50f, 0f, 200f));
            Transform car = Car();
            System.Func<float, bool> atZ = _z => Vector3.Distance(car.position, new Vector3(0f, 0f, _z)) < 0.01f;
            uint hard = wallet.GetQuantityOfCurrency("Hard"), soft = wallet.GetQuantityOfCurrency("Soft");

            PlayerScreen.MovePlayerCar(new Vector3(0f, 0f, 30f));
            Assert.True(Object.FindObjectOfType<ChallengeToast>() != null);
            PlayerScreen.MovePlayerCar(Vector3.zero);
            Assert.True(Object.FindObjectOfType<ChallengeToast>() == null);
            PlayerScreen.MovePlayerCar(new Vector3(0f, 0f, 30f));
            Assert.True(PlayerScreen.Tap("Start"));
            EngineLoop.RunFor(0.5f);
            Assert.Equal((WindowId.G100_HUD, true), (windows.CurrentWindow.WindowId, atZ(100f)));
            Assert.Equal(0f, Time.timeScale);
            Assert.True(PlayerScreen.Tap("Start"));
            EngineLoop.RunFor(1f);
            Assert.Equal(0f, challenge.ClockTime);
            EngineLoop.RunFor(3f);
            Assert.Equal(1f, Time.timeScale);

            PlayerScreen.MovePlayerCar(new Vector3(0f, 0f, 150f));
            PlayerScreen.MovePlayerCar(new Vector3(50f, 0f, 150f));
            Assert.True(PlayerScreen.MovePlayerCar(new Vector3(50f, 0f, 200f)));
            float time = challenge.ClockTime;
            Assert.InRange(time, 7f, 9.5f);
            Assert.Equal(time, challenge.ECDS2017CheckpointChallengeData.BestTime);
            Assert.Contains(ChallengeUIUtils.GetTimeLabel(time), PlayerScreen.Show());
            Assert.True(PlayerScreen.Tap("Claim"));
            EngineLoop.RunFor(0.5f);
            Assert.Equal((15u, 850u), (wallet.GetQuantityOfCurrency("Hard") - hard, wallet.GetQuantityOfCurrency("Soft") - soft));
            Assert.True(new[] { 1, 2, 3 }.All(challenge.ECDS2017CheckpointChallengeData.IsRewardClaimedByTier));
            Assert.Equal((WindowId.G000_HUD, true, false), (windows.CurrentWindow.WindowId, atZ(30f), challenges.IsAnyChallengeActive));

            Assert.True(PlayerScreen.Tap("Start"));
            EngineLoop.RunFor(0.5f);
            PlayerScreen.Tap("Start");
            EngineLoop.RunFor(4f);
            Assert.True(PlayerScreen.Tap("Pause"));
            EngineLoop.RunFor(0.5f);
            Assert.True(PlayerScreen.Tap("ExitChallenge"));
            EngineLoop.RunFor(0.5f);
            Assert.Equal((WindowId.G000_HUD, 0, true, false, 1f), (windows.CurrentWindow.WindowId, windows.PopupStack.Count, atZ(30f), challenges.IsAnyChallengeActive, Time.timeScale));
        }

        [Fact]
        public void TheTimePicksTheTiersAClaimedTierIsNotPaidAgainAndOnlyAFasterRunIsTheBestTime()
        {
            UserWallet wallet = StartOnTheHUD();
            ECDS2017_CheckpointChallenge challenge = ChallengeAssets.Checkpoint("CITY_CHECKPOINTS_02");
            int newBest = 0;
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

            Assert.Equal((5u, 350u), run(20f));
            Assert.Equal((0u, 50u), run(30f));
            Assert.Equal((10u, 500u), run(10f));
            Assert.Equal((0u, 50u), run(12f));
            Assert.Equal(2, newBest);

            bool saved = false, loaded = false;
            GameApp.Instance.RequestSaveGame(_ok => saved = _ok);
            Assert.True(EngineLoop.RunUntil(() => saved, 5f));
            GameApp.Instance.RequestLoadGame(_ok => loaded = _ok);
            Assert.True(EngineLoop.RunUntil(() => loaded, 5f));
            Assert.InRange(challenge.ECDS2017CheckpointChallengeData.BestTime, 9.9f, 10.1f);
            Assert.True(new[] { 1, 2, 3 }.All(challenge.ECDS2017CheckpointChallengeData.IsRewardClaimedByTier));
            Assert.False(challenge.ECDS2017CheckpointChallengeData.IsRewardClaimedByTier(0));
        }
    }
}
