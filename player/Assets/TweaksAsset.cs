/*
 * Fills one ECDS2017TweaksData from the static tables in the Data region and writes it with the
 * BinaryStream serializer into a TextAsset, zipped or not. Data() walks each table in turn:
 * CarUpgrade and Price build the car requirements, and Upgrades, Currencies and Blueprints build
 * reward item lists whose probabilities are cumulative and end at 100. Build calls Data() afresh
 * on every call, so the tables are the only source of the values. Setup puts such an asset on a
 * TweaksBackendAddonConfig together with the data class name and PrintLoaded, which logs counts
 * read back from the loaded addon.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarCustomization;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUnlock;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.CarUpgrade;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Gachas;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Rewards;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Store;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Store.Implementation;
using GameLibrary.Core.App;
using GameLibrary.Core.Data.Serialization;
using GameLibrary.Gameplay.Tweaks.Addons;
using GameLibrary.Gameplay.Tweaks.Addons.Config;
using GameLibrary.Gameplay.Tweaks.Data;
using GameLibrary.Serializers.FileSystem.Data.Serialization.BinaryStream;
using ICSharpCode.SharpZipLib.Zip;
using UnityEngine;
using BoxItem = DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Rewards.RewardItem;
using CrateItem = DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Gachas.RewardItem;
using Items = System.Collections.Generic.IEnumerable<(DRATAVIO.ECDS2017.Gameplay.Common.Enums.ItemType Type, int Quantity, int Probability)>;
using Need = DRATAVIO.ECDS2017.Gameplay.Common.Enums.CarUpgradeParameterType;

namespace ECDS2017.Player
{
    /// The game-design data (tweaks) as Unity's editor made the asset: an ECDS2017TweaksData written by the
    /// BinaryStream serializer into a TextAsset, or zipped (entry "data", optional password).
    public static class TweaksAsset
    {
        /// <summary>
        /// Full name of ECDS2017TweaksData, given to the config as the class to create; it is a
        /// plain string, so renaming or moving that class means changing it here too.
        /// </summary>
        public const string DATA_CLASS_NAME = "DRATAVIO.ECDS2017.Gameplay.Tweaks.ECDS2017TweaksData";

        #region Data

        // car, class, initial rank, price in soft currency or in its blueprints (0: the car every user has)
        static readonly (CarType Car, CarClassType Class, int Rank, int Soft, int Blueprints)[] s_cars =
        {
            (CarType.SC01_MAXI5, CarClassType.LIGHTWEIGHT, 10, 500, 10),
            (CarType.SC02_SUPERLIGHT, CarClassType.LIGHTWEIGHT, 12, 3000, 15),
            (CarType.SC03_GALLOPGT, CarClassType.CLASSIC, 15, 5000, 20),
            (CarType.SC04_SUPERWASP, CarClassType.SPORT, 20, 8000, 25),
            (CarType.SC05_SUPERTURISMO, CarClassType.ELECTRIC, 22, 10000, 30),
            (CarType.SC06_REBEL, CarClassType.CLASSIC, 18, 6000, 20),
            (CarType.SC07_FORZONGTX, CarClassType.SPORT, 15, 0, 0),
            (CarType.SC08_HYPERSPORT, CarClassType.HYPERCAR, 30, 25000, 50),
            (CarType.SUV01_ARENA, CarClassType.OFFROAD, 12, 4000, 15),
            (CarType.SUV02_CONQUEROR, CarClassType.OFFROAD, 16, 7000, 20),
            (CarType.SUV03_SAURUS, CarClassType.OFFROAD, 20, 9000, 25),
            (CarType.SUV04_BOXER, CarClassType.OFFROAD, 24, 12000, 30),
        };

        // a car's blueprints are the reward item 100 + its CarType
        const int BLUEPRINT_ITEM = 100;

        // every stat of every car: factor at levels 0..3, and each level's price, the other stats' level needed, ranks gained
        // (a new game's 1000 soft currency buys the first car, a paint and a first upgrade)
        static readonly float[] s_statFactors = { 1f, 1.1f, 1.2f, 1.3f };
        /// <summary>
        /// One row for each step up, from level 0 to 1, 1 to 2 and 2 to 3, matching the four
        /// factors above; a zero in Points, Blueprints or OtherStatsAt adds no requirement (see
        /// CarUpgrade). The Ranks add up to 20 for each stat, so a car can gain 3 × 20 = 60 ranks
        /// over its initial one.
        /// </summary>
        static readonly (int Soft, int Points, int Blueprints, int OtherStatsAt, int Ranks)[] s_statLevels =
        {
            (100, 0, 0, 0, 5),
            (500, 4, 2, 1, 5),
            (1000, 8, 4, 2, 10),
        };

        // stat, its upgrade points, the requisite of a level of it
        static readonly (UpgradeType Stat, Need Points, Need LevelAt)[] s_stats =
        {
            (UpgradeType.POWER, Need.NEED_POWER_UPGRADE_POINT, Need.NEEDED_POWER_LEVEL_AT),
            (UpgradeType.BRAKE, Need.NEED_BRAKE_UPGRADE_POINT, Need.NEEDED_BRAKE_LEVEL_AT),
            (UpgradeType.HANDLING, Need.NEED_CONTROL_UPGRADE_POINT, Need.NEEDED_CONTROL_LEVEL_AT),
        };

        // paint, price in soft currency
        static readonly (CarColorType Color, uint Price)[] s_paints =
        {
            (CarColorType.WHITE, 100), (CarColorType.BLACK, 100), (CarColorType.RED, 300),
            (CarColorType.BLUE, 300), (CarColorType.YELLOW, 500), (CarColorType.GREEN, 500),
        };

        // store packs: amount (and the price in hard currency of soft currency packs; 0: from a video)
        static readonly (PackHardCurrencyType Pack, uint Amount)[] s_hardPacks =
        {
            (PackHardCurrencyType.PACK_1, 100), (PackHardCurrencyType.PACK_2, 550), (PackHardCurrencyType.PACK_3, 1200),
            (PackHardCurrencyType.PACK_4, 2500), (PackHardCurrencyType.VIDEO, 5),
        };
        /// <summary>
        /// Data writes a row whose Hard is 0 as a plain StoreCurrencyItem, with no hard currency
        /// price, and every other row as a StoreSoftCurrencyItem with HardCurrencyPrice set.
        /// </summary>
        static readonly (PackSoftCurrencyType Pack, uint Amount, uint Hard)[] s_softPacks =
        {
            (PackSoftCurrencyType.PACK_1, 1000, 10), (PackSoftCurrencyType.PACK_2, 5500, 50), (PackSoftCurrencyType.PACK_3, 12000, 100),
            (PackSoftCurrencyType.PACK_4, 26000, 200), (PackSoftCurrencyType.VIDEO, 100, 0),
        };

        // short of min..max currency: the two packs offered
        static readonly (uint Min, uint Max, PackHardCurrencyType Pack1, PackHardCurrencyType Pack2)[] s_hardRecommended =
        {
            (0, 100, PackHardCurrencyType.PACK_1, PackHardCurrencyType.PACK_2),
            (101, 550, PackHardCurrencyType.PACK_2, PackHardCurrencyType.PACK_3),
            (551, uint.MaxValue, PackHardCurrencyType.PACK_3, PackHardCurrencyType.PACK_4),
        };
        /// <summary>
        /// As in the hard currency table, the rows run from 0 to uint.MaxValue with no gap or
        /// overlap, and each row's Max is the amount of its Pack1 (1000 for PACK_1, 5500 for
        /// PACK_2).
        /// </summary>
        static readonly (uint Min, uint Max, PackSoftCurrencyType Pack1, PackSoftCurrencyType Pack2)[] s_softRecommended =
        {
            (0, 1000, PackSoftCurrencyType.PACK_1, PackSoftCurrencyType.PACK_2),
            (1001, 5500, PackSoftCurrencyType.PACK_2, PackSoftCurrencyType.PACK_3),
            (5501, uint.MaxValue, PackSoftCurrencyType.PACK_3, PackSoftCurrencyType.PACK_4),
        };

        // time left to hard currency, from the longest: the first step the time left reaches
        static readonly (int Seconds, uint Hard)[] s_time2Hard = { (28800, 40), (10800, 20), (3600, 10), (900, 4), (0, 1) };

        // from that time left on, a video skips that many seconds
        static readonly (int Pending, int Skip)[] s_videoSkips = { (0, 900), (3600, 1800), (10800, 3600), (28800, 7200) };

        // a free-roam box: its look, the seconds it takes to open cycle after cycle, and its rewards by tiers
        static readonly Dictionary<BoxFreeRoamType, (VisualType Visual, int[] Timers, (int Quantity, Items Items)[] Tiers)> s_boxes =
            new Dictionary<BoxFreeRoamType, (VisualType, int[], (int, Items)[])>
        {
            // Every box that s_groups draws must be a key here: Data reads s_boxes[odds.Box] for
            // its look and tiers, and a missing key throws KeyNotFoundException.
            [BoxFreeRoamType.COMMON] = (VisualType.ORANGE_BOX, new[] { 900, 1800, 3600 },
                new[] { (2, Upgrades(1, 100)) }),
            [BoxFreeRoamType.RARE] = (VisualType.BLUE_BOX, new[] { 3600, 7200 },
                new[] { (3, Upgrades(2, 250)), (1, Blueprints(2, CarType.SC01_MAXI5, CarType.SUV01_ARENA)) }),
            [BoxFreeRoamType.EPIC] = (VisualType.GREEN_BOX, new[] { 10800 },
                new[] { (3, Currencies(500, 5)), (2, Blueprints(3, CarType.SC04_SUPERWASP, CarType.SUV03_SAURUS)) }),
            [BoxFreeRoamType.LEGENDARY] = (VisualType.PURPLE_BOX, new[] { 28800 },
                new[] { (4, Currencies(1000, 10)), (2, Blueprints(5, CarType.SC08_HYPERSPORT)) }),
        };

        // cluster, group, spawn points, boxes there at once, cooldown seconds, boxes drawn (cumulative probabilities in 0..100)
        static readonly (ClusterType Cluster, GroupType Group, int[] Points, int Quantity, int Cooldown,
            (BoxFreeRoamType Box, int Probability)[] Boxes)[] s_groups =
        {
            (ClusterType.FirstTutorial, GroupType.G01, new[] { 1 }, 1, 0, new[] { (BoxFreeRoamType.COMMON, 100) }),
            (ClusterType.City, GroupType.G01, new[] { 10, 11, 12, 13 }, 2, 600, FreeRoamOdds()),
            (ClusterType.City, GroupType.G02, new[] { 14, 15, 16, 17 }, 2, 600, FreeRoamOdds()),
            (ClusterType.Offroad, GroupType.G01, new[] { 20, 21, 22, 23 }, 2, 900, FreeRoamOdds()),
            (ClusterType.Airport, GroupType.G01, new[] { 30, 31, 32, 33 }, 2, 900, FreeRoamOdds()),
        };

        // gacha crate, look, currency and price; a new one each day
        static readonly (int Id, VisualType Visual, ItemType Currency, int Price, (int Quantity, Items Items)[] Tiers)[] s_gachas =
        {
            (1, VisualType.PURPLE_BOX, ItemType.SOFT_CURRENCY, 5000,
                new[] { (4, Upgrades(3, 500)), (2, Blueprints(4, CarType.SC03_GALLOPGT, CarType.SC06_REBEL)) }),
            (2, VisualType.COPPER_BOX, ItemType.HARD_CURRENCY, 60,
                new[] { (4, Currencies(1500, 10)), (3, Blueprints(6, CarType.SC05_SUPERTURISMO, CarType.SC08_HYPERSPORT)) }),
        };

        /// <summary>
        /// A new array on each call, so each group gets its own. As cumulative odds these give
        /// COMMON 70%, RARE 20%, EPIC 8% and LEGENDARY 2%, and the last value matches the
        /// MaxBoxProbability of 100 that Data sets.
        /// </summary>
        static (BoxFreeRoamType, int)[] FreeRoamOdds()
        {
            return new[] { (BoxFreeRoamType.COMMON, 70), (BoxFreeRoamType.RARE, 90), (BoxFreeRoamType.EPIC, 98),
                (BoxFreeRoamType.LEGENDARY, 100) };
        }

        /// <summary>
        /// Cumulative odds: soft currency 40%, then 20% each for power, brake and control upgrade
        /// points, every item giving _points of them.
        /// </summary>
        static Items Upgrades(int _points, int _soft)
        {
            return new[] { (ItemType.SOFT_CURRENCY, _soft, 40), (ItemType.UPGRADE_POWER, _points, 60), (ItemType.UPGRADE_BRAKE, _points, 80),
                (ItemType.UPGRADE_CONTROL, _points, 100) };
        }

        /// <summary>
        /// Soft currency 70% of the time, hard currency the other 30%.
        /// </summary>
        static Items Currencies(int _soft, int _hard)
        {
            return new[] { (ItemType.SOFT_CURRENCY, _soft, 70), (ItemType.HARD_CURRENCY, _hard, 100) };
        }

        /// <summary>
        /// An empty _cars yields no items. The result is a lazy Select, so Data re-runs it each
        /// time it enumerates a tier.
        /// </summary>
        static Items Blueprints(int _quantity, params CarType[] _cars)
        {
            // The item type is 100 + the car, the same number that Data maps back to the car in
            // Blueprint2CarId. The odds are split evenly by integer division and stay cumulative:
            // two cars give 50 and 100, three give 33, 66 and 100. The last is always 100 because
            // 100 * n / n is 100.
            return _cars.Select((_car, _i) => ((ItemType)(BLUEPRINT_ITEM + (int)_car), _quantity, 100 * (_i + 1) / _cars.Length));
        }

        #endregion

        /// The tweaks data filled from the tables above.
        public static ECDS2017TweaksData Data()
        {
            // The cooldown of 86400 seconds is one day.
            ECDS2017TweaksData data = new ECDS2017TweaksData { MaxDailyVideoLimit = 10, MaxDailyVideoLimitCooldownTimer = 86400 };
            foreach (var car in s_cars)
            {
                data.CarOrder.Add(car.Car);
                data.CarId2CarClass[(int)car.Car] = (int)car.Class;
                data.Blueprint2CarId[BLUEPRINT_ITEM + (int)car.Car] = (int)car.Car;
                data.CarUpgrades.Add(CarUpgrade(car.Car, car.Rank));
                // No CarUnlockRequirement entry is written for a car with no soft price, so its
                // Blueprints value is not used.
                if (car.Soft > 0)
                {
                    data.CarUnlockRequirements.Add(new CarUnlockRequirement
                    {
                        CarId = car.Car,
                        Requirements = { Price(Need.SOFT_CURRENCY, car.Soft), Price(Need.BLUEPRINT, car.Blueprints) }
                    });
                }
            }
            data.CarPaintCustomizations.AddRange(s_paints.Select(p => new CarPaintCustomization { Color = p.Color, SoftCurrenctPrice = p.Price }));
            foreach (var pack in s_hardPacks)
            {
                data.HardCurrencyPacks[(int)pack.Pack] = new StoreCurrencyItem { Amount = pack.Amount };
            }
            foreach (var pack in s_softPacks)
            {
                data.SoftCurrencyPacks[(int)pack.Pack] = pack.Hard == 0 ? new StoreCurrencyItem { Amount = pack.Amount }
                    : new StoreSoftCurrencyItem { Amount = pack.Amount, HardCurrencyPrice = pack.Hard };
            }
            data.HardCurrencyRecommendedPacks.AddRange(s_hardRecommended.Select(r =>
                new RecommendedHardCurrencyPack { MinAmount = r.Min, MaxAmount = r.Max, Pack1 = r.Pack1, Pack2 = r.Pack2 }));
            data.SoftCurrencyRecommendedPacks.AddRange(s_softRecommended.Select(r =>
                new RecommendedSoftCurrencyPack { MinAmount = r.Min, MaxAmount = r.Max, Pack1 = r.Pack1, Pack2 = r.Pack2 }));
            foreach (var step in s_time2Hard)
            {
                // Keyed by seconds, in the table's order from the longest time left to the
                // shortest.
                data.Time2HardCurrencyConversions[step.Seconds] = step.Hard;
            }
            data.VideoAdsSkipTimers.AddRange(s_videoSkips.Select(v =>
                new VideoAdsSkipTimer { PendingSeconds = v.Pending, ViewAdWillSkipSeconds = v.Skip }));
            // One BoxOpeningTime for each entry in s_boxes, holding its cycle timers in the order
            // given.
            foreach (var box in s_boxes)
            {
                BoxOpeningTime time = new BoxOpeningTime { Id = box.Key };
                time.CycleTimers.AddRange(box.Value.Timers);
                data.BoxOpeningTimes.Add(time);
            }
            foreach (var group in s_groups)
            {
                // Groups that share a cluster go into one Cluster, kept in order of first
                // appearance. City appears twice, so this data gives four clusters, City holding
                // G01 and G02.
                Cluster cluster = data.RewardClusters.FirstOrDefault(c => c.Id == group.Cluster);
                if (cluster == null)
                {
                    data.RewardClusters.Add(cluster = new Cluster { Id = group.Cluster });
                }
                // MaxBoxProbability 100 is the top of the cumulative odds that FreeRoamOdds and
                // the tutorial row use.
                Group spawns = new Group { Id = group.Group, Quantity = group.Quantity, CooldownSeconds = group.Cooldown, MaxBoxProbability = 100 };
                spawns.SpawnPoints.AddRange(group.Points);
                foreach (var odds in group.Boxes)
                {
                    // Each group builds its own FreeRoamBox and tier objects from s_boxes, so a
                    // box drawn in several groups is a separate object in each.
                    FreeRoamBox box = new FreeRoamBox { Id = odds.Box, VisualId = s_boxes[odds.Box].Visual, Probability = odds.Probability };
                    foreach (var tier in s_boxes[odds.Box].Tiers)
                    {
                        FreeRoamTierReward reward = new FreeRoamTierReward { Quantity = tier.Quantity, MaxItemProbability = 100 };
                        reward.RewardItems.AddRange(tier.Items.Select(i => new BoxItem { Type = i.Type, Quantity = i.Quantity, Probability = i.Probability }));
                        box.TierReward.Add(reward);
                    }
                    spawns.Boxes.Add(box);
                }
                cluster.Groups.Add(spawns);
            }
            foreach (var gacha in s_gachas)
            {
                // TimerSeconds 86400 gives one day for each crate.
                GachaBox box = new GachaBox { Id = gacha.Id, VisualId = gacha.Visual, TimerSeconds = 86400, CurrencyType = gacha.Currency, Price = gacha.Price };
                foreach (var tier in gacha.Tiers)
                {
                    GachaTierReward reward = new GachaTierReward { Quantity = tier.Quantity, MaxItemProbability = 100 };
                    reward.RewardItems.AddRange(tier.Items.Select(i => new CrateItem { Type = i.Type, Quantity = i.Quantity, Probability = i.Probability }));
                    box.TierReward.Add(reward);
                }
                data.GachaBoxes.Add(box);
            }
            return data;
        }

        /// <summary>
        /// Builds the upgrade rules of one car. Every car gets the same factors and level prices;
        /// only the initial rank and the resulting MaxRank differ.
        /// </summary>
        static CarUpgradeRequirement CarUpgrade(CarType _car, int _rank)
        {
            // Initial rank plus the ranks of every level of every stat. For SC01_MAXI5: 10 + 3 ×
            // (5 + 5 + 10) = 70.
            int maxRank = _rank + s_stats.Length * s_statLevels.Sum(l => l.Ranks);
            CarUpgradeRequirement upgrade = new CarUpgradeRequirement { CarId = _car, InitialRank = _rank, MaxRank = maxRank };
            upgrade.PowerFactors.AddRange(s_statFactors);
            upgrade.BrakeFactors.AddRange(s_statFactors);
            upgrade.HandlingFactors.AddRange(s_statFactors);
            foreach (var stat in s_stats)
            {
                // For each stat, indexed by its UpgradeType, a list of three levels. Soft currency
                // is always required, and the rest only when nonzero. The first level costs 100
                // soft only; the third costs 1000 soft, 8 points of this stat, 4 blueprints, and
                // level 2 in each of the other two stats.
                upgrade.UpgradeLevels[(int)stat.Stat] = s_statLevels.Select(l =>
                {
                    UpgradeLevel level = new UpgradeLevel { RankIncrement = l.Ranks };
                    level.Requirements.Add(Price(Need.SOFT_CURRENCY, l.Soft));
                    if (l.Points > 0)
                    {
                        level.Requirements.Add(Price(stat.Points, l.Points));
                    }
                    if (l.Blueprints > 0)
                    {
                        level.Requirements.Add(Price(Need.BLUEPRINT, l.Blueprints));
                    }
                    if (l.OtherStatsAt > 0)
                    {
                        // One requirement for each of the other stats, using their LevelAt type;
                        // for POWER at the second level, brake and control must each be at level
                        // 1.
                        level.Requirements.AddRange(s_stats.Where(s => s.Stat != stat.Stat).Select(s => Price(s.LevelAt, l.OtherStatsAt)));
                    }
                    return level;
                }).ToList();
            }
            return upgrade;
        }

        /// <summary>
        /// Used for every requirement, not just prices: currency, upgrade points, blueprints and
        /// required levels of other stats.
        /// </summary>
        static Requirement Price(Need _type, int _quantity)
        {
            return new Requirement { RequirementType = _type, Quantity = _quantity };
        }

        #region Asset

        /// The config's Inspector values: the asset, the data class to create, and a log line once loaded.
        public static void Setup(TweaksBackendAddonConfig _config)
        {
            // Uses Build's defaults, so the asset is neither zipped nor password protected.
            _config.TweaksData = Build();
            _config.TweaksDataClassName = DATA_CLASS_NAME;
            // Each call to Setup adds another listener, so the same config set up twice logs
            // twice.
            _config.OnTweaksLoadedEvent.AddListener(PrintLoaded);
        }

        /// The data written by the BinaryStream serializer; zipped as the entry "data" when asked, with the password if any.
        public static TextAsset Build(bool _zipped = false, string _password = null)
        {
            // The writer type is registered with the factory before CreateWriter asks for
            // "BinaryStream", and the MemoryStream reaches the writer under STREAM_TOKEN.
            DataSerializerFactory.RegisterWriter(typeof(SerializerWriter));
            using (MemoryStream stream = new MemoryStream())
            {
                Dictionary<string, object> parameters = new Dictionary<string, object> { { SerializerWriter.STREAM_TOKEN, stream } };
                DataSerializerWriter writer = DataSerializerFactory.CreateWriter("BinaryStream", parameters, null);
                // The tweaks context is created on the writer before Serialize writes the root
                // into it.
                writer.CreateContext(TweaksData.CONTEXT, null);
                DataContainerFactory.Serialize<TweaksData>(writer, TweaksData.CONTEXT, TweaksData.SERIALIZATION_ROOT_NAME, Data());
                // The writer is closed through GameApp.ConsumeIterator before stream.ToArray()
                // reads the bytes, so whatever Close writes ends up in the asset.
                GameApp.ConsumeIterator(writer.Close());
                return new TextAsset(_zipped ? Zip(stream.ToArray(), _password) : stream.ToArray()) { name = "Tweaks" };
            }
        }

        /// <summary>
        /// Wraps the serialized bytes as the single zip entry "data", with the whole serialized
        /// data as that entry's content.
        /// </summary>
        static byte[] Zip(byte[] _data, string _password)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                // A null password is SharpZipLib's default and leaves the entry unencrypted.
                using (ZipOutputStream zip = new ZipOutputStream(stream) { Password = _password })
                {
                    zip.PutNextEntry(new ZipEntry("data"));
                    zip.Write(_data, 0, _data.Length);
                }
                // The bytes are read only after the ZipOutputStream has been disposed, which
                // finishes the archive; MemoryStream.ToArray still works even if that also closed
                // the stream.
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Runs once the addon has loaded the tweaks; it reads the data back from the addon rather
        /// than from the tables.
        /// </summary>
        static void PrintLoaded()
        {
            TweaksBackendAddon addon = GameApp.Instance.GetAddon<TweaksBackendAddon>(TweaksBackendAddon.ADDON_TOKEN);
            // The cast throws if the loaded data is not an ECDS2017TweaksData, the class
            // DATA_CLASS_NAME names.
            ECDS2017TweaksData data = (ECDS2017TweaksData)addon.Data;
            // With the tables above this reads 12 cars, 6 paints, 4 reward clusters and 2 gacha
            // crates. The store packs are the hard and soft pack counts added together, five
            // written for each.
            Debug.Log(string.Format("Tweaks loaded{0}: {1} cars, {2} paints, {3} reward clusters, {4} gacha crates, {5} store packs",
                ((TweaksBackendAddonConfig)addon.AddonConfig).IsCompressed ? " (zipped)" : string.Empty, data.CarOrder.Count,
                data.CarPaintCustomizations.Count, data.RewardClusters.Count, data.GachaBoxes.Count, data.HardCurrencyPacks.Count + data.SoftCurrencyPacks.Count));
        }

        #endregion
    }
}
