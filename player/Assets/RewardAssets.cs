using System.Linq;
using DRATAVIO.ECDS2017;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Rewards;
using DRATAVIO.ECDS2017.UI.Utils;
using GameLibrary.Core.App;
using GameLibrary.Gameplay.Rewards;
using GameLibrary.Gameplay.Rewards.Addons;
using GameLibrary.Gameplay.Rewards.Addons.Config;
using GameLibrary.Gameplay.Rewards.SaveGame.Data;
using UnityEngine;

namespace ECDS2017.Player
{
    /// The rewards: the addon's config asset, the spawner asset with a box prefab for each look, and the spawn point
    /// group that a driving scene places for its zone.
    public static class RewardAssets
    {
        // zone, the spawn points of the tweaks' reward groups there (1: the tutorial's box) and where each is in the zone
        static readonly (ZoneType Zone, (int Id, Vector3 Position)[] Points)[] s_spawnPoints =
        {
            (ZoneType.CITY, new[]
            {
                (1, new Vector3(0f, 0f, 30f)),
                (10, new Vector3(60f, 0f, 0f)), (11, new Vector3(60f, 0f, 60f)), (12, new Vector3(0f, 0f, 60f)), (13, new Vector3(-60f, 0f, 60f)),
                (14, new Vector3(-60f, 0f, 0f)), (15, new Vector3(-60f, 0f, -60f)), (16, new Vector3(0f, 0f, -60f)), (17, new Vector3(60f, 0f, -60f)),
            }),
            (ZoneType.OFFROAD, new[]
            {
                (20, new Vector3(50f, 0f, 50f)), (21, new Vector3(-50f, 0f, 50f)), (22, new Vector3(-50f, 0f, -50f)), (23, new Vector3(50f, 0f, -50f)),
            }),
            (ZoneType.AIRPORT, new[]
            {
                (30, new Vector3(100f, 0f, 0f)), (31, new Vector3(0f, 0f, 100f)), (32, new Vector3(-100f, 0f, 0f)), (33, new Vector3(0f, 0f, -100f)),
            }),
        };

        /// One unlock slot: the chest screens show the unlocker of slot 0 only. The inventory is full when its four
        /// queue slots are, a chest that unlocks keeping its queue slot: then a pickup is refused and the HUD shows full.
        public static RewardBackendAddonConfig Config()
        {
            return AddonAssets.Create<RewardBackendAddonConfig>(c =>
            {
                c.SpawnManager = Spawner();
                c.AvailableUnlockSlots = 1;
                c.MaxAllowedQueueAndUnlocks = c.AvailableQueueSlots;
                c.OnPickUpEvent.AddListener(PrintPickUp);
            });
        }

        public static ECDS2017RewardSpawner Spawner()
        {
            return AddonAssets.Create<ECDS2017RewardSpawner>(s =>
            {
                s.OrangeBoxSpawnPointPrefab = Box("Orange");
                s.BlueBoxSpawnPointPrefab = Box("Blue");
                s.GreenBoxSpawnPointPrefab = Box("Green");
                s.PurpleBoxSpawnPointPrefab = Box("Purple");
                s.OrangeBoxBaseSprite = new Sprite { name = "Orange Box" };
                s.BlueBoxBaseSprite = new Sprite { name = "Blue Box" };
                s.GreenBoxBaseSprite = new Sprite { name = "Green Box" };
                s.PurpleBoxBaseSprite = new Sprite { name = "Purple Box" };
                s.CopperBoxBaseSprite = new Sprite { name = "Copper Box" };
                s.OrangeBoxTopSprite = new[] { new Sprite { name = "Orange Box Top" } };
                s.BlueBoxTopSprite = new[] { new Sprite { name = "Blue Box Top" } };
                s.GreenBoxTopSprite = new[] { new Sprite { name = "Green Box Top" } };
                s.PurpleBoxTopSprite = new[] { new Sprite { name = "Purple Box Top" } };
                s.CopperBoxTopSprite = new[] { new Sprite { name = "Copper Box Top" } };
                s.AvailableCars = AddonAssets.Create<AvailableCars>(a => a.Cars = CarAssets.Cars());
            });
        }

        /// A box that the car picks up by driving into it. While in view the box turns, and its flares turn and face
        /// the driving camera; its sparkles play on in a pause.
        static GameObject Box(string _look)
        {
            return EngineLoop.Asset(() =>
            {
                GameObject box = new GameObject(_look + " Box");
                box.AddComponent<ECDS2017RewardSpawnPoint>();
                SphereCollider trigger = box.GetComponent<SphereCollider>();
                trigger.isTrigger = true;
                trigger.radius = 1.5f;
                ChestBoxMovements movements = box.AddComponent<ChestBoxMovements>();
                movements.boxRotation = DrivingAssets.Part<MeshRenderer>(box, "Chest", Vector3.zero).gameObject.AddComponent<RotatingObjectBasic>();
                movements.boxRotation.rotationVelocity = new Vector3(0f, 9f, 0f);
                movements.isVisibleCheck = movements.boxRotation.GetComponent<MeshRenderer>();
                movements.flaresRotation = DrivingAssets.Part<MeshRenderer>(box, "Flares", Vector3.zero).gameObject.AddComponent<RotatingObjectBasic>();
                movements.flaresRotation.rotationVelocity = new Vector3(0f, 0f, 9f);
                movements.flaresLookAt = movements.flaresRotation.gameObject.AddComponent<Dratavio_LookAtBasic>();
                new GameObject("Sparkles", typeof(ParticleSystem), typeof(DRATAVIOParticleSystemUnscaledTime)).transform.SetParent(box.transform, false);
                return box;
            });
        }

        /// The spawn point group of a zone, for its driving scene: it registers with the reward addon, which puts
        /// the zone's boxes on its points.
        public static SpawnPointGroup SpawnPointGroup(ZoneType _zone, Transform _parent = null)
        {
            GameObject go = new GameObject("Reward Spawn Points " + _zone);
            go.SetActive(false);
            go.transform.SetParent(_parent, false);
            SpawnPointGroup group = go.AddComponent<SpawnPointGroup>();
            group.SpawnPoints = s_spawnPoints.First(z => z.Zone == _zone).Points.Select(p => AddonAssets.Create<SpawnPoint>(s =>
            {
                s.name = "Spawn Point " + p.Id;
                s.Id = p.Id;
                s.Position = go.transform.TransformPoint(p.Position);
            })).ToArray();
            go.SetActive(true);
            return group;
        }

        static void PrintPickUp()
        {
            RewardAddonUserData data = (RewardAddonUserData)GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RewardBackendAddon.ADDON_TOKEN);
            Debug.Log(string.Format("Rewards: a box went into the inventory ({0} of {1} slots used)", data.PendingRewardCount, data.RewardInventorySlots.Length));
        }
    }
}
