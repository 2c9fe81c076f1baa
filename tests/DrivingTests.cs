/*
 * Drives the car in the zones through the player's screens and checks what the level does around
 * it. The checks cover which scenes are loaded, spawn points, the pause and garage windows,
 * respawns after falls, breakable and knocked props, the tunnel that streams the next zone's level
 * in, and the conditions for a safe point. Every test starts with DriveIn, which ChallengeTests
 * also uses. The car, the slot and the loaded scenes are read through the three properties, and
 * each is looked up afresh on every read.
 */
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.Gameplay;
using DRATAVIO.ECDS2017.Gameplay.ActionPhase;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.HitableElements;
using DRATAVIO.ECDS2017.Gameplay.MaterialTools;
using DRATAVIO.ECDS2017.Gameplay.RepositionPlayerTool;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.App.Utils;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace ECDS2017.Tests
{
    public class DrivingTests : EngineTest
    {
        private static ECDS2017Slot Slot
        {
            get { return GameApp.Instance.UserMgr.GetCurrentUser.GetCurrentSlot<ECDS2017Slot>(); }
        }

        private static Transform Car
        {
            get { return GameObject.FindWithTag("Player").transform; }
        }

        // the driving scenes loaded
        private static string Scenes
        {
            // The string's order follows the scene indexes, so an expected list also fixes the
            // order of the scenes.
            get { return string.Join(", ", Enumerable.Range(0, SceneManager.sceneCount).Select(i => SceneManager.GetSceneAt(i).name).Where(n => n != "App" && n != "DontDestroyOnLoad")); }
        }

        /// The player's way to drive: Home, the zone list, a tap on the zone; on the HUD once the zone's level is in.
        internal static WindowManager DriveIn(ZoneType _zone, System.Action _before = null)
        {
            WindowManager windows = StartTests.ToHome();
            // The hook runs on Home before the zone list opens, so slot changes such as an unowned
            // zone are in place when the zone loads.
            _before?.Invoke();
            Assert.True(PlayerScreen.Tap("M401_GamePlay"));
            Assert.True(EngineLoop.RunUntil(() => windows.CurrentWindow.WindowId == WindowId.M401_GamePlay && windows.IsReady, 2f));
            // Single fails unless exactly one zone button loads that zone.
            Assert.True(Object.FindObjectsOfType<ZoneLoaderButton>().Single(b => b.Zone2Load.ZoneId == _zone).GetComponent<Button>().Press());
            Assert.True(EngineLoop.RunUntil(() => windows.CurrentWindow.WindowId == WindowId.G000_HUD && Slot.CurrenZone == _zone, 5f));
            EngineLoop.Frame();
            return windows;
        }

        [Fact]
        public void AZoneOfTheListStartsItsDrivingSceneWithTheCarAtItsSpawnAndThePauseGoesBackToTheGarage()
        {
            WindowManager windows = DriveIn(ZoneType.OFFROAD, () => Slot.GetZoneData(ZoneType.AIRPORT).Owned.StoredValue = false);
            Assert.Equal("ActionPhase, Offroad", Scenes);
            // With the airport made unowned beforehand, the zone has one tunnel blocker, at (-150,
            // 0, 0).
            Assert.Equal(new Vector3(-150f, 0f, 0f), Object.FindObjectsOfType<InGameTunnelBlocker>().Single().transform.position);
            Assert.Equal(("SC07_FORZONGTX(Clone)", new Vector3(600f, 0f, 0f)), (Car.name, Car.position));
            Assert.Same(Car, Object.FindObjectOfType<CarLoader>().MiniMapFollowTarget.Target);

            Assert.True(PlayerScreen.MovePlayerCar(new Vector3(600f, 0f, 40f)));
            Assert.True(Object.FindObjectOfType<CarClassWarningToast>() != null);
            Assert.True(PlayerScreen.Tap("Camera"));
            Assert.Equal("CockpitCamera", Object.FindObjectOfType<RCC_Camera>().currentCameraReference.name);

            Assert.Equal(0, ExceptionsLoggedWhile(() =>
            {
                Assert.True(PlayerScreen.Tap("Pause"));
                EngineLoop.RunFor(0.5f);
            }));
            Assert.Equal((WindowId.G001_Pause, 0f), (windows.CurrentPopup.WindowId, Time.timeScale));
            Assert.Equal(new[] { "1", "1", "1" }, Object.FindObjectsOfType<PauseUpgradeStatItem>().Select(i => i.LevelLabel.text));
            Assert.True(PlayerScreen.Tap("Go2Garage"));
            Assert.True(EngineLoop.RunUntil(() => windows.CurrentWindow.WindowId == WindowId.M100_Home && windows.IsReady, 5f));
            Assert.Equal(("Garage", 0, 1f), (Scenes, windows.PopupStack.Count, Time.timeScale));
        }

        [Fact]
        public void AFallBelowTheWorldAndTheRespawnButtonPutTheCarBackOnTheLastSafePoint()
        {
            DriveIn(ZoneType.CITY);
            // a user of the segmentation groups whose respawn button is the safe point's, not ECDS1's lift
            AxesRepositionButtonBehaviour.ECDS1_RESPAWN = false;
            EngineLoop.RunFor(20f);
            AxesRepositionCarBehaviour axes = Car.GetComponent<AxesRepositionCarBehaviour>();
            PlayerScreen.MovePlayerCar(new Vector3(0f, 0f, 30f));
            // The safe point in use is the second entry, recorded between 15 and 29 along z while
            // the car stands at 30, so it lags behind the car.
            Vector3 safe = axes.respawnPoints[1].spawnPoint;
            Assert.InRange(safe.z, 15f, 29f);

            // Dropping to y -30 counts as a fall; after one frame the car is on that safe point.
            PlayerScreen.MovePlayerCar(new Vector3(0f, -30f, 30f));
            EngineLoop.Frame();
            Assert.Equal(safe, Car.position);

            PlayerScreen.MovePlayerCar(new Vector3(20f, 0f, 30f));
            // Right after a move the button refuses; a frame later it works and puts the car on
            // the safe point as then recorded, which is read again because the move may have
            // changed it.
            Assert.False(PlayerScreen.Tap("Respawn"));
            EngineLoop.Frame();
            safe = axes.respawnPoints[1].spawnPoint;
            Assert.True(PlayerScreen.Tap("Respawn"));
            Assert.Equal(safe, Car.position);

            // a second fall soon after: back at the zone's spawn location, upright
            PlayerScreen.MovePlayerCar(new Vector3(20f, -30f, 30f));
            EngineLoop.Frame();
            Assert.Equal((Vector3.zero, Quaternion.identity), (Car.position, Car.rotation));
        }

        [Fact]
        public void ACarThroughABreakablePropBurstsItWithItsCrashSoundAndAKnockedPropGoesBackOnceTheCarIsFar()
        {
            DriveIn(ZoneType.CITY);
            DRATAVIO_BreakableObjectBehaviour crate = Object.FindObjectOfType<DRATAVIO_BreakableObjectBehaviour>();
            // Moving the car to (0, 0, 17) reaches the crate found above: the hit hides its body,
            // turns off its collider, starts its first particle system and plays the wood crash at
            // the crate's position.
            PlayerScreen.MovePlayerCar(new Vector3(0f, 0f, 17f));
            Assert.Equal((false, false, true), (crate.body.activeSelf, crate.myCollider.enabled, crate.particles[0].particleSystem.isPlaying));
            AudioSource crash = ManagerAudio.Instance.crashable_AudioControllerManager.AudioPlayers.Select(p => p.audiosource).Single(s => s.isPlaying);
            Assert.Equal(("crash_wood_1", crate.transform.position), (crash.clip.name, crash.transform.position));

            DRATAVIO_RepositionItemBehaviour cone = Object.FindObjectOfType<DRATAVIO_RepositionItemBehaviour>();
            Vector3 place = cone.transform.position;
            // Driving onto the cone turns on its first collider to activate; the cone is then
            // shifted by (3, 0, 2) as a knock.
            PlayerScreen.MovePlayerCar(place);
            Assert.True(cone.activateColliersOnHit.collidersToActivate[0].enabled);
            cone.transform.position = place + new Vector3(3f, 0f, 2f);
            PlayerScreen.MovePlayerCar(new Vector3(-15f, 0f, 120f));
            // Once the car is far away, 3.5 seconds are enough for the cone to return to its
            // place, kinematic again and with that collider off.
            EngineLoop.RunFor(3.5f);
            Assert.Equal((place, true, false), (cone.transform.position, cone.GetComponent<Rigidbody>().isKinematic, cone.activateColliersOnHit.collidersToActivate[0].enabled));
        }

        [Fact]
        public void TheTunnelStreamsTheNextLevelInWithProgressBehindTheLoadingWindowAndTheLastOneOut()
        {
            WindowManager windows = DriveIn(ZoneType.CITY);
            List<float> substances = new List<float>(), level = new List<float>();
            SubstanceLoader.OnSubstanceProcessEvent.AddListener(substances.Add);
            int ready = 0;
            SubstanceLoader.OnSubstanceReadyEvent.AddListener(() => ready++);
            CarLoader loader = Object.FindObjectOfType<CarLoader>();
            // Progress of the second spawn location's level loader, the one that streams Offroad
            // in from the city.
            loader.SpawnLocations[1].LevelLoader.OnLoadProgressEvent.AddListener(level.Add);
            bool loading = false;
            // Set when the loading window shows; the window is already hidden again when the move
            // returns.
            windows.LoadingWindow.OnShowEvent.AddListener(_w => loading = true);

            PlayerScreen.MovePlayerCar(new Vector3(300f, 0f, 0f));
            Assert.Equal((true, false, ZoneType.OFFROAD), (loading, windows.IsLoadingWindowShown, Slot.CurrenZone));
            // ShowLoading configures the loading window as it shows it and once more: the substances bake twice and the level
            // is asked for twice, but streams once (the second ask finds it listed, loading)
            Assert.Equal(new[] { 0f, 1f / 3f, 2f / 3f, 0f, 1f / 3f, 2f / 3f }, substances);
            Assert.Equal(2, ready);
            // Level progress rounded to two places: two zeros, then 0.3, 0.6 and 1, for the one
            // stream.
            Assert.Equal(new[] { 0f, 0f, 0.3f, 0.6f, 1f }, level.Select(p => (float)System.Math.Round(p, 2)));
            Assert.Equal("ActionPhase, City, Offroad", Scenes);
            Assert.Single(Object.FindObjectsOfType<WrongVehicleWarning>());

            // At 450 the city unloads behind the car; back at 100, Offroad unloads and the zone is
            // City again.
            PlayerScreen.MovePlayerCar(new Vector3(450f, 0f, 0f));
            EngineLoop.RunFor(0.5f);
            Assert.Equal("ActionPhase, Offroad", Scenes);
            PlayerScreen.MovePlayerCar(new Vector3(100f, 0f, 0f));
            EngineLoop.RunFor(0.5f);
            Assert.Equal(("ActionPhase, City", ZoneType.CITY), (Scenes, Slot.CurrenZone));
            // back in the city the minimap shows the offroad's blip again
            Assert.Contains("OFFROAD Blip", Object.FindObjectsOfType<SpriteRenderer>().Select(r => r.sprite.name));

            // a load's delay override leaves the unload's alone; an unload waits its own delay
            WaitForNextLevel offroad = loader.SpawnLocations[1].LevelLoader;
            // A 1 s load delay, with the default unload asked half a second later: Offroad is not
            // in half a second after the unload.
            offroad.LoadNextLevel(1f);
            EngineLoop.RunFor(0.5f);
            offroad.UnLoadNextLevel();
            EngineLoop.RunFor(0.5f);
            Assert.Equal("ActionPhase, City", Scenes);
            offroad.LoadNextLevel();
            EngineLoop.RunFor(0.5f);
            // Counting from the LoadNextLevel call, the unload is asked at 0.5 s with a 1 s delay,
            // so Offroad is still in at 1.0 s and gone by 2.0 s.
            offroad.UnLoadNextLevel(1f);
            EngineLoop.RunFor(0.5f);
            Assert.Equal("ActionPhase, City, Offroad", Scenes);
            EngineLoop.RunFor(1f);
            Assert.Equal("ActionPhase, City", Scenes);
        }

        [Fact]
        public void OnlyAFastUprightCarWithAllWheelsOnTheGroundRecordsSafePoints()
        {
            DriveIn(ZoneType.CITY);
            AxesRepositionCarBehaviour axes = Car.GetComponent<AxesRepositionCarBehaviour>();
            // drives a second by that step each frame, then tells whether a safe point was recorded
            System.Func<Vector3, Vector3, bool> recorded = (_step, _tilt) =>
            {
                // Clears the recorded points so that each case starts with none valid.
                axes.ResetPoints();
                Car.eulerAngles = _tilt;
                for (int i = 0; i < 30; i++)
                {
                    Car.position += _step;
                    EngineLoop.Frame();
                }
                // The angles go back to zero before the read, so the next case and the rest of the
                // test start upright.
                Car.eulerAngles = Vector3.zero;
                return axes.respawnPoints[0].validPoint;
            };
            // With thirty frames counted as a second, 0.5 a frame is 15 units a second and records
            // a point. A step of 0.02 a frame (0.6 a second) is too slow, sinking 0.1 a frame
            // leaves the wheels off the ground, and a 40° tilt on x and z is not upright.
            Assert.True(recorded(new Vector3(0f, 0f, 0.5f), Vector3.zero));
            Assert.False(recorded(new Vector3(0f, 0f, 0.02f), Vector3.zero));
            Assert.False(recorded(new Vector3(0f, -0.1f, 0.5f), Vector3.zero));
            Assert.False(recorded(new Vector3(0f, 0f, 0.5f), new Vector3(40f, 0f, 40f)));
        }
    }
}
