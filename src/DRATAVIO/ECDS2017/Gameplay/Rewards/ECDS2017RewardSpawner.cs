/*
 * Turns tweak data into reward boxes and picks the prefab and sprites that show them. Each public
 * method looks up the tweaks backend addon through the app singleton and reads its
 * ECDS2017TweaksData. The method returns an empty or default result when that addon is missing.
 * CheckAndCreateReward fills reward spawn points group by group: it chooses free points and boxes
 * with weighted rolls, and it writes rewards and cooldowns into the user's RewardAddonUserData.
 * CheckAndCreateGacha adds every configured gacha box that the user's inventory lacks. Both paths
 * build RewardItemMisteryBox objects, whose contents come from per-tier weighted rolls.
 */
#region Using Statements
using DRATAVIO.ECDS2017.Gameplay.Common;
using System;
using GameLibrary.Core.App;
using GameLibrary.Core.Utils;
using GameLibrary.Gameplay.Rewards;
using GameLibrary.Gameplay.Rewards.Addons.Data;
using GameLibrary.Gameplay.Rewards.Addons.Data.Implementation;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using GameLibrary.Gameplay.Tweaks.Addons;
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Rewards.Implementation;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Gachas;
using DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Rewards;
using UnityEngine;
using FreeRoamBox = DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Rewards.FreeRoamBox;
using FreeRoamTierReward = DRATAVIO.ECDS2017.Gameplay.Tweaks.Data.Rewards.FreeRoamTierReward;
using RewardItem = GameLibrary.Gameplay.Rewards.Addons.Data.RewardItem;
#endregion

namespace DRATAVIO.ECDS2017.Gameplay.Rewards
{
    /// <summary>
    /// Custom class that manages the rewards spawner state
    /// </summary>
    [CreateAssetMenu(menuName = "DRATAVIO/ECDS 2017/Rewards Spawner")]
    public sealed class ECDS2017RewardSpawner : RewardSpawner
    {
        /// <summary>
        /// Each box colour has a spawn-point prefab, a base sprite and a set of top sprites.
        /// SelectPrefab and SelectSprite read them by the item's VisualRepresentation.
        /// </summary>
        public GameObject OrangeBoxSpawnPointPrefab;
        public Sprite OrangeBoxBaseSprite;
        public Sprite[] OrangeBoxTopSprite;
        public GameObject BlueBoxSpawnPointPrefab;
        public Sprite BlueBoxBaseSprite;
        public Sprite[] BlueBoxTopSprite;
        public GameObject GreenBoxSpawnPointPrefab;
        public Sprite GreenBoxBaseSprite;
        public Sprite[] GreenBoxTopSprite;
        public GameObject PurpleBoxSpawnPointPrefab;
        public Sprite PurpleBoxBaseSprite;
        public Sprite[] PurpleBoxTopSprite;

        /// <summary>
        /// Copper has sprites but no prefab, so SelectPrefab returns null for copper boxes.
        /// </summary>
        public Sprite CopperBoxBaseSprite;
        public Sprite[] CopperBoxTopSprite;

        /// <summary>
        /// Catalogue used only by GetSpriteForCarBlueprint, to show a car inside blue boxes. When
        /// it is null, blue boxes get no car sprite.
        /// </summary>
        public AvailableCars AvailableCars;

        #region public Methods

        /// <summary>
        /// Maps the item's integer VisualRepresentation to a box prefab. COPPER_BOX and any
        /// unlisted value fall through to null.
        /// </summary>
        public override GameObject SelectPrefab( RewardItem _rewardItem )
        {
            switch ( (VisualType)_rewardItem.VisualRepresentation )
            {
                case VisualType.ORANGE_BOX:
                    return OrangeBoxSpawnPointPrefab;
                case VisualType.BLUE_BOX:
                    return BlueBoxSpawnPointPrefab;
                case VisualType.GREEN_BOX:
                    return GreenBoxSpawnPointPrefab;
                case VisualType.PURPLE_BOX:
                    return PurpleBoxSpawnPointPrefab;
            }

            return null;
        }

        /// <summary>
        /// Builds layered sprites in this order: the base sprite, then one middle slot, then the
        /// colour's top sprites. Non-blue boxes put null in the middle slot. Blue boxes put a car
        /// sprite there, or nothing at all. Any unlisted visual type gives an empty array.
        /// </summary>
        public override Sprite[] SelectSprite( RewardItem _rewardItem )
        {
            List<Sprite> tempList = new List<Sprite>();

            VisualType visualType = (VisualType)_rewardItem.VisualRepresentation;

            switch ( visualType )
            {
                case VisualType.ORANGE_BOX:
                    tempList.Add( OrangeBoxBaseSprite );
                    tempList.Add( null );
                    tempList.AddRange( OrangeBoxTopSprite );
                    break;
                case VisualType.BLUE_BOX:
                    tempList.Add( BlueBoxBaseSprite );
                    // The blue case assumes the item is a RewardItemMisteryBox, and it uses the
                    // first car blueprint among its contents.
                    RewardItemMisteryBox blueBox = _rewardItem as RewardItemMisteryBox;
                    RewardItem item = blueBox.Rewards.FirstOrDefault( _item => _item as RewardItemCarBlueprint != null );
                    if (item != null)
                    {
                        RewardItemCarBlueprint bluePrint = item as RewardItemCarBlueprint;
                        Sprite _carSprite = GetSpriteForCarBlueprint(bluePrint.Type);
                        // If no car sprite is found, no null placeholder is added. The top sprites
                        // then start at index 1 instead of 2.
                        if (_carSprite != null)
                            tempList.Add(_carSprite);
                    }

                    tempList.AddRange(BlueBoxTopSprite);
                    break;
                case VisualType.GREEN_BOX:
                    tempList.Add( GreenBoxBaseSprite );
                    tempList.Add( null );
                    tempList.AddRange( GreenBoxTopSprite );
                    break;
                case VisualType.PURPLE_BOX:
                    tempList.Add( PurpleBoxBaseSprite );
                    tempList.Add( null );
                    tempList.AddRange( PurpleBoxTopSprite );
                    break;
                case VisualType.COPPER_BOX:
                    tempList.Add(CopperBoxBaseSprite);
                    tempList.Add( null );
                    tempList.AddRange(CopperBoxTopSprite);
                    break;
                default:
                    tempList.Clear();
                    break;
            }

            return tempList.ToArray();
        }


        /// <summary>
        /// Returns the ids of gacha boxes newly added to the user's inventory during this call.
        /// Boxes already present are left untouched, so a repeated call with the same inventory
        /// returns an empty array.
        /// </summary>
        public override int[] CheckAndCreateGacha(RewardAddonUserData _userAddonData, DateTime _currentTime)
        {
            List<int> gachaList = new List<int>();


            // The tweaks addon is looked up by token through the GameApp singleton, and each
            // public method repeats this lookup. A null result means tweak data is not available
            // yet.
            TweaksBackendAddon tweaksBackendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon>(TweaksBackendAddon.ADDON_TOKEN) as TweaksBackendAddon;

            if (tweaksBackendAddon == null)
                return gachaList.ToArray();

            ECDS2017TweaksData tweaksData = tweaksBackendAddon.Data as ECDS2017TweaksData;

            //Check if all Gachas are in userdata

            GachaUnlocker[] gachaCollection = _userAddonData.GachaInventory;
            List<GachaBox> allGachas = tweaksData.GachaBoxes;
            foreach (GachaBox gacha in allGachas)
            {
                int userDataId = (int)gacha.Id;
                // A gacha box counts as present when any inventory unlocker has the same
                // UserIdData as the box id cast to int.
                if (gachaCollection.FirstOrDefault(_item => _item.UserIdData == userDataId) == null)
                {
                    RewardItem rewardItem = DecideRewardItem(tweaksData, gacha);
                    // The mystery box is rolled once here, and it is stored with _currentTime as
                    // its inventory time.
                    _userAddonData.AddGachaToInventory(userDataId, rewardItem, _currentTime);
                    gachaList.Add(userDataId);
                }
            }

            return gachaList.ToArray();
        }



        /// <summary>
        /// Returns every given spawn id that any group marks as deprecated. Intersect removes
        /// duplicates within one group only, so an id deprecated in two groups appears twice.
        /// </summary>
        public override int[] CheckIfSpawnPointIsDeprecated ( int[] _spawnIds )
        {
            List<int> result = new List<int>();

            TweaksBackendAddon tweaksBackendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon> ( TweaksBackendAddon.ADDON_TOKEN ) as TweaksBackendAddon;
            if ( tweaksBackendAddon != null )
            {
                ECDS2017TweaksData tweaksData = tweaksBackendAddon.Data as ECDS2017TweaksData;
                if ( tweaksData != null )
                {
                    List<Cluster> clusters = tweaksData.RewardClusters;

                    foreach ( Cluster cluster in clusters )
                    {
                        foreach ( Group group in cluster.Groups )
                        {
                            result.AddRange ( group.DeprecatedSpawnPoints.Intersect ( _spawnIds ) );
                        }
                    }
                }
            }

            return result.ToArray ();
        }

        /// <summary>
        /// Finds the first group, in cluster order and then group order, whose SpawnPoints contain
        /// the id. Otherwise both outputs are INVALID and the method returns false.
        /// </summary>
        public static bool FindClusterAndGroup4SpawnPoint ( int _spawnPointId, out Common.Enums.ClusterType _clusterId, out Common.Enums.GroupType _groupId )
        {
            TweaksBackendAddon tweaksBackendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon> ( TweaksBackendAddon.ADDON_TOKEN ) as TweaksBackendAddon;
            if ( tweaksBackendAddon != null )
            {
                ECDS2017TweaksData tweaksData = tweaksBackendAddon.Data as ECDS2017TweaksData;
                if ( tweaksData != null )
                {
                    List<Cluster> clusters = tweaksData.RewardClusters;

                    foreach ( Cluster cluster in clusters )
                    {
                        foreach ( Group group in cluster.Groups )
                        {
                            if ( group.SpawnPoints.Contains ( _spawnPointId ) )
                            {
                                _clusterId = cluster.Id;
                                _groupId = group.Id;

                                return true;
                            }
                        }
                    }
                }
            }

            _clusterId = Common.Enums.ClusterType.INVALID;
            _groupId = Common.Enums.GroupType.INVALID;

            return false;
        }


        /// <summary>
        /// Tops up each group to its Quantity of live rewards and returns the spawn ids that got a
        /// new reward. _spawnId2Skip is counted as occupied within its own group, so it is never
        /// chosen and it lowers the number of rewards to create. Pass -1 to skip nothing.
        /// </summary>
        public override int[] CheckAndCreateReward ( int _spawnId2Skip, RewardAddonUserData _userAddonData )
        {
            List<int> result = new List<int> ();

            TweaksBackendAddon tweaksBackendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon> ( TweaksBackendAddon.ADDON_TOKEN ) as TweaksBackendAddon;

            if ( tweaksBackendAddon == null )
                return result.ToArray ();

            // This is a hard cast, unlike the as-casts elsewhere. Tweak data of another type
            // throws here instead of giving null.
            ECDS2017TweaksData tweaksData = (ECDS2017TweaksData)tweaksBackendAddon.Data;
            int[] worldSpawnPoints = _userAddonData.WorldSpawnPointsWithRewards;

            List<Cluster> clusters = tweaksData.RewardClusters;

            foreach ( Cluster cluster in clusters )
            {
                // The tutorial cluster runs only once per user. The flag is set before its groups
                // are filled, so it stays set even when no reward gets placed.
                if ( cluster.Id == Common.Enums.ClusterType.FirstTutorial )
                {
                    if ( _userAddonData.FirstSpawnIsDone )
                        continue;

                    _userAddonData.FirstSpawnIsDone = true;
                }


                foreach ( Group group in cluster.Groups )
                {
                    // Groups outside the tutorial are skipped while their cooldown is above zero.
                    // The cooldown key is the cluster and group enum names joined by a slash.
                    if ( cluster.Id != Common.Enums.ClusterType.FirstTutorial && _userAddonData.GetCooldown ( GetCooldownKey ( cluster.Id, group.Id ) ) > 0.0d )
                        continue;

                    // Only the user's occupied points that belong to this group are counted.
                    List<int> currentPoints = worldSpawnPoints.Intersect ( group.SpawnPoints ).ToList ();

                    if ( _spawnId2Skip > -1 && group.SpawnPoints.Contains ( _spawnId2Skip ) )
                        currentPoints.Add ( _spawnId2Skip );

                    // Example: Quantity 3, one occupied point and a skip id inside the group gives
                    // 3 - 2 = 1 reward to create. If the result is zero or negative, the loop does
                    // not run.
                    int numberOfPointsToCreate = group.Quantity - currentPoints.Count ();

                    bool hasChangedGroup = false;

                    for ( int i = 0; i < numberOfPointsToCreate; i++ )
                    {
                        // Points placed earlier in this loop are in currentPoints, so the same
                        // point is not picked twice.
                        int spawn = DecideSpawnPoint ( group, currentPoints.ToArray () );

                        // A failed pick or a null box only uses up this iteration. The group may
                        // end up below Quantity until a later call.
                        if ( spawn == -1 )
                            continue;

                        FreeRoamBox box = DecideBox2Spawn ( group );

                        if ( box != null )
                        {
                            RewardItem item = DecideRewardItem ( tweaksData, box );
                            // A point is counted as placed only when the user data accepts the
                            // reward.
                            if ( _userAddonData.AddWorldRewardForSpawnPoint ( spawn, item ) )
                            {
                                // We keep track of newly created rewards.
                                result.Add ( spawn );
                                item.SpawnPointId = spawn;

                                hasChangedGroup = true;
                                currentPoints.Add ( spawn );
                            }
                        }
                    }

                    // The cooldown starts only when at least one reward was placed, so a group
                    // with no free points is retried on the next call.
                    if ( hasChangedGroup && cluster.Id != Common.Enums.ClusterType.FirstTutorial )
                    {
                        _userAddonData.SetCooldown ( GetCooldownKey ( cluster.Id, group.Id ), group.CooldownSeconds );
                    }
                }
            }

            return result.ToArray ();
        }

        /// <summary>
        /// Returns -1 when the tweaks addon is missing, otherwise the limit from tweak data.
        /// </summary>
        public override int GetDailyVideoCountLimit ()
        {
            TweaksBackendAddon tweaksBackendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon> ( TweaksBackendAddon.ADDON_TOKEN ) as TweaksBackendAddon;

            if ( tweaksBackendAddon == null )
                return -1;

            ECDS2017TweaksData tweaksData = tweaksBackendAddon.Data as ECDS2017TweaksData;

            return tweaksData.MaxDailyVideoLimit;
        }

        /// <summary>
        /// Tweak data gives the refresh time in seconds; for example 86400 gives 24 hours. Without
        /// the addon the method returns 26 hours.
        /// </summary>
        public override TimeSpan GetDailyVideoRefreshTime ()
        {
            TweaksBackendAddon tweaksBackendAddon = Singleton<GameApp>.Instance.GetAddon<GameLibrary.Core.Addons.Interfaces.IBackendAddon> ( TweaksBackendAddon.ADDON_TOKEN ) as TweaksBackendAddon;

            if ( tweaksBackendAddon == null )
                return new TimeSpan ( 26, 0, 0 );

            ECDS2017TweaksData tweaksData = tweaksBackendAddon.Data as ECDS2017TweaksData;

            return new TimeSpan ( 0, 0, tweaksData.MaxDailyVideoLimitCooldownTimer );
        }


        #endregion

        #region private stuff

        /// <summary>
        /// Example: the FirstTutorial cluster and a group named Main give "FirstTutorial/Main".
        /// </summary>
        private static string GetCooldownKey ( Common.Enums.ClusterType _clusterId, Common.Enums.GroupType _groupId )
        {
            return string.Format ( "{0}/{1}", _clusterId, _groupId );
        }


        /// <summary>
        /// Returns null when there is no catalogue, no car of that type, or a car with no sprite.
        /// </summary>
        private Sprite GetSpriteForCarBlueprint(CarType _carId)
        {
            Sprite ret = null;
            
            if (AvailableCars != null)
            {
                CarInfo carinfo = AvailableCars.Cars.FirstOrDefault((_item => _item.CarType == _carId));
                if (carinfo == null)
                    return null;

                if (carinfo.CarSprite != null)
                    ret = carinfo.CarSprite;
            }

            return ret;
        }

        /// <summary>
        /// Rolls a value from 0 to MaxBoxProbability, both ends included, because Unity's integer
        /// Range excludes its upper bound. The method returns the first box whose Probability is at
        /// least the roll. The Probability values therefore act as ascending thresholds in list
        /// order. Example: maximum 100 and thresholds 60 and 100 give the first box for rolls 0 to
        /// 60 and the second for rolls 61 to 100. The result is null if no threshold reaches the
        /// roll.
        /// </summary>
        private static FreeRoamBox DecideBox2Spawn ( Group _group )
        {
            int maxRandom = _group.MaxBoxProbability;
            int random = UnityEngine.Random.Range ( 0, maxRandom + 1 );

            return _group.Boxes.FirstOrDefault ( _item => random <= _item.Probability );
        }

        /// <summary>
        /// Picks uniformly among the group's spawn points that are not in _currentPoints. The
        /// method returns -1 when the current points outnumber the group's points, or when none are
        /// free.
        /// </summary>
        private static int DecideSpawnPoint ( Group _group, int[] _currentPoints )
        {
            if ( _group.SpawnPoints.Count () < _currentPoints.Length )
                return -1;

            int[] availablePoints = _group.SpawnPoints.Where ( _item => !_currentPoints.Contains ( _item ) ).ToArray ();

            if ( availablePoints.Length <= 0 )
                return -1;

            int maxRandom = availablePoints.Length;
            int random = UnityEngine.Random.Range ( 0, maxRandom );

            return availablePoints[random];
        }

        /// <summary>
        /// Builds a free-roam mystery box. Each tier rolls its reward table Quantity times, so a
        /// tier with Quantity 2 adds two rolled items.
        /// </summary>
        private RewardItem DecideRewardItem ( ECDS2017TweaksData _data, FreeRoamBox _box )
        {
            List<RewardItem> list = new List<RewardItem> ();

            foreach ( FreeRoamTierReward tierReward in _box.TierReward )
            {
                for ( int i = 0; i < tierReward.Quantity; i++ )
                {
                    Tweaks.Data.Rewards.RewardItem item = ChooseReward ( tierReward );

                    // Item types other than currency and upgrade are treated as car blueprints,
                    // and tweak data maps them to a car.
                    switch ( item.Type )
                    {
                        case ItemType.SOFT_CURRENCY:
                            list.Add( new RewardItemSoftCurrency
                            {
                                Quantity = (uint)item.Quantity,
                            } );
                            break;
                        case ItemType.HARD_CURRENCY:
                            list.Add( new RewardItemHardCurrency
                            {
                                Quantity = (uint)item.Quantity,
                            } );
                            break;
                        case ItemType.UPGRADE_POWER:
                        case ItemType.UPGRADE_CONTROL:
                        case ItemType.UPGRADE_BRAKE:
                            list.Add( new RewardItemUpgradePoint
                            {
                                Quantity = (uint)item.Quantity,
                                Type = GetUpgradeTypeFromItemType (item.Type),
                            } );
                            break;
                        default:
                            list.Add( new RewardItemCarBlueprint
                            {
                                Quantity = (uint)item.Quantity,
                                Type = GetCarIdFromBlueprint ( _data, item.Type ),
                            } );
                            break;
                    }
                }
            }

            // The unlock timer is read for cycle 1 of this box type.
            int unlockTime = GetUnlockTime4Box ( _data, _box.Id );

            RewardItemMisteryBox ret = new RewardItemMisteryBox
            {
                AnalyticsId = (int)_box.Id,
                VisualRepresentation = (int)_box.VisualId,
                RequiredTime2UnlockInSeconds = unlockTime,
                UnLockedWith = GetUnlockWith( unlockTime > 0 ),
                Rewards = list,
            };

            return ret;
        }


        /// <summary>
        /// Builds a gacha mystery box with the same per-tier rolls as the free-roam version. Its
        /// timer comes straight from the box, and it unlocks with exactly one currency.
        /// </summary>
        private RewardItem DecideRewardItem(ECDS2017TweaksData _data, GachaBox _box)
        {
            List<RewardItem> list = new List<RewardItem>();

            foreach (GachaTierReward tierReward in _box.TierReward)
            {
                for (int i = 0; i < tierReward.Quantity; i++)
                {
                    Tweaks.Data.Gachas.RewardItem item = ChooseReward(tierReward);

                    switch (item.Type)
                    {
                        case ItemType.SOFT_CURRENCY:
                            list.Add(new RewardItemSoftCurrency
                            {
                                Quantity = (uint)item.Quantity,
                            });
                            break;
                        case ItemType.HARD_CURRENCY:
                            list.Add(new RewardItemHardCurrency
                            {
                                Quantity = (uint)item.Quantity,
                            });
                            break;
                        case ItemType.UPGRADE_POWER:
                        case ItemType.UPGRADE_CONTROL:
                        case ItemType.UPGRADE_BRAKE:
                            list.Add(new RewardItemUpgradePoint
                            {
                                Quantity = (uint)item.Quantity,
                                Type = GetUpgradeTypeFromItemType(item.Type),
                            });
                            break;
                        default:
                            list.Add(new RewardItemCarBlueprint
                            {
                                Quantity = (uint)item.Quantity,
                                Type = GetCarIdFromBlueprint(_data, item.Type),
                            });
                            break;
                    }
                }
            }

            RewardItemMisteryBox ret = new RewardItemMisteryBox
            {
                AnalyticsId = (int)_box.Id,
                VisualRepresentation = (int)_box.VisualId,
                RequiredTime2UnlockInSeconds = _box.TimerSeconds,
                UnLockedWith = GetGachaUnlockWith ( _box.CurrencyType),
                Rewards = list
            };

            // The box's price is set on its unlock currency, and the other currency's price is set
            // to UInt32.MaxValue. GetGachaUnlockWith returns a single flag, so one of the two
            // branches always runs.
            if ( ( ret.UnLockedWith & RewardItem.UnlockType.SOFT_CURRENCY ) == RewardItem.UnlockType.SOFT_CURRENCY )
            {
                ret.RequiredSoftCurrency2Unlock = (uint)_box.Price;
                ret.RequiredHardCurrency2Unlock = UInt32.MaxValue;
            }
            else if ( ( ret.UnLockedWith & RewardItem.UnlockType.HARD_CURRENCY ) == RewardItem.UnlockType.HARD_CURRENCY )
            {
                ret.RequiredSoftCurrency2Unlock = UInt32.MaxValue;
                ret.RequiredHardCurrency2Unlock = (uint)_box.Price;
            }

            return ret;
        }

        /// <summary>
        /// Uses the same inclusive-threshold roll as DecideBox2Spawn, over the tier's RewardItems.
        /// The method returns null when no item's Probability reaches the roll.
        /// </summary>
        private static Tweaks.Data.Rewards.RewardItem ChooseReward ( FreeRoamTierReward _tier )
        {
            int maxRandom = _tier.MaxItemProbability;
            int random = UnityEngine.Random.Range ( 0, maxRandom + 1 );

            return _tier.RewardItems.FirstOrDefault ( _item => random <= _item.Probability );            
        }

        /// <summary>
        /// This is the gacha-table copy of the free-roam ChooseReward, with the same
        /// inclusive-threshold rule.
        /// </summary>
        private static Tweaks.Data.Gachas.RewardItem ChooseReward(GachaTierReward _tier)
        {
            int maxRandom = _tier.MaxItemProbability;
            int random = UnityEngine.Random.Range(0, maxRandom + 1);

            return _tier.RewardItems.FirstOrDefault(_item => random <= _item.Probability);
        }

        private static int GetUnlockTime4Box(ECDS2017TweaksData _data, Common.Enums.BoxFreeRoamType _boxId)
        {
            return _data.GetTimerForBoxAndCycle(_boxId, 1);
        }

        private static RewardItem.UnlockType GetUnlockWith ( bool _useTime )
        {
            // Every free-roam box can be opened with hard currency or with the video multiplier.
            RewardItem.UnlockType result = RewardItem.UnlockType.HARD_CURRENCY | RewardItem.UnlockType.VIDEO_DOUBLE_MULTIPLIER;

            if ( _useTime )
            {
                result |= RewardItem.UnlockType.TIME |
                          RewardItem.UnlockType.VIDEO_SKIP_TIME;
            }

            return result;
        }

        /// <summary>
        /// Soft currency gives a soft-currency unlock. Every other item type falls back to hard
        /// currency.
        /// </summary>
        private static RewardItem.UnlockType GetGachaUnlockWith(ItemType _currencyType)
        {
            if (_currencyType == ItemType.SOFT_CURRENCY)
                return RewardItem.UnlockType.SOFT_CURRENCY;

            return RewardItem.UnlockType.HARD_CURRENCY;
        }

        /// <summary>
        /// UPGRADE_CONTROL maps to HANDLING. Non-upgrade types give INVALID.
        /// </summary>
        private static UpgradeType GetUpgradeTypeFromItemType(ItemType _upgradeType)
        {
            switch (_upgradeType)
            {
                case ItemType.UPGRADE_POWER:
                    return UpgradeType.POWER;
                case ItemType.UPGRADE_CONTROL:
                    return UpgradeType.HANDLING;
                case ItemType.UPGRADE_BRAKE:
                    return UpgradeType.BRAKE;
            }

            return UpgradeType.INVALID;
        }

        private static CarType GetCarIdFromBlueprint(ECDS2017TweaksData _data, ItemType _blueprintId)
        {
            return _data.GetCarIdFromBlueprint(_blueprintId);
        }
        #endregion
    }
}
