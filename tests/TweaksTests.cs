/*
 * Loads the game tweaks through the tweaks addon, plain and as a password-protected zip, and
 * checks its answers to garage, store and reward queries. LoadTweaks loads the app scene and runs
 * one frame so the tweaks config exists. It lets _setup change the config before loading, then
 * paces the loop while waiting up to 10 seconds for the loaded event. The listener is attached
 * before any further frame runs, so the event can't pass unseen.
 */
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Store.Implementation;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.Gameplay.Tweaks.Addons.Config;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Need = DRATAVIO.ECDS2017.Gameplay.Common.Enums.CarUpgradeParameterType;

namespace ECDS2017.Tests
{
    public class TweaksTests : EngineTest
    {
        /// Starts the app scene as the player does, lets _setup change the tweaks config, and waits for the tweaks.
        static ECDS2017TweaksData LoadTweaks(System.Action<TweaksBackendAddonConfig> _setup = null)
        {
            GameScenes.Register();
            SceneManager.LoadScene(GameScenes.APP);
            EngineLoop.Frame();
            TweaksBackendAddonConfig config = GameApp.Instance.Addons.OfType<TweaksBackendAddonConfig>().Single();
            _setup?.Invoke(config);
            bool loaded = false;
            config.OnTweaksLoadedEvent.AddListener(() => loaded = true);
            EngineLoop.Paced = true;
            Assert.True(EngineLoop.RunUntil(() => loaded, 10f));
            EngineLoop.Paced = false;
            return (ECDS2017TweaksData)GameApp.Instance.GetAddon<TweaksBackendAddon>(TweaksBackendAddon.ADDON_TOKEN).Data;
        }

        [Fact]
        public void TweaksLoadThroughTheAddonAndAnswerTheGameQueries()
        {
            ECDS2017TweaksData tweaks = LoadTweaks();

            // garage: classes, upgrade requisites by level, paints
            Assert.Equal(CarClassType.HYPERCAR, tweaks.GetCarClassFromCarId(CarType.SC08_HYPERSPORT));
            // An invalid car maps to the invalid class rather than throwing.
            Assert.Equal(CarClassType.INVALID, tweaks.GetCarClassFromCarId(CarType.INVALID));
            Assert.Equal(3, tweaks.GetMaxCarStat(CarType.SC07_FORZONGTX, UpgradeType.BRAKE));
            // The brake's level 1 needs five requirements in this order, and the sequence
            // comparison makes the order count.
            Assert.Equal(new[] { (Need.SOFT_CURRENCY, 500), (Need.NEED_BRAKE_UPGRADE_POINT, 4), (Need.BLUEPRINT, 2), (Need.NEEDED_POWER_LEVEL_AT, 1), (Need.NEEDED_CONTROL_LEVEL_AT, 1) },
                tweaks.GetUpgradeRequisitesForStatAndLevel(CarType.SC07_FORZONGTX, UpgradeType.BRAKE, 1).Requirements.Select(r => (r.RequirementType, r.Quantity)));
            // Level 3 is the brake's maximum from the line above, so it has no requisites and
            // returns null.
            Assert.Null(tweaks.GetUpgradeRequisitesForStatAndLevel(CarType.SC07_FORZONGTX, UpgradeType.BRAKE, 3));
            Assert.Equal(1.3f, tweaks.GetPowerFactor(CarType.SC01_MAXI5, 9));
            Assert.Equal(300u, tweaks.GetCarPaintCustomization(CarColorType.RED).SoftCurrenctPrice);
            // Car to blueprint and back gives the same car.
            Assert.Equal(CarType.SUV01_ARENA, tweaks.GetCarIdFromBlueprint(tweaks.GetBlueprintFromCarId(CarType.SUV01_ARENA)));
            // Handling upgrades use the control item as their blueprint.
            Assert.Equal(ItemType.UPGRADE_CONTROL, tweaks.GetBlueprintFromUpgradeType(UpgradeType.HANDLING));

            // store: packs and the packs recommended to a user short of currency
            Assert.Equal(50u, ((StoreSoftCurrencyItem)tweaks.GetStoreCurrencyItem4Pack(PackSoftCurrencyType.PACK_2)).HardCurrencyPrice);
            // Recommendations depend on the amount short: 101 gives PACK_2 as first pack, and 550
            // gives PACK_3 as second.
            Assert.Equal((PackHardCurrencyType.PACK_2, PackHardCurrencyType.PACK_3), (tweaks.GetRecommendedHardCurrencyPack(101).Pack1, tweaks.GetRecommendedHardCurrencyPack(550).Pack2));
            Assert.Equal(PackSoftCurrencyType.PACK_3, tweaks.GetRecommendedSoftCurrencyPack(100000).Pack1);

            // rewards: box timers by cycle, video skips, time to hard currency by the step the time left reaches
            Assert.Equal(new[] { 900, 1800, 3600, 86400 }, new[] { 1, 2, 7 }.Select(c => tweaks.GetTimerForBoxAndCycle(BoxFreeRoamType.COMMON, c)).Append(tweaks.GetTimerForBoxAndCycle(BoxFreeRoamType.INVALID, 1)));
            // Times left of 10, 3600 and -1 map to skips of 900, 1800 and 7200 s.
            Assert.Equal(new[] { 900, 1800, 7200 }, new[] { 10, 3600, -1 }.Select(tweaks.GetVideoAdsSkipSeconds));
            // With the first two arguments zero, 100, 900, 5000 and 90000 s left cost 1, 4, 10 and
            // 40 hard.
            Assert.Equal(new[] { 1u, 4u, 10u, 40u }, new[] { 100, 900, 5000, 90000 }.Select(s => tweaks.Time2HardCurrencyConversion(0, 0, s)));
        }

        [Fact]
        public void ZippedTweaksWithAPasswordLoad()
        {
            ECDS2017TweaksData tweaks = LoadTweaks(c =>
            {
                // The flag, the password and the data built with that same password are set
                // together before loading starts.
                c.IsCompressed = true;
                c.CompressionPassword = "tweaks";
                c.TweaksData = TweaksAsset.Build(true, "tweaks");
            });

            // Spot counts prove the unzipped data was parsed, not just opened.
            Assert.Equal(12, tweaks.CarOrder.Count);
            Assert.Equal(4, tweaks.RewardClusters.Count);
        }
    }
}
