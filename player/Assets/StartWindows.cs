using DRATAVIO.ECDS2017.Gameplay;
using DRATAVIO.ECDS2017.UI.Windows;
using GameLibrary.Core.App.Utils;
using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.Utils;
using TMPro;
using UnityEngine;

namespace ECDS2017.Player
{
    /// The windows of the start: Splash (with the user loader and the garage's level loader), the Z001 loading
    /// overlay (background screens, tips, progress), M001 Welcome (tap to continue) and M100 Home.
    public static class StartWindows
    {
        public static WindowData Splash()
        {
            WindowData data = WindowAssets.Window(WindowId.S000_Splash, WindowType.Navigation, () =>
            {
                SplashWindowViewController view = WindowAssets.Root<SplashWindowViewController>(WindowId.S000_Splash);
                view.NextWindow = WindowId.M001_Welcome;
                view.userLoader = Child<UserLoader>(view, "UserLoader");
                view.userLoader.Cars = CarAssets.Available();
                view.userLoader.CarColors = CarAssets.Colors();
                view.userLoader.enabled = false;
                view.LoadGarageConfiguration = AddonAssets.Create<LoadingWindowViewConfiguration>(c => c.LoadSubstances4Level = true);
                WaitForNextLevelIdx garage = Child<WaitForNextLevelIdx>(view, "GarageLevelLoader");
                garage.WaitForLevelIdx = GameScenes.GARAGE;
                garage.EmptyLevelIdx = GameScenes.EMPTY_LEVEL;
                view.GarageLevelLoader = garage;
                return view.gameObject;
            }, "InputBack");
            data.CantGoBack = true;
            data.Connections.Add(WindowId.M001_Welcome);
            return data;
        }

        public static WindowData Loading()
        {
            return WindowAssets.Window(WindowId.Z001_Loading, WindowType.Loading, () =>
            {
                LoadingWindowViewController view = WindowAssets.Root<LoadingWindowViewController>(WindowId.Z001_Loading);
                view.Screens = new[] { new Texture2D(1920, 1080) { name = "LoadingScreen1" }, new Texture2D(1920, 1080) { name = "LoadingScreen2" } };
                view.SubstanceLoader = DrivingAssets.Substances(view);
                view.BetaVersionLabel = Child<TextMeshProUGUI>(view, "BetaVersionLabel");
                view.BetaVersionLabel.gameObject.AddComponent<ShowBuildVersion>().VersionLabel = view.BetaVersionLabel;
                return view.gameObject;
            }, "NextLevelLoader");
        }

        public static WindowData Welcome()
        {
            WindowData data = WindowAssets.Window(WindowId.M001_Welcome, WindowType.Navigation, () =>
            {
                M001_WelcomeWindowViewController view = WindowAssets.Root<M001_WelcomeWindowViewController>(WindowId.M001_Welcome);
                view.TapToStartLabel = Child<TextMeshProUGUI>(view, "TapToStartLabel");
                Navigation(view.gameObject, "TapToContinue", WindowId.M100_Home);
                return view.gameObject;
            }, "InputBack", "WindowConfiguration");
            data.CantGoBack = true;
            data.Connections.Add(WindowId.M100_Home);
            return data;
        }

        public static WindowData Home(GameObject _bar)
        {
            WindowData data = WindowAssets.Window(WindowId.M100_Home, WindowType.Navigation, () =>
            {
                M100_HomeWindowViewController view = WindowAssets.Root<M100_HomeWindowViewController>(WindowId.M100_Home);
                view.WindowId = WindowId.M100_Home;
                view.NavigationBarPrefab = _bar;
                foreach (WindowId target in new[] { WindowId.M200_Garage, WindowId.M300_Rewards, WindowId.P500_AppExit })
                {
                    Navigation(view.gameObject, target.ToString(), target);
                }
                StoreWindows.AddToHome(view);
                Navigation(view.gameObject, WindowId.P001_Settings.ToString(), WindowId.P001_Settings);
                Navigation(view.gameObject, "M401_GamePlay", WindowId.M401_GamePlay);
                return view.gameObject;
            }, "InputBack", "WindowConfiguration");
            data.ClearHistory = true;
            data.Connections.Add(WindowId.M401_GamePlay);
            data.Connections.AddRange(new[] { WindowId.M200_Garage, WindowId.M300_Rewards });
            return data;
        }

        /// A button that navigates to a window.
        internal static void Navigation(GameObject _parent, string _name, WindowId _target)
        {
            InputWindowNavigation nav = WindowAssets.Button(_parent, _name).AddComponent<InputWindowNavigation>();
            nav.WindowId = _target;
            WindowAssets.Click(nav.gameObject).AddPersistentListener(nav, "Action");
        }

        private static T Child<T>(Component _parent, string _name) where T : Component
        {
            GameObject child = new GameObject(_name, typeof(RectTransform));
            child.transform.SetParent(_parent.transform, false);
            return child.AddComponent<T>();
        }
    }
}
