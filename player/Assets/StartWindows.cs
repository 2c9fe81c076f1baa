/*
 * Builds the window data for the start-up flow (Splash, then Welcome, then Home) and for the
 * loading overlay. Each window is a WindowAssets.Window whose build lambda creates the view's game
 * objects and fills its fields. Navigation makes the buttons: it puts an InputWindowNavigation on
 * a WindowAssets button and binds its Action to the click. Child adds RectTransform children under
 * a view. Home passes part of its build to StoreWindows.AddToHome and then looks up entry points
 * by name to add looping tweens, so those named children must exist before EntryPointTweens runs.
 */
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
            // The build lambda wires a user loader and a garage level loader as children of the
            // splash root; the trailing "InputBack" is passed on to WindowAssets.Window unchanged.
            WindowData data = WindowAssets.Window(WindowId.S000_Splash, WindowType.Navigation, () =>
            {
                SplashWindowViewController view = WindowAssets.Root<SplashWindowViewController>(WindowId.S000_Splash);
                view.NextWindow = WindowId.M001_Welcome;
                view.userLoader = Child<UserLoader>(view, "UserLoader");
                view.userLoader.Cars = CarAssets.Available();
                view.userLoader.CarColors = CarAssets.Colors();
                // The user loader is added disabled, with its car and color lists already set.
                view.userLoader.enabled = false;
                // The garage load gets its own loading configuration, with LoadSubstances4Level
                // switched on.
                view.LoadGarageConfiguration = AddonAssets.Create<LoadingWindowViewConfiguration>(c => c.LoadSubstances4Level = true);
                // The garage loader waits for the GARAGE scene index and is given EMPTY_LEVEL as
                // its empty level.
                WaitForNextLevelIdx garage = Child<WaitForNextLevelIdx>(view, "GarageLevelLoader");
                garage.WaitForLevelIdx = GameScenes.GARAGE;
                garage.EmptyLevelIdx = GameScenes.EMPTY_LEVEL;
                view.GarageLevelLoader = garage;
                return view.gameObject;
            }, "InputBack");
            // Going back from Splash is blocked, and Welcome is its one declared connection.
            data.CantGoBack = true;
            data.Connections.Add(WindowId.M001_Welcome);
            return data;
        }

        public static WindowData Loading()
        {
            return WindowAssets.Window(WindowId.Z001_Loading, WindowType.Loading, () =>
            {
                LoadingWindowViewController view = WindowAssets.Root<LoadingWindowViewController>(WindowId.Z001_Loading);
                // Two new 1920×1080 textures fill Screens, each with its own name.
                view.Screens = new[] { new Texture2D(1920, 1080) { name = "LoadingScreen1" }, new Texture2D(1920, 1080) { name = "LoadingScreen2" } };
                view.SubstanceLoader = DrivingAssets.Substances(view);
                view.BetaVersionLabel = Child<TextMeshProUGUI>(view, "BetaVersionLabel");
                // ShowBuildVersion is put on the label's own object and pointed back at that same
                // label.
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
            // As with Splash, back is blocked, and Home is the one declared connection.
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
                // These buttons are named after their WindowId, so each button's name equals its
                // target's ToString(), e.g. "M200_Garage".
                foreach (WindowId target in new[] { WindowId.M200_Garage, WindowId.M300_Rewards, WindowId.P500_AppExit })
                {
                    Navigation(view.gameObject, target.ToString(), target);
                }
                // This call must come before EntryPointTweens, because it creates the FreeRoam,
                // StarterPack, FreeGift and P900_Store children that the tweens find by name, and
                // Transform.Find returns null for a missing child.
                StoreWindows.AddToHome(view);
                Navigation(view.gameObject, WindowId.P001_Settings.ToString(), WindowId.P001_Settings);
                Navigation(view.gameObject, "M401_GamePlay", WindowId.M401_GamePlay);
                EntryPointTweens(view.transform);
                return view.gameObject;
            }, "InputBack", "WindowConfiguration");
            // Reaching Home clears the window history; its declared connections are gameplay,
            // garage and rewards.
            data.ClearHistory = true;
            data.Connections.Add(WindowId.M401_GamePlay);
            data.Connections.AddRange(new[] { WindowId.M200_Garage, WindowId.M300_Rewards });
            return data;
        }

        // the entry points draw the eye: free roam pulses, the starter pack glows, the free gift wobbles, the play
        // button bobs, the store breathes; the settings' gear turns as it is tapped
        private static void EntryPointTweens(Transform _home)
        {
            // FreeRoam scales from 1 to 1.1, a 10% pulse, on the ThereAndBack curve.
            TweenAssets.Loop<DratavioUIFX_TweenScale>(_home.Find("FreeRoam"), t =>
            {
                t.originalScale = Vector3.one;
                t.targetScale = Vector3.one * 1.1f;
                t.animationCurve = TweenAssets.ThereAndBack();
            });
            // StarterPack tints from white toward (1, 0.85, 0.3) over 1.5 s.
            TweenAssets.Loop<DratavioUIFX_TweenColor>(_home.Find("StarterPack"), t =>
            {
                t.originalColor = Color.white;
                t.targetColor = new Color(1f, 0.85f, 0.3f, 1f);
                t.animationCurve = TweenAssets.ThereAndBack();
                t.animationTime = 1.5f;
            });
            // FreeGift swings from -8 to +8 degrees about z, a 16-degree arc.
            TweenAssets.Loop<DratavioUIFX_TweenRotation_Simple>(_home.Find("FreeGift"), t =>
            {
                t.originalRotation = new Vector3(0f, 0f, -8f);
                t.targetRotation = new Vector3(0f, 0f, 8f);
                t.animationCurve = TweenAssets.ThereAndBack();
            });
            // The play button gets only a target, 12 units up; its start keeps the tween's
            // default.
            TweenAssets.Loop<DratavioUIFX_TweenPosition_Simple>(_home.Find("M401_GamePlay"), t =>
            {
                t.targetPosition = new Vector3(0f, 12f, 0f);
                t.animationCurve = TweenAssets.ThereAndBack();
            });
            // The store button goes from 200×80 to 216×88, 8% wider and 10% taller, over 2 s.
            TweenAssets.Loop<DratavioUIFX_TweenScaleWH>(_home.Find("P900_Store"), t =>
            {
                t.originalScale = new Vector2(200f, 80f);
                t.targetScale = new Vector2(216f, 88f);
                t.animationCurve = TweenAssets.ThereAndBack();
                t.animationTime = 2f;
            });
            // The gear tweener animates a new empty Gear child of the settings button, not the
            // button itself.
            Transform settings = _home.Find(WindowId.P001_Settings.ToString());
            DRATAVIO_TransformTweener gear = settings.gameObject.AddComponent<DRATAVIO_TransformTweener>();
            gear.TargetTransform = new GameObject("Gear", typeof(RectTransform)).transform;
            gear.TargetTransform.SetParent(settings, false);
            gear.StartPosition = new TransforTweenData { scale = Vector3.one };
            // The end pose differs from the start only by a -180 degree turn about z, both at unit
            // scale, over 0.5 s.
            gear.EndPosition = new TransforTweenData { rotation = new Vector3(0f, 0f, -180f), scale = Vector3.one };
            gear.TweenTime = 0.5f;
            gear.speed = 1f;
            // Each click of the settings button calls PlayAnimation on the tweener.
            WindowAssets.Click(settings.gameObject).AddPersistentListener(gear, "PlayAnimation");
        }

        /// A button that navigates to a window.
        internal static void Navigation(GameObject _parent, string _name, WindowId _target)
        {
            // The navigation component goes on a WindowAssets button named _name under _parent,
            // and its Action is bound to that button's click.
            InputWindowNavigation nav = WindowAssets.Button(_parent, _name).AddComponent<InputWindowNavigation>();
            nav.WindowId = _target;
            WindowAssets.Click(nav.gameObject).AddPersistentListener(nav, "Action");
        }

        /// <summary>
        /// Parents the new RectTransform child with worldPositionStays false, so its local layout
        /// stays relative to _parent, and returns a new T added to it.
        /// </summary>
        private static T Child<T>(Component _parent, string _name) where T : Component
        {
            GameObject child = new GameObject(_name, typeof(RectTransform));
            child.transform.SetParent(_parent.transform, false);
            return child.AddComponent<T>();
        }
    }
}
