/*
 * Drives reward boxes end to end through the running app: picking them up in the world by moving
 * the player car, the rewards window's unlock, skip, claim and crate purchase flows, time-based
 * skip prices, daily videos and spawn group cooldowns. Each test starts from a fresh Home through
 * NewGame, then checks state through the static Addon, Data and Wallet accessors. UI steps go
 * through Tap, which waits for the window manager and checks which popup is on top. Reveal plays a
 * P301 reveal to its end. Payouts are checked as the change in WalletTotal, against the amount
 * Contents finds inside the box.
 */
using System;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Rewards;
using DRATAVIO.ECDS2017.Gameplay.Rewards.Implementation;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.UI.Utils;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.Gameplay.Rewards.UI.Windows.Components;
using GameLibrary.OnLine.Time.Addons.Config;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ECDS2017.Tests
{
    public class RewardTests : EngineTest
    {
        /// <summary>
        /// Fixed UTC time the NTP server reports once NewGame(true) installs it. The clock lambda
        /// reads this field on every call, so moving it forward later, as the daily video test
        /// does, changes the time the server reports.
        /// </summary>
        private DateTime m_clock = new DateTime(2030, 1, 1, 12, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Window manager of the current start; reassigned after each restart so Tap always checks
        /// the live one.
        /// </summary>
        private WindowManager m_windows;

        /// <summary>
        /// Resolved through GameApp.Instance on every access and never cached, so after
        /// EngineLoop.Reset and a new ToHome they reach the new app's addon, user data and wallet.
        /// </summary>
        private static RewardBackendAddon Addon => GameApp.Instance.GetAddon<RewardBackendAddon>(RewardBackendAddon.ADDON_TOKEN);
        private static RewardAddonUserData Data => (RewardAddonUserData)GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN);
        private static UserWallet Wallet => GameApp.Instance.UserMgr.GetCurrentUser.Wallet;

        /// The start to Home on a new game, its first boxes in the world; with _ntp the online time is the NTP
        /// server's, set by m_clock.
        private void NewGame(bool _ntp = false)
        {
            // The NTP server is started before the app so the time addon can get its first time
            // from it.
            if (_ntp)
            {
                TimeServers.Start("ntp");
                TimeServers.Ntp.Clock = () => m_clock;
            }
            m_windows = StartTests.ToHome();
            EngineLoop.Paced = true;
            // Without NTP the condition is true at once. With NTP, paced frames wait up to 5
            // seconds for the first online time.
            Assert.True(EngineLoop.RunUntil(() => !_ntp || GameApp.Instance.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN).HasReceivedTime, 5f));
            EngineLoop.Paced = false;
            // Tests that pick up from the first spawn point with a reward need at least one such
            // point.
            Assert.NotEmpty(Data.WorldSpawnPointsWithRewards);
        }

        /// The online time once the NTP server answered again.
        private void Sync()
        {
            TimeManagerBackendAddon time = GameApp.Instance.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN);
            EngineLoop.RunFor(10f);
            // The new request must be accepted; the paced wait then runs until it is no longer in
            // progress.
            Assert.True(time.RequestServerTime());
            EngineLoop.Paced = true;
            Assert.True(EngineLoop.RunUntil(() => !time.RequestInProgess, 5f));
            EngineLoop.Paced = false;
            // One more frame after the answer, so anything updated from the received time has run
            // before the NTP server is stopped and the caller checks it.
            EngineLoop.Frame();
            TimeServers.Stop();
        }

        /// <summary>
        /// Takes the world reward at a spawn point straight into the inventory through the addon,
        /// with no car or trigger. It returns the same object that later shows up in the unlocker
        /// slots, as Assert.Same checks.
        /// </summary>
        private static RewardItem PickUp(int _spawnPointId)
        {
            RewardItem item = Data.GetWorldRewardForSpawnPoint(_spawnPointId);
            Assert.True(Addon.AddReward2InventoryFromWorld(_spawnPointId, item));
            return item;
        }

        /// <summary>
        /// Taps a named on-screen button and waits up to two seconds for the window manager to be
        /// ready. It then requires the given popup on top. The default WindowId.None means no
        /// popup, so a tap that should close a popup is checked as well.
        /// </summary>
        private void Tap(string _button, WindowId _popup = WindowId.None)
        {
            Assert.True(PlayerScreen.Tap(_button), _button);
            Assert.True(EngineLoop.RunUntil(() => m_windows.IsReady, 2f));
            Assert.Equal(_popup, m_windows.CurrentPopup == null ? WindowId.None : m_windows.CurrentPopup.WindowId);
        }

        // P301: the box opened, all its cards turned over, Continue; the cards shown
        private CardItem[] Reveal()
        {
            // Each step is followed by four seconds of game time so the opening and card-turn
            // animations end before the next tap.
            Tap("TapToOpen", WindowId.P301_Rewards);
            EngineLoop.RunFor(4f);
            Tap("OpenAll", WindowId.P301_Rewards);
            EngineLoop.RunFor(4f);
            CardItem[] cards = UnityEngine.Object.FindObjectsOfType<CardItem>();
            // Every card must show its front face before Continue.
            Assert.All(cards, c => Assert.True(c.FrontFaceGO.activeSelf && !c.IsHidden));
            // Continue closes P301 and leaves no popup. The cards are returned so callers can
            // count them or check their DoubleReward marker.
            Tap("Continue");
            return cards;
        }

        // all the wallet holds of what boxes pay
        private static long WalletTotal()
        {
            // Adds hard, soft, the three upgrade point currencies and the blueprint currency of
            // every CarType except the first declared value, as longs. Hard currency is counted
            // too, so a hard currency price shows as a drop here: for example, the chest check
            // expects before - price + Contents.
            return new[] { "Hard", "Soft", ECDS2017Wallet.UPGRADE_POINT_BRAKE_CURRENCY_TOKEN, ECDS2017Wallet.UPGRADE_POINT_HANDLING_CURRENCY_TOKEN, ECDS2017Wallet.UPGRADE_POINT_POWER_CURRENCY_TOKEN }
                .Concat(Enum.GetValues(typeof(CarType)).Cast<CarType>().Skip(1).Select(ECDS2017Wallet.GetBlueprintCurrencyName)).Sum(c => (long)Wallet.GetQuantityOfCurrency(c));
        }

        /// <summary>
        /// Replaces the UI refresh with a counter, so a test can see how often an unlocker item is
        /// asked to redraw without building its UI.
        /// </summary>
        private class CountedItem : RewardUnlockerProxyItem
        {
            public int Updates;

            protected override void UpdateUIState()
            {
                Updates++;
            }
        }

        /// <summary>
        /// The same counter for the list variant of the unlocker item.
        /// </summary>
        private class CountedListItem : RewardUnlockerProxyListItem
        {
            public int Updates;

            protected override void UpdateUIState()
            {
                Updates++;
            }
        }

        /// <summary>
        /// Total quantity inside a mystery box, with each reward cast to a fixed-quantity item. It
        /// is the amount a reveal adds to WalletTotal, doubled for an x2 claim.
        /// </summary>
        private static long Contents(RewardItem _box)
        {
            return ((RewardItemMisteryBox)_box).Rewards.Sum(i => (long)((RewardItemFixQuantity)i).Quantity);
        }

        [Fact]
        public void DrivingIntoABoxPutsItInTheInventoryAndTheHudCounterGoesUp()
        {
            NewGame();
            // Spawns the city's spawn point group; after the next frame it has placed five boxes.
            RewardAssets.SpawnPointGroup(ZoneType.CITY);
            // Tagged Player with a rigidbody and collider, so the box triggers react to it as the
            // car.
            GameObject car = new GameObject("Car", typeof(Rigidbody), typeof(BoxCollider)) { tag = "Player" };
            GameObject hud = new GameObject("Counter");
            // The component is added while the object is inactive, so the label and badge are
            // assigned before Unity runs its Awake and OnEnable on activation.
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
            // Unity's overloaded == reports a destroyed object as null, so this shows the box was
            // removed from the scene.
            Assert.True(box == null);
            Assert.IsType<RewardItemMisteryBox>(Data.RewardInventorySlots[0]);
            Assert.False(Data.WorldHaveRewardForSpawnPoint(1));
            // The label shows one box in the inventory, and the badge is now shown.
            Assert.Equal(("1", true), (counter.NotificationLabel.text, counter.NotificationRoot.activeSelf));
            // The last analytics event records the pickup with spawn id 1 and the free roam
            // context.
            var sent = AmplitudeNS.Amplitude.Instance.Events.Last();
            Assert.Equal(("item_collected", 1, "free_roam"), (sent.Key, (int)sent.Value["spawn_id"], (string)sent.Value["challenge_or_free_roam"]));
        }

        [Fact]
        public void AFullInventoryLeavesTheBoxInTheWorld()
        {
            NewGame();
            RewardAssets.SpawnPointGroup(ZoneType.CITY);
            new GameObject("Car", typeof(Rigidbody), typeof(BoxCollider)) { tag = "Player" };
            EngineLoop.Frame();
            // Visits the boxes in Id order, going back to the origin between each so every box
            // sees a new entry. The inventory holds four, so the fifth is refused.
            foreach (ECDS2017RewardSpawnPoint box in UnityEngine.Object.FindObjectsOfType<ECDS2017RewardSpawnPoint>().OrderBy(b => b.Id))
            {
                PlayerScreen.MovePlayerCar(box.transform.position);
                PlayerScreen.MovePlayerCar(Vector3.zero);
            }
            EngineLoop.Frame();
            Assert.Equal(4, Data.PendingRewardCount);
            // Single proves that exactly one box stayed in the scene, and its spawn point still
            // holds its reward.
            ECDS2017RewardSpawnPoint left = UnityEngine.Object.FindObjectsOfType<ECDS2017RewardSpawnPoint>().Single();
            Assert.True(Data.WorldHaveRewardForSpawnPoint(left.Id));
        }

        [Fact]
        public void ChestsUnlockSkipAndClaimInTheRewardsWindowAndTheRevealPaysWhatTheCardsShow()
        {
            NewGame();
            RewardItem first = PickUp(Data.WorldSpawnPointsWithRewards.First());
            // The first pickup takes its spawn point out of the list, so this call picks up from a
            // different point.
            RewardItem second = PickUp(Data.WorldSpawnPointsWithRewards.First());
            Tap("M300_Rewards");

            // more boxes on screen than the pool has cameras: the last one is shown without its own
            MisteryBoxVisual[] boxes = Enumerable.Range(0, DRATAVIORenderToTexturePool.Instance.renderToTextureObjectPool.Count + 1).Select(_ =>
            {
                // Each visual is built while inactive so its image and chest object are set before
                // its Unity callbacks run. One more visual than the render-to-texture pool holds
                // makes the pool run out.
                GameObject go = new GameObject("Box", typeof(RawImage));
                go.SetActive(false);
                MisteryBoxVisual box = go.AddComponent<MisteryBoxVisual>();
                box.rawImage = go.GetComponent<RawImage>();
                box.renderToTextureObjects = new GameObject("Chests");
                box.renderToTextureObjects.SetActive(false);
                go.SetActive(true);
                return box;
            }).ToArray();
            Assert.True(boxes.Last().renderToTextureObjects.activeSelf);
            // Removed so the visuals do not stay in the scene for the later steps.
            Array.ForEach(boxes, b => UnityEngine.Object.Destroy(b.gameObject));

            Tap("Unlock1");
            RewardUnlocker unlocker = Data.RewardUnlockerSlots[0];
            // Unlock1 puts the first chest into unlocker slot 0 and starts its time.
            Assert.Same(first, unlocker.Reward);
            EngineLoop.RunFor(3f);
            // After 3 seconds of game time, the remaining time shown must be 2 to 4 seconds below
            // the chest's required time, which allows for frame steps. The same text must be on
            // screen.
            Assert.InRange(first.RequiredTime2UnlockInSeconds - unlocker.Time2Display.TotalSeconds, 2.0, 4.0);
            Assert.Contains(TimeUtils.GetDisplayTime(unlocker.Time2Display, true), PlayerScreen.Show());

            // the unlock slot is busy: unlock the second chest now (P305), at the price shown
            Tap("Unlock2", WindowId.P305_Rewards);
            // The price is read from the popup label, so the charge checked below is the one the
            // player was shown.
            uint price = uint.Parse(UnityEngine.Object.FindObjectOfType<ECDS2017_Inventory_UnLockWithHardCurrencyPopUp>().lb_UnlockNowPopUp_ButtonHardCurrency.text);
            long before = WalletTotal();
            Tap("UnlockNow", WindowId.P301_Rewards);
            // One card per reward in the chest; the wallet grows by the contents less the price.
            Assert.Equal(((RewardItemMisteryBox)second).Rewards.Count, Reveal().Length);
            Assert.Equal(before - price + Contents(second), WalletTotal());

            // skip the first's time with hard currency (P304), claim it x2 after a video (P303)
            Tap("Skip1", WindowId.P304_Rewards);
            // Read before OpenNow pays it, as the charge the wallet total must show.
            price = unlocker.RequiredHardCurrency2Unlock;
            before = WalletTotal();
            Tap("OpenNow");
            Tap("Claim1", WindowId.P303_Rewards);
            Tap("ClaimX2", WindowId.P303_Rewards);
            // A video plays before P301 opens, so the test waits for the popup instead of
            // expecting it from the tap.
            Assert.True(EngineLoop.RunUntil(() => m_windows.IsReady && m_windows.CurrentPopup.WindowId == WindowId.P301_Rewards, 2f));
            Assert.All(Reveal(), c => Assert.True(c.DoubleReward.activeSelf));
            Assert.Equal(before - price + 2 * Contents(first), WalletTotal());
            // Both chests are claimed, so all four inventory slots are empty.
            Assert.Equal(new RewardItem[] { null, null, null, null }, Data.RewardInventorySlots);

            // saved
            EngineLoop.RunFor(1f);
            // RunFor(1) gives the save time to finish. Reset and ToHome then act as the next
            // start, which must load the same totals and no rewards.
            EngineLoop.Reset();
            StartTests.ToHome();
            Assert.Equal((before - price + 2 * Contents(first), 0), (WalletTotal(), Data.CurrentRewardCount));
        }

        [Fact]
        public void APremiumCrateBoughtInTheRewardsWindowPaysOutAndTheNextWaitsForItsCurrency()
        {
            NewGame();
            // The crate at the front of the gacha inventory; its reward is what becomes pending.
            GachaUnlocker crate = Data.GachaInventory.First();
            // 4000 soft on top of the new game's 1000 makes the 5000 the crate is charged below.
            Wallet.EarnOfCurrency("Soft", 4000);
            Tap("M300_Rewards");
            long before = WalletTotal();
            Tap("BuyCrate", WindowId.P301_Rewards);
            // Bought but not yet revealed, so its reward is pending to claim.
            Assert.True(Data.HasPending2ClaimReward(crate.Reward));

            // the game quits during the reveal: the next start's OpenCrate reopens the bought crate
            UnityEngine.Application.Quit();
            // After the restart the crate is fetched again from the new Data, because the old
            // reference belongs to the previous start.
            EngineLoop.Reset();
            m_windows = StartTests.ToHome();
            crate = Data.GachaInventory.First();
            Assert.True(Data.HasPending2ClaimReward(crate.Reward));
            Tap("M300_Rewards");
            Tap("OpenCrate", WindowId.P301_Rewards);
            Assert.Equal(((RewardItemMisteryBox)crate.Reward).Rewards.Count, Reveal().Length);
            // 5000 soft paid and the contents added.
            Assert.Equal(before - 5000 + Contents(crate.Reward), WalletTotal());
            Assert.Equal(0, Data.Pending2ClaimRewardCount);
            // The opened crate leaves the gacha inventory.
            Assert.DoesNotContain(crate, Data.GachaInventory);

            // saved with the claim; the next crate costs 60 hard currency: short of it, the game offers more (P302)
            EngineLoop.RunFor(1f);
            // A further restart shows the claim itself was saved.
            EngineLoop.Reset();
            m_windows = StartTests.ToHome();
            Assert.Equal(0, Data.Pending2ClaimRewardCount);
            Tap("M300_Rewards");
            Assert.Equal("60", UnityEngine.Object.FindObjectOfType<M300_GachaClaimController>().GachaPriceLabel.text);
            Tap("BuyCrate", WindowId.P302_Purchase);
            // The wallet's 50 hard is short of 60, so BuyCrate opens P302, spends nothing and
            // leaves no crate pending.
            Assert.Equal((50u, 0), (Wallet.GetQuantityOfCurrency("Hard"), Data.Pending2ClaimRewardCount));
        }

        [Fact]
        public void SkippingTimeCostsTheTweaksPriceOfThePendingTime()
        {
            NewGame();
            // Needs 10800 seconds and can be unlocked by time or hard currency; it holds 3 brake
            // upgrade points.
            RewardItemMisteryBox box = new RewardItemMisteryBox { RequiredTime2UnlockInSeconds = 10800, UnLockedWith = RewardItem.UnlockType.TIME | RewardItem.UnlockType.HARD_CURRENCY };
            box.Rewards.Add(new RewardItemUpgradePoint { Quantity = 3, Type = UpgradeType.BRAKE });
            RewardUnlocker unlocker = new RewardUnlocker();
            // Started at m_clock. With all 10800 seconds still to go, the price is 20.
            unlocker.SetRewardAndStartUnlock(box, m_clock, 0);
            Assert.Equal(20u, unlocker.RequiredHardCurrency2Unlock);
            // 9000 seconds later, 1800 seconds remain, priced at 4.
            unlocker.Tick(false, m_clock.AddSeconds(9000));
            Assert.Equal(4u, unlocker.RequiredHardCurrency2Unlock);

            uint missing = 0;
            // Records the shortfall the wallet reports when a spend fails.
            Wallet.OnShortOnCurrencyEvent.AddListener((_currency, _missing) => missing = _missing);
            // A new game holds 50 hard, so spending 48 leaves 2. That is 2 short of the price of
            // 4: paying fails, reports 2 missing, and the box stays unclaimable.
            Assert.True(Wallet.SpendOfCurrency("Hard", 48));
            Assert.False(unlocker.PayWithHardCurrency());
            Assert.Equal(2u, missing);
            Assert.False(unlocker.CanBeClaim);

            // Earning 2 gives exactly 4. Paying empties the wallet, makes the box claimable and
            // ends the hard currency option.
            Wallet.EarnOfCurrency("Hard", 2);
            Assert.True(unlocker.PayWithHardCurrency());
            Assert.Equal((0u, true, false), (Wallet.GetQuantityOfCurrency("Hard"), unlocker.CanBeClaim, unlocker.CanUseHardCurrency));
            // Claiming pays the 3 brake points into the wallet.
            Assert.True(unlocker.Claim());
            Assert.Equal(3u, Wallet.GetQuantityOfCurrency(ECDS2017Wallet.UPGRADE_POINT_BRAKE_CURRENCY_TOKEN));
        }

        [Fact]
        public void TheDailyVideosRunOutAndComeBackAfterTheRefreshTime()
        {
            // The NTP server is used so video availability follows m_clock.
            NewGame(true);
            RewardItem box = PickUp(Data.WorldSpawnPointsWithRewards.First());
            // Unlocking must be running, and 1.5 seconds pass before the unlocker offers videos.
            Assert.True(Addon.Start2UnlockFromInventory(box));
            RewardUnlocker unlocker = Data.RewardUnlockerSlots[0];
            EngineLoop.RunFor(1.5f);
            Assert.True(unlocker.CanUseVideos);

            // an unlocker's items, given it twice, update once for each online time
            CountedItem item = new GameObject("Item").AddComponent<CountedItem>();
            CountedListItem listItem = new GameObject("ListItem", typeof(Toggle)).AddComponent<CountedListItem>();
            // Both items get the same unlocker twice. The time event below is raised once by hand,
            // and each item must then have updated exactly three times.
            item.SetData(unlocker);
            item.SetData(unlocker);
            listItem.SetData(null, unlocker);
            listItem.SetData(null, unlocker);
            ((TimeManagerBackendAddonConfig)GameApp.Instance.GetAddon<TimeManagerBackendAddon>(TimeManagerBackendAddon.ADDON_TOKEN).AddonConfig).OnTimeReceivedEvent.Invoke(false, m_clock);
            Assert.Equal((3, 3), (item.Updates, listItem.Updates));
            // Eleven tries and ten succeed, so the daily allowance is used up and this unlocker
            // can no longer use videos.
            Assert.Equal(10, Enumerable.Range(0, 11).Count(_ => Data.ConsumeDailyVideo()));
            Assert.False(Data.CanUseDailyVideo);
            Assert.False(unlocker.CanUseVideos);

            // A day and a minute later on the NTP clock, once synced, the refresh time has passed
            // and videos come back.
            m_clock = m_clock.AddDays(1).AddMinutes(1);
            Sync();
            Assert.True(unlocker.CanUseVideos);
        }

        [Fact]
        public void AGroupOnCooldownGetsNoNewBoxUntilItEnds()
        {
            NewGame();
            // Spawn points 10 to 13 are checked as one group, which holds two boxes in a new game.
            int[] group = { 10, 11, 12, 13 };
            Assert.Equal(2, group.Count(Data.WorldHaveRewardForSpawnPoint));
            // The group's cooldown is about 600 seconds, slightly less because of time already
            // run.
            Assert.InRange(Data.GetCooldown("City/G01"), 590.0, 600.0);

            PickUp(group.First(Data.WorldHaveRewardForSpawnPoint));
            // With the group on cooldown, three seconds bring no replacement box.
            EngineLoop.RunFor(3f);
            Assert.Equal(1, group.Count(Data.WorldHaveRewardForSpawnPoint));

            // Ending the cooldown by hand refills the group to two boxes within 1.5 seconds and
            // starts a new cooldown.
            Data.SetCooldown("City/G01", 0);
            EngineLoop.RunFor(1.5f);
            Assert.Equal(2, group.Count(Data.WorldHaveRewardForSpawnPoint));
            Assert.InRange(Data.GetCooldown("City/G01"), 590.0, 600.0);

            // a pickup in another group fills a group off cooldown up to its quantity
            PickUp(group.First(Data.WorldHaveRewardForSpawnPoint));
            Data.SetCooldown("City/G01", 0);
            // The group is down to one box and off cooldown. A pickup in group 14 to 17 refills it
            // to two with no time run.
            PickUp(new[] { 14, 15, 16, 17 }.First(Data.WorldHaveRewardForSpawnPoint));
            Assert.Equal(2, group.Count(Data.WorldHaveRewardForSpawnPoint));
        }
    }
}
