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
    /// Scene 2, the garage: the stand with the current car, the garage cameras, the menu music, and what ends the
    /// start (the loading overlay hidden, Home opened); the app scene is loaded first if the garage is started alone.
    public static class GarageScene
    {
        public static void Build()
        {
            new GameObject("GameAppProxy").AddComponent<GameAppProxy>().Level2LoadApp = GameScenes.APP;
            new GameObject("HideLoadingWindow").AddComponent<HideLoadingWindow>();
            new GameObject("AutoLoadWindow").AddComponent<AutoLoadWindow>().WindowId = WindowId.M100_Home;
            AudioScene.AddProxy(InitiliazeMethod.playMusicMenu);

            GarageStandCarSelector stand = new GameObject("GarageStand").AddComponent<GarageStandCarSelector>();
            stand.CarList = CarAssets.Available();
            stand.DebugCarList = AddonAssets.Create<AvailableCars>(a => a.Cars = new CarInfo[0]);
            stand.CarColors = CarAssets.Colors();
            stand.InvalidCarSelected = new GameObject("InvalidCarSelected");
            stand.InvalidCarSelected.transform.SetParent(stand.transform, false);

            GarageCameraManager cameras = new GameObject("GarageCameras").AddComponent<GarageCameraManager>();
            cameras.SelectionCamera = Camera(cameras, "SelectionCamera");
            cameras.UpgradeCamera = Camera(cameras, "UpgradeCamera");
            cameras.PaintJobCamera = Camera(cameras, "PaintJobCamera");
            cameras.ZoneSelectionCamera = Camera(cameras, "ZoneSelectionCamera");
            cameras.AnimatedPurchaseCamera = Camera(cameras, "AnimatedPurchaseCamera");
            cameras.OrbitCamera = Camera(cameras, "OrbitCamera").gameObject.AddComponent<DRATAVIO_OrbitCamera>();
            cameras.OrbitCamera.demoObject = stand.transform;
        }

        private static Camera Camera(Component _parent, string _name)
        {
            Camera camera = new GameObject(_name).AddComponent<Camera>();
            camera.transform.SetParent(_parent.transform, false);
            return camera;
        }
    }
}
