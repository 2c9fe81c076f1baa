/*
 * Builds the UI backend's config: one navigation bar and one popup exit clip are made first and
 * handed to every window list that needs them. Each window comes from Window, which registers a
 * built prefab under "UI/Windows/<id>" and returns the WindowData that points at it. Popups add an
 * InputBack, a named button per spec and the exit animation. Each button made here gets its click
 * sound through Sounding before any other listener is added, so the sound's listener always comes
 * ahead of the button's action.
 */
using System.Linq;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using GameLibrary.Core.UI.Addons.Config;
using GameLibrary.Core.UI.Input.Model.Navigation;
using GameLibrary.Core.UI.Windows.Animation.Model;
using GameLibrary.Core.UI.Windows.Controller.MemoryManagement;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ECDS2017.Player
{
    /// The UI backend's config asset: the canvas, the window database (each window's prefab, registered where
    /// Resources.Load finds it, and its connections) and the memory strategies. The start: Splash, Z001 loading,
    /// M001 Welcome, M100 Home.
    public static class WindowAssets
    {
        public static UIBackendAddonConfig Config()
        {
            // A single bar object is shared by every window list below that takes it, rather than
            // one bar per window.
            GameObject bar = EngineLoop.Asset(NavigationBar);
            // One clip instance serves as the Exit animation of every popup built here.
            AnimationClip popupOut = new AnimationClip("PopupOut", 0.2f);
            return AddonAssets.Create<UIBackendAddonConfig>(c =>
            {
                // The canvas prefab is a bare GameObject with only a RectTransform and a Canvas.
                c.CanvasPrefab = EngineLoop.Asset(() => new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)));
                // Each entry registers its prefab path as a side effect of being built.
                c.WindowsData.AddRange(new[]
                {
                    StartWindows.Splash(),
                    StartWindows.Welcome(),
                    StartWindows.Home(bar),
                    DrivingAssets.ZoneSelection(bar),
                    StartWindows.Loading(),
                    Popup<P400_ErrorWindowViewController>(WindowId.P400_Error, popupOut, "Ok"),
                    Popup<P401_ErrorWindowViewController>(WindowId.P401_Error, popupOut, "Go2Gacha"),
                    Popup<P402_ErrorWindowViewController>(WindowId.P402_Error, popupOut, "Go2Zone"),
                    Popup<P403_ErrorWindowViewController>(WindowId.P403_Error, popupOut, "Ok"),
                    Popup<P404_PurchaseWindowViewController>(WindowId.P404_Purchase, popupOut, "Ok"),
                    Popup<P200_PurchaseWindowViewController>(WindowId.P200_Purchase, popupOut, v => { v.StoreWindowConfiguration = StoreWindows.Configuration(); v.ItemPrefab = EngineLoop.Asset(() =>
                        Placeholders.Fill(new GameObject("Item", typeof(RectTransform), typeof(PurchaseItemDetail)))); }, "Continue"),
                    StoreWindows.NotEnoughCurrency(),
                    StoreWindows.Store(bar, popupOut),
                    StoreWindows.Bundle(popupOut),
                    Popup<AppExitWindowViewController>(WindowId.P500_AppExit, popupOut, "Cancel", "Exit:CloseApp"),
                });
                // These lists are appended after the start, store and error windows, and they
                // receive the same shared bar and popup clip.
                c.WindowsData.AddRange(HUDAssets.Windows(bar, popupOut));
                c.WindowsData.AddRange(GarageWindows.Windows(bar, popupOut));
                c.WindowsData.AddRange(RewardWindows.Windows(bar, popupOut));
                // Loading is the Z001 window registered above, and the first window shown is
                // Splash.
                c.LoadingWindow = WindowId.Z001_Loading;
                c.InitialWindow = WindowId.S000_Splash;
                // Preloading and unloading use the same window category.
                c.PreLoadStrategy = WindowCategory.Connected;
                c.UnLoadStrategy = WindowCategory.Connected;
                c.StopAllCoroutines = true;
                c.CancelAllInvokes = true;
            });
        }

        private static GameObject NavigationBar()
        {
            // The bar's Back control is the only button it has, and the InputBack on it does the
            // going back.
            NavigationBar bar = new GameObject("NavigationBar", typeof(RectTransform)).AddComponent<NavigationBar>();
            bar.InputBack = Button(bar.gameObject, "Back").AddComponent<GUIInputBack>();
            // Because Button has already run Sounding, this Action listener follows the Back
            // sound's listener.
            Click(bar.InputBack.gameObject).AddPersistentListener(bar.InputBack, "Action");
            return bar.gameObject;
        }

        // a popup whose buttons close it (through its InputBack), or call the controller's method after the colon
        private static WindowData Popup<T>(WindowId _id, AnimationClip _out, params string[] _buttons) where T : PopupWindowViewController
        {
            // Passing null as the setup means only the InputBack and the buttons are added.
            return Popup<T>(_id, _out, null, _buttons);
        }

        private static WindowData Popup<T>(WindowId _id, AnimationClip _out, System.Action<T> _setup, params string[] _buttons) where T : PopupWindowViewController
        {
            WindowData data = Window(_id, WindowType.Popup, () =>
            {
                T view = Root<T>(_id);
                // The setup runs before the InputBack and the buttons exist, so it can only touch
                // the view's own fields, as P200 does with its store configuration and item
                // prefab.
                _setup?.Invoke(view);
                view.InputBack = view.gameObject.AddComponent<GUIInputBack>();
                foreach (string[] button in _buttons.Select(b => b.Split(':')))
                {
                    // A spec with a colon calls the named method on the view. For example,
                    // "Exit:CloseApp" gives a button "Exit" that calls CloseApp, while "Cancel"
                    // gives a button "Cancel" that calls Action on the InputBack.
                    Click(Button(view.gameObject, button[0])).AddPersistentListener(button.Length > 1 ? (Object)view : view.InputBack, button.Length > 1 ? button[1] : "Action");
                }
                return view.gameObject;
            });
            // Only the Exit context gets an animation here.
            data.Animations.Add(new GUIAnimation { AnimationContext = GUIAnimationContext.Exit, Animation = _out });
            return data;
        }

        internal static WindowData Window(WindowId _id, WindowType _type, System.Func<GameObject> _build, params string[] _leaveNull)
        {
            // An enum id turns into its name, so P400_Error gives "UI/Windows/P400_Error".
            string path = "UI/Windows/" + _id;
            // The build function is wrapped in a lambda, so the view is only created when
            // EngineLoop.Asset invokes it, and Placeholders.Fill receives _leaveNull along with
            // the built object.
            Resources.Register(path, EngineLoop.Asset(() => Placeholders.Fill(_build(), _leaveNull)));
            return new WindowData { WindowId = _id, WindowType = _type, PrefabPath = path };
        }

        internal static T Root<T>(WindowId _id) where T : Component
        {
            // The root is named after the id and has a RectTransform, so it lays out as UI.
            return new GameObject(_id.ToString(), typeof(RectTransform)).AddComponent<T>();
        }

        internal static GameObject Button(GameObject _parent, string _name)
        {
            GameObject button = Sounding(new GameObject(_name, typeof(RectTransform), typeof(Button)));
            // With false as the second argument, the button keeps its local layout instead of
            // holding its world position under the new parent.
            button.transform.SetParent(_parent.transform, false);
            return button;
        }

        /// A button's click sound, played first on its click: the Back sound on back and close buttons, else Click.
        internal static GameObject Sounding(GameObject _button)
        {
            UI_AudioEvent sound = _button.AddComponent<UI_AudioEvent>();
            // The match is exact and case-sensitive, so "back" or "CloseButton" get the Click
            // sound.
            sound.uiSoundType = _button.name == "Back" || _button.name == "Close" ? UI_SOUND_TYPE.Back : UI_SOUND_TYPE.Click;
            Click(_button).AddPersistentListener(sound, "ReproduceUISoundEffect");
            return _button;
        }

        internal static UnityEvent Click(GameObject _button)
        {
            // Only objects made by Button carry a Button component, and GetComponent returns null
            // on any other object.
            return _button.GetComponent<Button>().onClick;
        }
    }
}
