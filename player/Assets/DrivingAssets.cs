/*
 * Builds the driving side in code. ZoneSelection returns the M401 window's data, whose builder
 * fills the view with the shared spawn locations and a zone-button prefab. For every car's driving
 * prefab, CarAssets calls ActionCar, which adds physics, wheels, repositioning, the below-world
 * rescue and three effects, each part placed through Part. TunnelBlocker and LoadingConfiguration
 * are kept by path through Shared. Substances builds a new loader on each call and registers one
 * substance library per level.
 */
using System.Linq;
using DRATAVIO.ECDS2017;
using DRATAVIO.ECDS2017.Gameplay.ActionPhase;
using DRATAVIO.ECDS2017.Gameplay.MaterialTools;
using DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.UI.Windows.Database;
using UnityEngine;
using UnityEngine.UI;

namespace ECDS2017.Player
{
    /// The driving assets: the zone list M401 (a ZoneLoaderButton per spawn location), what the driving prefab of
    /// each car carries (the RCC controller and wheels, the safe points, the rescue below the world, the pickup
    /// sparkles, brake lights and blob shadow), the tunnel blocker, the loading window's configuration for streamed
    /// levels and the substance libraries of the levels (blank procedural materials) that the loading window bakes.
    public static class DrivingAssets
    {
        /// <summary>
        /// The view is built inside the delegate handed to WindowAssets.Window, so the spawn
        /// locations and the zone prefab are looked up when that delegate is invoked, not when
        /// ZoneSelection returns.
        /// </summary>
        public static WindowData ZoneSelection(GameObject _bar)
        {
            WindowData data = WindowAssets.Window(WindowId.M401_GamePlay, WindowType.Navigation, () =>
            {
                M401_GamePlayWindowViewController view = WindowAssets.Root<M401_GamePlayWindowViewController>(WindowId.M401_GamePlay);
                view.WindowId = WindowId.M401_GamePlay;
                view.NavigationBarPrefab = _bar;
                view.AvailableSpawnLocations = CarAssets.SpawnLocations();
                view.ZoneLoaderPrefab = EngineLoop.Asset(() =>
                {
                    GameObject zone = WindowAssets.Sounding(new GameObject("Zone", typeof(RectTransform), typeof(Button)));
                    WindowAssets.Click(zone).AddPersistentListener(zone.AddComponent<ZoneLoaderButton>(), "OnClickEventHandler");
                    return Placeholders.Fill(zone, "Zone2Load");
                });
                return view.gameObject;
            }, "InputBack", "WindowConfiguration");
            data.Level = 1;
            data.Connections.AddRange(new[] { WindowId.M100_Home, WindowId.G000_HUD });
            return data;
        }

        /// Called on each car's driving prefab.
        public static void ActionCar(GameObject _car)
        {
            _car.tag = "Player";
            _car.AddComponent<Rigidbody>();
            // A 2 × 1.5 × 4 box around the origin spans x −1..1, y −0.75..0.75 and z −2..2. The
            // wheels, brake lights and shadow below are placed against those bounds.
            _car.AddComponent<BoxCollider>().size = new Vector3(2f, 1.5f, 4f);
            // Four wheels sit at the box's side edges (x ±1) and at z ±1.3, each a child of its
            // own with an RCC_WheelCollider.
            foreach (Vector3 wheel in new[] { new Vector3(-1f, 0f, 1.3f), new Vector3(1f, 0f, 1.3f), new Vector3(-1f, 0f, -1.3f), new Vector3(1f, 0f, -1.3f) })
            {
                GameObject go = new GameObject("Wheel", typeof(RCC_WheelCollider));
                go.transform.SetParent(_car.transform, false);
                go.transform.localPosition = wheel;
            }
            // The controller is added inside the assignment and stored on axes. The brake lights
            // and shadow read it from there below, so this must come before them.
            AxesRepositionCarBehaviour axes = _car.AddComponent<AxesRepositionCarBehaviour>();
            axes.carController = _car.AddComponent<RCC_CarControllerV3>();
            axes.respawnPoints = new[] { new ReSpawnPoint(), new ReSpawnPoint() };
            // The saver is wired to the car's own transform and to the reposition behaviour built
            // above, so axes has to exist first.
            CarSaver saver = _car.AddComponent<CarSaver>();
            saver.MinimumY = -10f;
            saver.target = _car.transform;
            saver.CarReposition = axes;

            // a pickup's sparkles; the brake lights, lit by the controller's brake input; the blob shadow on the ground
            ParticleSystem sparkles = Part<ParticleSystem>(_car, "PickUp Sparkles", Vector3.up);
            // MainModule is a struct that forwards to its particle system. Setting loop and
            // duration on this local copy therefore changes the sparkles themselves: one
            // 1.5-second burst per play.
            ParticleSystem.MainModule burst = sparkles.main;
            burst.loop = false;
            burst.duration = 1.5f;
            _car.AddComponent<DRATAVIO_CarRewardFX>().ItemFX = new[] { sparkles };
            BrakeLightsEffect brake = _car.AddComponent<BrakeLightsEffect>();
            brake.rccController = axes.carController;
            // Both lights sit at z −2, the back face of the collider, 0.7 to either side of centre
            // and 0.5 up.
            brake.brakeLights = new[] { Part<ParticleSystem>(_car, "Brake Light L", new Vector3(-0.7f, 0.5f, -2f)), Part<ParticleSystem>(_car, "Brake Light R", new Vector3(0.7f, 0.5f, -2f)) };
            brake.brakeLightSpeed = 10f;
            brake.brakeParticleSize = 1f;
            DRATAVIOShadowBehaviour shadow = _car.AddComponent<DRATAVIOShadowBehaviour>();
            shadow.carController = axes.carController;
            // A mask with only the bit of DrivingScenes.GROUND_LAYER set.
            shadow.castMask = 1 << DrivingScenes.GROUND_LAYER;
            // At y −0.9 the shadow renderer lies 0.15 below the collider's bottom face.
            shadow.shadow = Part<MeshRenderer>(_car, "Shadow", new Vector3(0f, -0.9f, 0f));
            shadow.shadow.sharedMaterial = new Material { name = "Blob Shadow" };
            shadow.shadowTransform = shadow.shadow.transform;
            shadow.originalColor = new Color(0f, 0f, 0f, 0.6f);
            // Three casts, at the centre and at x ±1, each run from a Transform 1 above the origin
            // to one 3 below it.
            shadow.lineCastOrigin = Part<Transform>(_car, "ShadowCast", Vector3.up);
            shadow.lineCastMaxReach = Part<Transform>(_car, "ShadowReach", new Vector3(0f, -3f, 0f));
            shadow.leftLineCastOrigin = Part<Transform>(_car, "ShadowCastL", new Vector3(-1f, 1f, 0f));
            shadow.leftLineCastEnd = Part<Transform>(_car, "ShadowReachL", new Vector3(-1f, -3f, 0f));
            shadow.rightLineCastOrigin = Part<Transform>(_car, "ShadowCastR", new Vector3(1f, 1f, 0f));
            shadow.rightLineCastEnd = Part<Transform>(_car, "ShadowReachR", new Vector3(1f, -3f, 0f));
        }

        // a part of a prefab: a child at _at with its T
        internal static T Part<T>(GameObject _car, string _name, Vector3 _at) where T : Component
        {
            GameObject part = new GameObject(_name);
            part.transform.SetParent(_car.transform, false);
            part.transform.localPosition = _at;
            // A bare GameObject already has a Transform, and AddComponent cannot add a second one.
            // The lookup lets Part<Transform> return the existing Transform while other types get
            // added.
            T found = part.GetComponent<T>();
            return found != null ? found : part.AddComponent<T>();
        }

        public static GameObject TunnelBlocker()
        {
            // The blocker is built only on the first call; later calls return the registered one
            // with its 2 × 6 × 20 collider and G000_HUD window id.
            return Shared("Driving/TunnelBlocker", () => EngineLoop.Asset(() =>
            {
                GameObject wall = new GameObject("TunnelBlocker");
                wall.AddComponent<BoxCollider>().size = new Vector3(2f, 6f, 20f);
                wall.AddComponent<InGameTunnelBlocker>().WindowId = WindowId.G000_HUD;
                return wall;
            }));
        }

        public static LoadingWindowViewConfiguration LoadingConfiguration()
        {
            return Shared("Driving/LoadingConfiguration", () => AddonAssets.Create<LoadingWindowViewConfiguration>(c => c.LoadSubstances4Level = true));
        }

        /// The loading window's substance loader, with a library for each driving level.
        public static SubstanceLoader Substances(Component _loading)
        {
            // Each call makes a new loader under _loading. It registers a SubstanceLibrary for
            // each of the three levels under its substanceLibraryName, e.g. Substances/City
            // holding City Asphalt, City Grass and City Concrete.
            SubstanceLoader loader = new GameObject("SubstanceLoader").AddComponent<SubstanceLoader>();
            loader.transform.SetParent(_loading.transform, false);
            loader.substanceLibraries = new[] { (Level: "City", Scene: GameScenes.CITY), (Level: "Offroad", Scene: GameScenes.OFFROAD), (Level: "Airport", Scene: GameScenes.AIRPORT) }
                .Select(l => AddonAssets.Create<SubstanceLibraryProxy>(p =>
                {
                    p.sceneIdx = l.Scene;
                    p.substanceLibraryName = "Substances/" + l.Level;
                    Resources.Register(p.substanceLibraryName, AddonAssets.Create<SubstanceLibrary>(s => s.substancesToLoad = new[] { "Asphalt", "Grass", "Concrete" }
                        .Select(m => new ProceduralMaterial { name = l.Level + " " + m }).ToArray()));
                })).ToArray();
            return loader;
        }

        /// <summary>
        /// Object here is UnityEngine.Object, whose == null also holds for a destroyed object, so a
        /// destroyed asset under the path counts as missing and is built again.
        /// </summary>
        static T Shared<T>(string _path, System.Func<T> _build) where T : Object
        {
            T asset = Resources.Load<T>(_path);
            if (asset == null)
            {
                Resources.Register(_path, asset = _build());
            }
            return asset;
        }
    }
}
