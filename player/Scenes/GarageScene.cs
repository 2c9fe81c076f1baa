/*
 * Builds the garage scene in code. It first creates the bootstrap objects: the app proxy, the
 * loading-window hider, the automatically opened window and a menu-music proxy that runs on its
 * own. It then builds the turntable stand and the camera rig. The stand is a child of the
 * turntable, and the orbit and cinematic cameras both take the stand's transform as their target.
 * Whatever the stand shows is therefore what those cameras frame, and the flares face the
 * cinematic camera.
 */
using DRATAVIO.ECDS2017;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.GarageCameraSystem;
using DRATAVIO.ECDS2017.Gameplay.Common;
using DRATAVIO.ECDS2017.UI.Garage;
using DRATAVIO.ECDS2017.UI.Utils;
using GameLibrary.Core.App.Tools;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Utils;
using UnityEngine;

namespace ECDS2017.Player
{
    /// Scene 2, the garage: the stand with the current car on its turntable, the garage cameras (the purchase one
    /// cinematic), the menu music, and what ends the start (the loading overlay hidden, Home opened); the app scene is
    /// loaded first if the garage is started alone.
    public static class GarageScene
    {
        public static void Build()
        {
            new GameObject("GameAppProxy").AddComponent<GameAppProxy>().Level2LoadApp = GameScenes.APP;
            new GameObject("HideLoadingWindow").AddComponent<HideLoadingWindow>();
            new GameObject("AutoLoadWindow").AddComponent<AutoLoadWindow>().WindowId = WindowId.M100_Home;
            AudioScene.AddProxy(InitiliazeMethod.playMusicMenu);

            // the stand turns on its turntable; a halo pulses under it
            RotatingObject turntable = new GameObject("Turntable", typeof(MeshRenderer)).AddComponent<RotatingObject>();
            turntable.rotationVelocity = Vector3.up;
            turntable.updateTime = 0.05f;
            DratavioSceneFX_TweenScale halo = new GameObject("StandHalo", typeof(MeshRenderer)).AddComponent<DratavioSceneFX_TweenScale>();
            halo.animationTarget = halo.transform;
            // The chained assignment sets both loop and playOnAwake to true.
            halo.loop = halo.playOnAwake = true;
            // The config asset is filled through a setup callback: the scale goes between 1 and
            // 1.2 along the ThereAndBack curve with an animation time of 2.
            halo.TweenConfig = AddonAssets.Create<DratavioSceneFX_TweenScaleConfig>(c =>
            {
                c.originalScale = Vector3.one;
                c.targetScale = Vector3.one * 1.2f;
                c.animationCurve = TweenAssets.ThereAndBack();
                c.animationTime = 2f;
            });
            GarageStandCarSelector stand = new GameObject("GarageStand").AddComponent<GarageStandCarSelector>();
            // With worldPositionStays false, the stand sits at the turntable's origin and moves
            // with it.
            stand.transform.SetParent(turntable.transform, false);
            stand.CarList = CarAssets.Available();
            // The debug car list is an empty CarInfo array, not null.
            stand.DebugCarList = AddonAssets.Create<AvailableCars>(a => a.Cars = new CarInfo[0]);
            stand.CarColors = CarAssets.Colors();
            stand.InvalidCarSelected = new GameObject("InvalidCarSelected");
            stand.InvalidCarSelected.transform.SetParent(stand.transform, false);

            // Each camera is a separate child of the manager. Only the orbit camera gets a
            // controller component, whose demo object is the stand.
            GarageCameraManager cameras = new GameObject("GarageCameras").AddComponent<GarageCameraManager>();
            cameras.SelectionCamera = Camera(cameras, "SelectionCamera");
            cameras.UpgradeCamera = Camera(cameras, "UpgradeCamera");
            cameras.PaintJobCamera = Camera(cameras, "PaintJobCamera");
            cameras.ZoneSelectionCamera = Camera(cameras, "ZoneSelectionCamera");
            cameras.AnimatedPurchaseCamera = Camera(cameras, "AnimatedPurchaseCamera");
            cameras.OrbitCamera = Camera(cameras, "OrbitCamera").gameObject.AddComponent<DRATAVIO_OrbitCamera>();
            cameras.OrbitCamera.demoObject = stand.transform;
            // the purchase camera's cinematic follows the car as it turns; the flares face that camera
            DratavioCinematicCameraBehaviour cinematic = cameras.AnimatedPurchaseCamera.gameObject.AddComponent<DratavioCinematicCameraBehaviour>();
            cinematic.target = stand.transform;
            cinematic.enableAnimation = true;
            // The FOV component is pointed back at the cinematic behaviour on the same object.
            cinematic.gameObject.AddComponent<DratavioCinematicCameraFOV>().cinematicCamera = cinematic;
            Placeholders.Fill(cinematic.gameObject);
            new GameObject("StandFlares", typeof(MeshRenderer)).AddComponent<Dratavio_LookAt>().target = cinematic.transform;
        }

        /// <summary>
        /// Makes a new camera object under the given component's transform, placed at its local
        /// origin.
        /// </summary>
        private static Camera Camera(Component _parent, string _name)
        {
            Camera camera = new GameObject(_name).AddComponent<Camera>();
            camera.transform.SetParent(_parent.transform, false);
            return camera;
        }
    }
}
