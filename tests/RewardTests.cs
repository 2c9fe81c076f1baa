using System;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Rewards;
using DRATAVIO.ECDS2017.Gameplay.Rewards.Implementation;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Windows;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.Data;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.OnLine.Time.Addons;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class RewardTests : EngineTest
    {
        // ECDS2017User waits for its slot's other types: a user with the game's wallet carries the rewards meanwhile.
        public sealed class User : UserData
        {
            protected override void DefaultPostInitWithPropertiesCustom()
            {
                base.DefaultPostInitWithPropertiesCustom();
                Wallet = new ECDS2017Wallet();
            }

            protected override DataContainer CreateSaveSlot() { return null; }
        }

        private DateTime m_clock = new DateTime(2030, 1, 1, 12, 0, 0, DateTimeKind.Utc);

        private static RewardBackendAddon Addon => GameApp.Instance.GetAddon<RewardBackendAddon>(RewardBackendAddon.ADDON_TOKEN);
        private static RewardAddonUserData Data => (RewardAddonUserData)GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN);
        private static UserWallet Wallet => GameApp.Instance.UserMgr.GetCurrentUser.Wallet;

        /// A new game, its first boxes in the world; with _ntp the online time is the NTP server's, set by m_clock.
        private void NewGame(bool _ntp = false)
        {
            if (_ntp)
            {
                TimeServers.Start("ntp");
                TimeServers.Ntp.Clock = () => m_clock;
            }
            RegisterScenesWithoutStart();
            SceneManager.LoadScene(GameScenes.APP);
            EngineLoop.Frame();
            GameApp.Instance.UserDataClassName = typeof(User).AssemblyQualifiedName;
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance.IsReady, 10f));
            // the tweaks load on a thread, the online time comes from a server: both in real time
            EngineLoop.Paced = true;
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance.GetAddon<TweaksBackendAddon>(TweaksBackendAddon.ADDON_TOKEN).Data != null
                && (!_ntp || GameApp.Instance.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN).HasReceivedTime), 5f));
            EngineLoop.Paced = false;
            GameApp.Instance.RequestNewGame();
            Assert.True(EngineLoop.RunUntil(() => GameApp.Instance.UserMgr.GetCurrentUser != null && Data.WorldSpawnPointsWithRewards.Length > 0, 5f));
        }

        /// The online time once the NTP server answered again.
        private void Sync()
        {
            TimeManagerBackendAddon time = GameApp.Instance.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN);
            EngineLoop.RunFor(10f);
            Assert.True(time.RequestServerTime());
            EngineLoop.Paced = true;
            Assert.True(EngineLoop.RunUntil(() => !time.RequestInProgess, 5f));
            EngineLoop.Paced = false;
            EngineLoop.Frame();
            TimeServers.Stop();
        }

        private static RewardItem PickUp(int _spawnPointId)
        {
            RewardItem item = Data.GetWorldRewardForSpawnPoint(_spawnPointId);
            Assert.True(Addon.AddReward2InventoryFromWorld(_spawnPointId, item));
            return item;
        }

        // all the wallet holds of what boxes pay
        private static long WalletTotal()
        {
            return new[] { "Hard", "Soft", ECDS2017Wallet.UPGRADE_POINT_BRAKE_CURRENCY_TOKEN, ECDS2017Wallet.UPGRADE_POINT_HANDLING_CURRENCY_TOKEN, ECDS2017Wallet.UPGRADE_POINT_POWER_CURRENCY_TOKEN }
                .Concat(Enum.GetValues(typeof(CarType)).Cast<CarType>().Skip(1).Select(ECDS2017Wallet.GetBlueprintCurrencyName)).Sum(c => (long)Wallet.GetQuantityOfCurrency(c));
        }

        private static long Contents(RewardItem _box)
        {
            return ((RewardItemMisteryBox)_box).Rewards.Sum(i => (long)((RewardItemFixQuantity)i).Quantity);
        }

        [Fact]
        public void DrivingIntoABoxPutsItInTheInventoryAndTheHudCounterGoesUp()
        {
            NewGame();
            RewardAssets.SpawnPointGroup(ZoneType.CITY);
            GameObject car = new GameObject("Car", typeof(Rigidbody), typeof(BoxCollider)) { tag = "Player" };
            GameObject hud = new GameObject("Counter");
            hud.SetActive(false);
            RewardQueueCounter counter = hud.AddComponent<RewardQueueCounter>();
            counter.NotificationRoot = new GameObject("Badge");
            counter.NotificationLabel = new GameObject("Label").AddComponent<TextMeshProUGUI>();
            hud.SetActive(true);
            EngineLoop.Frame();
            ECDS2017RewardSpawnPoint[] boxes = UnityEngine.Object.FindObjectsOfType<ECDS2017RewardSpawnPoint>();
            Assert.Equal(5, boxes.Length);
            Assert.False(counter.NotificationRoot.activeSelf);

            ECDS2017RewardSpawnPoint box = boxes.First(b => b.Id == 1);
            Assert.True(PlayerScreen.MovePlayerCar(box.transform.position));
            EngineLoop.Frame();
            Assert.True(box == null);
            Assert.IsType<RewardItemMisteryBox>(Data.RewardInventorySlots[0]);
            Assert.False(Data.WorldHaveRewardForSpawnPoint(1));
            Assert.Equal(("1", true), (counter.NotificationLabel.text, counter.NotificationRoot.activeSelf));
        }

        [Fact]
        public void AFullInventoryLeavesTheBoxInTheWorld()
        {
            NewGame();
            RewardAssets.SpawnPointGroup(ZoneType.CITY);
            new GameObject("Car", typeof(Rigidbody), typeof(BoxCollider)) { tag = "Player" };
            EngineLoop.Frame();
            foreach (ECDS2017RewardSpawnPoint box in UnityEngine.Object.FindObjectsOfType<ECDS2017RewardSpawnPoint>().OrderBy(b => b.Id))
            {
                PlayerScreen.MovePlayerCar(box.transform.position);
                PlayerScreen.MovePlayerCar(Vector3.zero);
            }
            EngineLoop.Frame();
            Assert.Equal(4, Data.PendingRewardCount);
            ECDS2017RewardSpawnPoint left = UnityEngine.Object.FindObjectsOfType<ECDS2017RewardSpawnPoint>().Single();
            Assert.True(Data.WorldHaveRewardForSpawnPoint(left.Id));
        }

        [Fact]
        public void AChestUnlocksOnTheServersTimeKeepsItsCountdownInTheSaveAndPaysWhatItHolds()
        {
            NewGame(true);
            RewardItem box = PickUp(Data.WorldSpawnPointsWithRewards.First());
            int unlocks = 0;
            ((RewardBackendAddonConfig)Addon.AddonConfig).OnStartUnlockEvent.AddListener(() => unlocks++);
            Assert.True(Addon.Start2UnlockFromInventory(box));
            Assert.False(Addon.Start2UnlockFromInventory(box));
            Assert.Equal(1, unlocks);
            RewardUnlocker unlocker = Data.RewardUnlockerSlots[0];
            Assert.InRange(box.RequiredTime2UnlockInSeconds - unlocker.Time2Display.TotalSeconds, 0.0, 2.0);

            bool loaded = false;
            GameApp.Instance.RequestSaveGame(_ok => GameApp.Instance.RequestLoadGame(_done => loaded = _done));
            Assert.True(EngineLoop.RunUntil(() => loaded, 2f));
            unlocker = Data.RewardUnlockerSlots[0];
            Assert.False(unlocker.CanBeClaim);
            Assert.InRange(box.RequiredTime2UnlockInSeconds - unlocker.Time2Display.TotalSeconds, 0.0, 2.0);

            m_clock = m_clock.AddSeconds(box.RequiredTime2UnlockInSeconds + 60);
            Sync();
            Assert.True(unlocker.CanBeClaim);
            long before = WalletTotal();
            Assert.True(Data.ClaimRewardFromUnlocker(unlocker));
            Assert.Equal(before + Contents(unlocker.Reward), WalletTotal());
            Assert.Null(Data.RewardUnlockerSlots[0]);
            Assert.False(unlocker.Claim());
        }

        [Fact]
        public void ABoughtGachaCratePaysOutAndANewOneTakesItsPlace()
        {
            NewGame();
            GachaUnlocker crate = Data.GachaInventory.First();
            Assert.True(crate.CanBeClaim && crate.CanUseSoftCurrency && !crate.CanUseHardCurrency);
            Assert.Equal(5000u, crate.RequiredSoftCurrency2Unlock);
            Assert.False(Wallet.HasOfCurrencyAtLeast("Soft", crate.RequiredSoftCurrency2Unlock));

            Wallet.EarnOfCurrency("Soft", 5000);
            Assert.True(Wallet.SpendOfCurrency("Soft", crate.RequiredSoftCurrency2Unlock));
            Data.AddPending2ClaimReward(crate.Reward, false);
            Assert.True(Data.HasPending2ClaimReward(Data.GachaInventory.First().Reward));
            long before = WalletTotal();
            Assert.True(Data.ClaimGachaFromUnlocker(crate));
            Data.RemovePending2ClaimReward(crate.Reward);
            Assert.Equal(before + Contents(crate.Reward), WalletTotal());
            Assert.Equal(0, Data.Pending2ClaimRewardCount);
            Assert.Equal(new[] { 1, 2 }, Data.GachaInventory.Select(g => g.UserIdData).OrderBy(i => i));
            Assert.DoesNotContain(crate, Data.GachaInventory);
        }

        [Fact]
        public void SkippingTimeCostsTheTweaksPriceOfThePendingTime()
        {
            NewGame();
            RewardItemMisteryBox box = new RewardItemMisteryBox { RequiredTime2UnlockInSeconds = 10800, UnLockedWith = RewardItem.UnlockType.TIME | RewardItem.UnlockType.HARD_CURRENCY };
            box.Rewards.Add(new RewardItemUpgradePoint { Quantity = 3, Type = UpgradeType.BRAKE });
            RewardUnlocker unlocker = new RewardUnlocker();
            unlocker.SetRewardAndStartUnlock(box, m_clock, 0);
            Assert.Equal(20u, unlocker.RequiredHardCurrency2Unlock);
            unlocker.Tick(false, m_clock.AddSeconds(9000));
            Assert.Equal(4u, unlocker.RequiredHardCurrency2Unlock);

            uint missing = 0;
            Wallet.OnShortOnCurrencyEvent.AddListener((_currency, _missing) => missing = _missing);
            Assert.True(Wallet.SpendOfCurrency("Hard", 48));
            Assert.False(unlocker.PayWithHardCurrency());
            Assert.Equal(2u, missing);
            Assert.False(unlocker.CanBeClaim);

            Wallet.EarnOfCurrency("Hard", 2);
            Assert.True(unlocker.PayWithHardCurrency());
            Assert.Equal((0u, true, false), (Wallet.GetQuantityOfCurrency("Hard"), unlocker.CanBeClaim, unlocker.CanUseHardCurrency));
            Assert.True(unlocker.Claim());
            Assert.Equal(3u, Wallet.GetQuantityOfCurrency(ECDS2017Wallet.UPGRADE_POINT_BRAKE_CURRENCY_TOKEN));
        }

        [Fact]
        public void TheDailyVideosRunOutAndComeBackAfterTheRefreshTime()
        {
            NewGame(true);
            RewardItem box = PickUp(Data.WorldSpawnPointsWithRewards.First());
            Assert.True(Addon.Start2UnlockFromInventory(box));
            RewardUnlocker unlocker = Data.RewardUnlockerSlots[0];
            EngineLoop.RunFor(1.5f);
            Assert.True(unlocker.CanUseVideos);
            Assert.Equal(10, Enumerable.Range(0, 11).Count(_ => Data.ConsumeDailyVideo()));
            Assert.False(Data.CanUseDailyVideo);
            Assert.False(unlocker.CanUseVideos);

            m_clock = m_clock.AddDays(1).AddMinutes(1);
            Sync();
            Assert.True(unlocker.CanUseVideos);
        }

        [Fact]
        public void AGroupOnCooldownGetsNoNewBoxUntilItEnds()
        {
            NewGame();
            int[] group = { 10, 11, 12, 13 };
            Assert.Equal(2, group.Count(Data.WorldHaveRewardForSpawnPoint));
            Assert.InRange(Data.GetCooldown("City/G01"), 590.0, 600.0);

            PickUp(group.First(Data.WorldHaveRewardForSpawnPoint));
            EngineLoop.RunFor(3f);
            Assert.Equal(1, group.Count(Data.WorldHaveRewardForSpawnPoint));

            Data.SetCooldown("City/G01", 0);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(2, group.Count(Data.WorldHaveRewardForSpawnPoint));
            Assert.InRange(Data.GetCooldown("City/G01"), 590.0, 600.0);
        }
    }
}
