using System.Linq;
using DRATAVIO.ECDS2017.Analytics;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.Gameplay;
using DRATAVIO.ECDS2017.Gameplay.ActionPhase;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.HitableElements;
using DRATAVIO.ECDS2017.Gameplay.MiniMap;
using DRATAVIO.ECDS2017.SceneTools;
using DRATAVIO.ECDS2017.UI.Utils;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.App.Utils;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Utils;
using TMPro;
using UnityEngine;

namespace ECDS2017.Player
{
    /// The driving scenes. ActionPhase (what AMenu's startDriving loads): the car loader with the spawn location of
    /// each zone (its loader streams the zone's level in additively and makes it the current zone), the RCC camera
    /// (with its far cameras, cull distances, fog and collision), the minimap camera and the blips of the other zones,
    /// the tunnels from the city (a blocker while the zone is not owned; triggers that stream the levels in and out as the car passes)
    /// and the G000 HUD. City, Offroad, Airport: a zone's level, around its place: music, reward spawn points, the
    /// ground, props, the city's challenge and the offroad's wrong-vehicle zone.
    public static class DrivingScenes
    {
        // zone, its level, where it lies (its spawn location), its music; the tunnels run along x from the city
        static readonly (ZoneType Zone, int Scene, string Name, float X, InitiliazeMethod Music)[] s_zones =
        {
            (ZoneType.CITY, GameScenes.CITY, "City", 0f, InitiliazeMethod.playMusicCity),
            (ZoneType.OFFROAD, GameScenes.OFFROAD, "Offroad", 600f, InitiliazeMethod.playMusicOffroad),
            (ZoneType.AIRPORT, GameScenes.AIRPORT, "Airport", -600f, InitiliazeMethod.playMusicAirport),
        };

        public static void ActionPhase()
        {
            LayerMask.RegisterLayer(8, "VisibleInMiniMap");
            CarLoader loader = new GameObject("CarLoader").AddComponent<CarLoader>();
            loader.AvailableCars = CarAssets.Available();
            loader.CarColors = CarAssets.Colors();
            loader.RCCCameraTarget = new GameObject("RCCCamera").AddComponent<RCC_Camera>();
            loader.RCCCameraTarget.cam = Camera(loader.RCCCameraTarget, "ChaseCamera");
            loader.RCCCameraTarget.camFixed = Camera(loader.RCCCameraTarget, "CockpitCamera");
            // only the chase camera is on at start
            loader.RCCCameraTarget.camFixed.gameObject.SetActive(false);
            Cameras(loader.RCCCameraTarget);
            FollowMinimapTarget minimap = loader.MiniMapFollowTarget = new GameObject("Minimap").AddComponent<FollowMinimapTarget>();
            minimap.Camera = Camera(minimap, "MinimapCamera");
            minimap.Camera.orthographic = true;
            // orthographicSize is half the view's height: 120 m of the map show top to bottom
            minimap.Camera.orthographicSize = 60f;
            minimap.TargetBlip = new GameObject("PlayerBlip").transform;
            minimap.TargetBlip.SetParent(minimap.transform, false);
            // spawn locations follow s_zones' order, [0] city, [1] offroad, [2] airport, as the
            // tunnels and blips below expect
            loader.SpawnLocations = s_zones.Select(z => SpawnLocation(z.Zone, z.Scene, z.X)).ToArray();
            // the debug label of the car's position: it finds the car loader when a level is loaded (and removes itself)
            DebugPosition position = new GameObject("DebugPosition", typeof(RectTransform), typeof(TextMeshProUGUI)).AddComponent<DebugPosition>();
            foreach (SpawnLocationBehaviour spawn in loader.SpawnLocations)
            {
                // the handler is named by string, so it must match the method on DebugPosition
                // exactly
                spawn.LevelLoader.OnLoadFinishedEvent.AddPersistentListener(position, "OnLoadFinishedEventHandler");
            }

            // only the offroad tunnel shows the loading window
            Tunnel(loader.SpawnLocations[0], loader.SpawnLocations[1], DrivingAssets.LoadingConfiguration());
            Tunnel(loader.SpawnLocations[0], loader.SpawnLocations[2], null);
            Blips(minimap.Camera, ZoneType.OFFROAD, 150f);
            Blips(minimap.Camera, ZoneType.AIRPORT, -150f);
            // the city has two entrances, one at each tunnel's far end
            Blips(minimap.Camera, ZoneType.CITY, 400f, -400f);
            new GameObject("AutoLoadWindow").AddComponent<AutoLoadWindow>().WindowId = WindowId.G000_HUD;
        }

        public static void Level(int _scene)
        {
            // First throws InvalidOperationException for a scene not in s_zones
            var zone = s_zones.First(z => z.Scene == _scene);
            Transform root = new GameObject(zone.Name).transform;
            // the level's root sits at its zone's spawn x; the props below are placed relative to
            // it
            root.position = new Vector3(zone.X, 0f, 0f);
            AudioScene.AddProxy(zone.Music);
            new GameObject("HideLoadingWindow").AddComponent<HideLoadingWindow>();
            RewardAssets.SpawnPointGroup(zone.Zone, root);
            // the ground, under the car's collider, that the blob shadow and the chase camera cast against
            BoxCollider ground = new GameObject("Ground").AddComponent<BoxCollider>();
            ground.gameObject.layer = GROUND_LAYER;
            ground.transform.SetParent(root, false);
            // center y -1.5 and height 1 put the ground's top at y -1; the 800 m square spans x
            // ±400 around the zone, so the city's reaches 400 and the offroad's starts at 200, and
            // both lie under the tunnel between its load and unload points
            ground.center = new Vector3(0f, -1.5f, 0f);
            ground.size = new Vector3(800f, 1f, 800f);
            if (zone.Zone == ZoneType.CITY)
            {
                Breakable(root, "Crate", new Vector3(0f, 0f, 15f), CRASHABLE_SOUND_TYPE.Wood);
                Movable(root, "Cone", new Vector3(-15f, 0f, 15f));
                ChallengeZone.Place(ChallengeAssets.Checkpoint("CITY_CHECKPOINTS_01"), new Vector3(-30f, 0f, -30f),
                    new Vector3(-30f, 0f, -100f), new Vector3(-80f, 0f, -100f), new Vector3(-80f, 0f, -150f));
            }
            else if (zone.Zone == ZoneType.OFFROAD)
            {
                WrongVehicleWarning warning = Trigger<WrongVehicleWarning>(root, "WrongVehicleZone", new Vector3(0f, 0f, 40f), Vector3.one * 10f);
                warning.WindowId = WindowId.G000_HUD;
                warning.WindowConfiguration = ChallengeAssets.HUDConfiguration();
                Breakable(root, "Barrel", new Vector3(-20f, 0f, 0f), CRASHABLE_SOUND_TYPE.Metal);
            }
            else
            {
                Breakable(root, "Sign", new Vector3(0f, 0f, 15f), CRASHABLE_SOUND_TYPE.Metal);
            }
        }

        public const int GROUND_LAYER = 9;
        const int PROPS_LAYER = 10;

        // each view of the RCC camera draws the near world and, from its far camera on, the far one, the distances as
        // the device's memory allows; small props are culled sooner; the chase camera rises over the ground between it
        // and the car
        static void Cameras(RCC_Camera _rcc)
        {
            LayerMask.RegisterLayer(GROUND_LAYER, "Ground");
            LayerMask.RegisterLayer(PROPS_LAYER, "Props");
            AdaptCamerasToPerformance adapt = _rcc.gameObject.AddComponent<AdaptCamerasToPerformance>();
            adapt.closeCamerasReference = new[] { _rcc.cam, _rcc.camFixed };
            // far cameras are made in the near cameras' order, which the view report's index
            // lookup relies on: ChaseCamera gets ChaseFarCamera, CockpitCamera gets
            // CockpitFarCamera, each a child of its near one
            adapt.farCamerasReference = adapt.closeCamerasReference.Select(c => Camera(c, c.name.Replace("Camera", "FarCamera"))).ToArray();
            adapt.fogSettginsReference = new GameObject("Fog").AddComponent<FogSettings>();
            adapt.recomendedSpecs = new RecomendedSpecs();
            foreach (Camera camera in adapt.closeCamerasReference)
            {
                DRATAVIOCameraLayerCullDistances cull = camera.gameObject.AddComponent<DRATAVIOCameraLayerCullDistances>();
                cull.Camera = camera;
                // props (layer 10) are culled beyond 150 m, sooner than the rest
                cull.cullDistanceConfiguration = new[] { new CullDistanceForLayerData { layerNumer = PROPS_LAYER, distance = 150f } };
            }
            // the chase camera sits 2.5 m up and 7 m behind
            _rcc.cam.transform.localPosition = new Vector3(0f, 2.5f, -7f);
            DRATAVIOCameraCollisionController collision = _rcc.cam.gameObject.AddComponent<DRATAVIOCameraCollisionController>();
            collision.rccCamera = _rcc;
            collision.lineCastTarget = _rcc.transform;
            // 1 << 9 = 512: the camera's line cast hits only the ground layer
            collision.lineCastMask = 1 << GROUND_LAYER;
            Placeholders.Fill(_rcc.cam.gameObject);
        }

        // the zone's spawn location, with the loader of its level, which makes it the current zone once loaded
        static SpawnLocationBehaviour SpawnLocation(ZoneType _zone, int _scene, float _x)
        {
            SpawnLocationBehaviour spawn = new GameObject("Spawn " + _zone).AddComponent<SpawnLocationBehaviour>();
            spawn.transform.position = new Vector3(_x, 0f, 0f);
            spawn.SpawnLocation = CarAssets.SpawnLocations().Locations.First(l => l.ZoneId == _zone);
            WaitForNextLevelIdx level = spawn.gameObject.AddComponent<WaitForNextLevelIdx>();
            level.WaitForLevelIdx = _scene;
            level.EmptyLevelIdx = GameScenes.EMPTY_LEVEL;
            // additive: the zone's level loads beside the scenes already loaded instead of
            // replacing them
            level.LoadLevelAsync = level.LoadLevelAdditive = true;
            level.AllowToReloadCurrentScene = false;
            SetZoneOnSlot current = spawn.gameObject.AddComponent<SetZoneOnSlot>();
            current.ZoneType = _zone;
            level.OnLoadFinishedEvent.AddPersistentListener(current, "SetCurrentZone");
            spawn.LevelLoader = level;
            return spawn;
        }

        // from the city out to another zone: at its mouth the blocker of a zone not owned; on the way out the zone's
        // level streams in (with the loading window, if given) and the city's out; on the way back the reverse
        static void Tunnel(SpawnLocationBehaviour _city, SpawnLocationBehaviour _zone, LoadingWindowViewConfiguration _loading)
        {
            // +1 toward the offroad, -1 toward the airport; every position below mirrors on that
            // sign
            float x = _zone.transform.position.x > 0f ? 1f : -1f;
            InGameTunelBlockadePosition blockade = new GameObject("Blockade " + _zone.SpawnLocation.ZoneId).AddComponent<InGameTunelBlockadePosition>();
            // the blocker at 150 lies before every streaming trigger, so a zone not owned is
            // closed before any level streams
            blockade.transform.position = new Vector3(150f * x, 0f, 0f);
            blockade.Location = _zone.SpawnLocation;
            blockade.PositionToSpawnBlocker = blockade.transform;
            blockade.TunelBlockerPrefab = DrivingAssets.TunnelBlocker();

            // along the tunnel: unload the zone at 180, load it at 200, load the city at 380,
            // unload the city at 400; each load lies inside its unload, so whichever way the car
            // drives, the level ahead loads before the one behind unloads
            Trigger<UnloadSceneByName>(null, "Unload", new Vector3(180f * x, 0f, 0f), Gate).sceneNameToUnload = Name(_zone);
            EntryPoint(_zone.LevelLoader, 200f * x, _loading);
            EntryPoint(_city.LevelLoader, 380f * x, null);
            Trigger<UnloadSceneByName>(null, "Unload", new Vector3(400f * x, 0f, 0f), Gate).sceneNameToUnload = Name(_city);
        }

        /// <summary>
        /// 4 m along the tunnel, so triggers 20 m apart never overlap
        /// </summary>
        static readonly Vector3 Gate = new Vector3(4f, 10f, 20f);

        static string Name(SpawnLocationBehaviour _spawn)
        {
            return s_zones.First(z => z.Zone == _spawn.SpawnLocation.ZoneId).Name;
        }

        static void EntryPoint(WaitForNextLevel _level, float _x, LoadingWindowViewConfiguration _loading)
        {
            GenericEntryPoint entry = Trigger<GenericEntryPoint>(null, "EntryPoint", new Vector3(_x, 0f, 0f), Gate);
            entry.SceneToHandle = _level;
            // Default is layer 0, so the mask is 1
            entry.detectedLayer = 1 << LayerMask.NameToLayer("Default"); // the car's
            entry.UseLoadingWindow = _loading != null;
            entry.LoadingConfiguration = _loading;
        }

        // the minimap blips of a zone's entrances, the nearest shown while the car is elsewhere
        static void Blips(Camera _minimap, ZoneType _zone, params float[] _xs)
        {
            BlipGroup group = new GameObject("Blips " + _zone).AddComponent<BlipGroup>();
            Inspector.Set(group, "AssignedZone", _zone);
            foreach (float x in _xs)
            {
                BlipTarget blip = new GameObject("Blip").AddComponent<BlipTarget>();
                blip.transform.SetParent(group.transform, false);
                blip.transform.position = new Vector3(x, 0f, 0f);
                Inspector.Set(blip, "minimapCamera", _minimap);
                Inspector.Set(blip, "blipSprite", new Sprite { name = _zone + " Blip" });
                Inspector.Set(blip, "spriteOrbitDistance", 50f);
                Inspector.Set(blip, "spriteOrbitScale", 1f);
                Inspector.Set(blip, "spriteScaleRatio", 1f);
                Inspector.Set(blip, "spriteBaseScale", 2f);
                Inspector.Set(blip, "spriteBaseRotation", new Vector3(90f, 0f, 0f));
            }
        }

        // a prop that bursts (its body hidden, its particles out, its crash sound) when the car drives through it
        static void Breakable(Transform _root, string _name, Vector3 _at, CRASHABLE_SOUND_TYPE _sound)
        {
            // a 2 m trigger on the props layer, so it is culled with them beyond 150 m; myCollider
            // is the trigger box that Trigger made
            DRATAVIO_BreakableObjectBehaviour prop = Trigger<DRATAVIO_BreakableObjectBehaviour>(_root, _name, _at, Vector3.one * 2f);
            prop.gameObject.layer = PROPS_LAYER;
            prop.myCollider = prop.GetComponent<BoxCollider>();
            prop.body = new GameObject("Body", typeof(MeshRenderer));
            prop.body.transform.SetParent(prop.transform, false);
            ParticleSystem burst = new GameObject(_name + " Explosion", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
            burst.transform.SetParent(prop.transform, false);
            burst.gameObject.AddComponent<ParticleSystemRenderer>().sharedMaterial = new Material { name = "Splinters" };
            prop.particleSystemParent = burst.transform;
            prop.particles = new[] { new ParticleVisualsSetting { particleColor = new Color(0.6f, 0.4f, 0.2f, 1f), particleSystem = burst } };
            prop.crashableAudio = prop.gameObject.AddComponent<Crashables_AudioEvent>();
            prop.crashableAudio.crashableSoundType = _sound;
        }

        // a physics prop, kinematic until the car comes near; knocked about, it is put back once the car is far
        static void Movable(Transform _root, string _name, Vector3 _at)
        {
            // a 6 m trigger around the cone; the Rigidbody sits on the trigger's object and the
            // solid collider on Body
            DRATAVIO_RepositionItemBehaviour prop = Trigger<DRATAVIO_RepositionItemBehaviour>(_root, _name, _at, Vector3.one * 6f);
            prop.gameObject.layer = PROPS_LAYER;
            prop.gameObject.AddComponent<Rigidbody>();
            GameObject body = new GameObject("Body", typeof(BoxCollider), typeof(MeshRenderer));
            body.transform.SetParent(prop.transform, false);
            prop.activateColliersOnHit = prop.gameObject.AddComponent<DRATAVIO_ActivateCollidersOnHit>();
            BoxCollider tip = new GameObject("Tip", typeof(BoxCollider)).GetComponent<BoxCollider>();
            tip.transform.SetParent(prop.transform, false);
            // the tip collider stays off until a hit turns it on through collidersToActivate
            tip.enabled = false;
            prop.activateColliersOnHit.collidersToActivate = new Collider[] { tip };
        }

        static T Trigger<T>(Transform _parent, string _name, Vector3 _at, Vector3 _size) where T : Component
        {
            GameObject go = new GameObject(_name);
            // with no parent the local position is the world position; under a parent,
            // worldPositionStays false keeps the given position as local
            go.transform.SetParent(_parent, false);
            go.transform.localPosition = _at;
            BoxCollider box = go.AddComponent<BoxCollider>();
            box.isTrigger = true;
            box.size = _size;
            return go.AddComponent<T>();
        }

        static Camera Camera(Component _parent, string _name)
        {
            Camera camera = new GameObject(_name).AddComponent<Camera>();
            // the camera sits at its parent's origin and turns with it
            camera.transform.SetParent(_parent.transform, false);
            return camera;
        }
    }
}
