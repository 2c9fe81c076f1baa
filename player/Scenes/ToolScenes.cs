using System.Linq;
using Extreme2017.Testing.SaveGame.UI;
using DRATAVIO.ECDS2017.UI.Utils;
using GameLibrary.Core.App;
using GameLibrary.Platform.Android.Helpers;
using GameLibrary.Platform.iOS.ForceTouch;
using GameLibrary.Platform.iOS.ReplayKit;
using UnityEngine;
using UnityEngine.UI;

namespace ECDS2017.Player
{
    /// The examples and test tools that the build holds besides the game's scenes (the ForceTouch and ReplayKit
    /// examples, the save-game test menu), each with a Back button to scene 0; and the Android helpers of the app scene.
    public static class ToolScenes
    {
        /// The app scene's persistent Android helpers: the permission binder (its GameObject name is where the
        /// device's answers go) and the restart binder.
        public static void AddAndroidHelpers()
        {
            new GameObject("PermissionBinder").AddComponent<PermissionBinder>().gameObject.AddComponent<RestartBinder>();
        }

        /// The ForceTouch example: the pressure readout of the first touch, a peek window and a vibrate button.
        public static void ForceTouchExample()
        {
            ForceTouchDemo demo = new GameObject("ForceTouchDemo", typeof(RectTransform)).AddComponent<ForceTouchDemo>();
            demo.GetComponent<ForceTouch>().OnPressureChangeEvent.AddPersistentListener(demo, "UpdateValue");
            demo.InfoText = Label(demo.gameObject, "Info");
            demo.PeekWindow = Child(demo.gameObject, "PeekWindow").AddComponent<Window>();
            demo.PeekWindow.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
                .AddState("HideLoopPanel", null, "Hide").AddState("ShowLoopPanel", null, "Show");
            Button(demo.PeekWindow.gameObject, "Close", demo.PeekWindow, "CloseClick");
            Button(demo.gameObject, "Peek", demo, "ShowWindow");
            Button(demo.gameObject, "Vibrate", demo, "Vibrate");
            Back();
        }

        /// The ReplayKit example: record / stop and share (preview) buttons over the binding, and a spinning cube.
        public static void ReplayKitExample()
        {
            FullController controller = new GameObject("ReplayKit", typeof(RectTransform)).AddComponent<FullController>();
            controller.GetComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController()
                .AddState("ShareIsHide", null, "StopRecording").AddState("ShowRecording", null, "StartRecording")
                .AddState("ShareIsShown", null, "StopRecordingWithShare").AddState("ShareIsShown", null, "StartShare")
                .AddState("ShareIsHide", null, "StopShare");
            Button(controller.gameObject, "Record", controller, "ToggleRecording");
            Button(controller.gameObject, "Share", controller, "ShareVideo");
            new GameObject("ReplayDemo").AddComponent<ReplayDemo>().RotatingGO = new GameObject("Cube").transform;
            Back();
        }

        /// The save-game test menu: New and Load (Load only once the app is ready and has a save), then the game
        /// panel; and its tools: a scene list whose button has RCC's demo load the chosen build index, and a material
        /// list that paints a car body. The app of scene 0 stands in for the test scene's own app, whose events the
        /// menu listens to.
        public static void SaveGameTest()
        {
            MenuLogic menu = new GameObject("SaveGameMenu", typeof(RectTransform)).AddComponent<MenuLogic>();
            menu.CreateButton = Button(menu.gameObject, "New", menu, "CreateClick");
            menu.LoadButton = Button(menu.gameObject, "Load", menu, "LoadClick");
            menu.LoadButton.gameObject.AddComponent<ButtonEnableOnAppReady>().EnableOnlyIfHaveSave = true;
            menu.NextWindow = (RectTransform)new GameObject("Game", typeof(RectTransform)).transform;
            Label(menu.NextWindow.gameObject, "Title").text = "Game ready";
            menu.NextWindow.gameObject.SetActive(false);
            DRATAVIO_DropDownSceneSelection scenes = new GameObject("SceneSelection", typeof(RectTransform)).AddComponent<DRATAVIO_DropDownSceneSelection>();
            scenes.mainUIscript = scenes.gameObject.AddComponent<RCC_Demo>();
            scenes.option = Dropdown(scenes.gameObject, "Scenes");
            scenes.option.options.AddRange(new[] { "App", "Empty", "Garage", "City", "Offroad", "Airport", "ActionPhase" }.Select(n => new Dropdown.OptionData(n)));
            scenes.option.RefreshShownValue();
            Button(scenes.gameObject, "LoadScene", scenes, "buttonPressed");
            MaterialDropdown paint = new GameObject("MaterialSelection", typeof(RectTransform)).AddComponent<MaterialDropdown>();
            paint.materialDropdown = Dropdown(paint.gameObject, "Materials");
            paint.materialDropdown.onValueChanged.AddPersistentListener(paint, "ChangeMaterial");
            paint.meshes = new Renderer[] { new GameObject("CarBody").AddComponent<MeshRenderer>() };
            paint.materialList = CarAssets.Colors().Colors.Select(c => c.MaterialGarage).ToArray();
            GameApp app = GameApp.Instance;
            app.OnAppReadyEvent.AddPersistentListener(menu, "OnAppReadyEventHandler");
            app.OnGameNewEvent.AddPersistentListener(menu, "OnLoadOrNewEvent");
            app.OnGameLoadedEvent.AddPersistentListener(menu, "OnLoadOrNewEvent");
            Back();
        }

        private static void Back()
        {
            GameObject back = new GameObject("FirstScene", typeof(RectTransform));
            Button(back, "Scene0", back.AddComponent<LoadFirstScene>(), "LoadScene0");
        }

        private static GameObject Child(GameObject _parent, string _name)
        {
            GameObject child = new GameObject(_name, typeof(RectTransform));
            child.transform.SetParent(_parent.transform, false);
            return child;
        }

        private static Text Label(GameObject _parent, string _name)
        {
            return Child(_parent, _name).AddComponent<Text>();
        }

        private static Dropdown Dropdown(GameObject _parent, string _name)
        {
            Dropdown dropdown = Child(_parent, _name).AddComponent<Dropdown>();
            dropdown.captionText = Label(dropdown.gameObject, "Label");
            return dropdown;
        }

        private static Button Button(GameObject _parent, string _name, Object _target, string _method)
        {
            Button button = Child(_parent, _name).AddComponent<Button>();
            WindowAssets.Sounding(button.gameObject);
            button.onClick.AddPersistentListener(_target, _method);
            return button;
        }
    }
}
