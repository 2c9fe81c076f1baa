/*
 * Tests the window manager: navigation along connections and back through history, popup stacking
 * and closing, busy actions dropped or queued by priority, the loading overlay's counter, plural
 * translations and live locale changes. Start goes to Home through StartTests.ToHome, optionally
 * changing the UI config first, and returns the UI addon. Loaded runs a frame and lists the
 * windows' names, sorted, to show what stays in memory. Most steps wait on IsReady, because an
 * action sent while the manager is busy is dropped unless it is queued with ExecuteWhenReady.
 */
using System.Globalization;
using System.Linq;
using DRATAVIO.ECDS2017.UI.Windows;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.UI.Addons.Config;
using GameLibrary.Core.UI.Localization;
using GameLibrary.Core.UI.Localization.NGettext.Loaders;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Core.UI.Windows.ViewController;
using GameLibrary.Core.UI.Windows.WindowModel;
using NGettext;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class WindowTests : EngineTest
    {
        private static UIBackendAddon Start(System.Action<UIBackendAddonConfig> _config = null)
        {
            // Without a config, ToHome gets null rather than an empty callback.
            StartTests.ToHome(_config == null ? null : _app => _config(_app.Addons.OfType<UIBackendAddonConfig>().First()));
            return GameApp.Instance.GetAddon<UIBackendAddon>(UIBackendAddon.ADDON_TOKEN);
        }

        // the navigation windows in memory, as the preload and unload strategies (both "Connected") keep them
        private static string Loaded(WindowManager _windows)
        {
            // The frame lets pending loads and unloads take effect before counting.
            EngineLoop.Frame();
            Transform parent = _windows.CurrentWindow.ViewController.transform.parent;
            // Sorting makes the result independent of the order the windows were created.
            return string.Join(" ", Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).name).OrderBy(n => n));
        }

        [Fact]
        public void NavigationFollowsConnectionsAndBackReturnsThroughHistory()
        {
            WindowManager windows = Start().WindowManager;
            var backs = new System.Collections.Generic.List<WindowManager.BackResult>();
            windows.OnBackEvent.AddListener((_result, _last, _current) => backs.Add(_result));
            Assert.Equal("M100_Home M200_Garage M300_Rewards M401_GamePlay", Loaded(windows));

            windows.NavigateTo(WindowId.M201_Garage);
            // M201 is not connected to Home, so the direct NavigateTo leaves Home current.
            Assert.Equal(WindowId.M100_Home, windows.CurrentWindow.WindowId);
            PlayerScreen.Tap("M200_Garage");
            PlayerScreen.Tap("M201_Garage");
            // History lists the newest window first.
            Assert.Equal(new[] { WindowId.M201_Garage, WindowId.M200_Garage, WindowId.M100_Home }, windows.WindowHistory);
            // From M201, only the windows connected to it stay loaded.
            Assert.Equal("M200_Garage M201_Garage", Loaded(windows));

            PlayerScreen.Tap("Back");
            PlayerScreen.Tap("Back");
            PlayerScreen.Tap("Back");
            Assert.Equal(WindowId.M100_Home, windows.CurrentWindow.WindowId);
            Assert.Equal(new[] { WindowId.M100_Home }, windows.WindowHistory);
            // Two backs walk the history; the third, at Home, reports that it can't go back and
            // keeps Home in the history.
            Assert.Equal(new[] { WindowManager.BackResult.NavigationBack, WindowManager.BackResult.NavigationBack, WindowManager.BackResult.NavigationCantGoBack }, backs);
        }

        private class PlainView : WindowViewController
        {
        }

        [Fact]
        public void PopupsStackAndCloseAndBusyActionsAreDroppedOrQueued()
        {
            // P403 not dismissible; P100 a popup on a plain (not a popup's) view controller, which a popup allows
            WindowManager windows = Start(_c =>
            {
                _c.WindowsData.First(w => w.WindowId == WindowId.P403_Error).CanBeDismissed = false;
                Resources.Register("UI/Windows/Plain", EngineLoop.Asset(() => new GameObject("Plain", typeof(RectTransform)).AddComponent<PlainView>().gameObject));
                _c.WindowsData.Add(new WindowData { WindowId = WindowId.P100_RateUs, WindowType = WindowType.Popup, PrefabPath = "UI/Windows/Plain" });
            }).WindowManager;
            var backs = new System.Collections.Generic.List<string>();
            // Records the result with the previous and current window ids.
            windows.OnBackEvent.AddListener((_result, _last, _current) => backs.Add(_result + " " + _last + " " + _current));
            windows.NavigateTo(WindowId.P400_Error);
            // Sent while P400 is still opening, so this plain request is dropped.
            windows.NavigateTo(WindowId.P403_Error);
            // Queued, so P401 opens once the manager is ready, on top of P400.
            windows.NavigateTo(WindowId.P401_Error, null, false, NavigationActionPriority.ExecuteWhenReady);
            Assert.True(EngineLoop.RunUntil(() => windows.IsReady, 1f));
            Assert.Equal(new[] { WindowId.P401_Error, WindowId.P400_Error }, windows.PopupStack.Select(p => p.WindowId));
            // Home goes to the background while popups cover it.
            Assert.Equal(Window.WindowVisibility.Background, windows.CurrentWindow.Visibility);

            windows.Back();
            // The first Back closes P401; this second one arrives while busy and is dropped.
            windows.Back();
            windows.Back(false, NavigationActionPriority.ExecuteWhenReady);
            // The queued third Back has not run yet, so P400 remains.
            Assert.Equal(new[] { WindowId.P400_Error }, windows.PopupStack.Select(p => p.WindowId));
            Assert.True(EngineLoop.RunUntil(() => windows.IsReady && windows.PopupStack.Count == 0, 2f));
            Assert.Equal(Window.WindowVisibility.Foreground, windows.CurrentWindow.Visibility);
            Assert.Equal(WindowId.M100_Home, windows.CurrentWindow.WindowId);
            Assert.Equal(new[] { "PopupBack P401_Error P400_Error", "PopupBack P400_Error M100_Home" }, backs);

            // a queued Back is no more forced than asked
            windows.NavigateTo(WindowId.P400_Error);
            windows.NavigateTo(WindowId.P403_Error, null, false, NavigationActionPriority.ExecuteWhenReady);
            windows.Back(false, NavigationActionPriority.ExecuteWhenReady);
            Assert.True(EngineLoop.RunUntil(() => windows.IsReady, 1f));
            // The queued Back is not forced, so the non-dismissible P403 stays and both popups
            // remain.
            Assert.Equal(new[] { WindowId.P403_Error, WindowId.P400_Error }, windows.PopupStack.Select(p => p.WindowId));
            Assert.Equal("PopupCantBeDissmissed NONE P403_Error", backs.Last());

            // ClosePopup closes P403 even though Back can't dismiss it.
            windows.ClosePopup(WindowId.P403_Error);
            Assert.True(EngineLoop.RunUntil(() => windows.IsReady, 1f));
            windows.NavigateTo(WindowId.P100_RateUs);
            Assert.True(EngineLoop.RunUntil(() => windows.IsReady, 1f));
            windows.Back();
            // Back closes P100 although its view is a plain view controller, leaving P400.
            Assert.Equal(new[] { WindowId.P400_Error }, windows.PopupStack.Select(p => p.WindowId));
        }

        [Fact]
        public void LoadingOverlayShowsUntilEveryShowIsHidden()
        {
            WindowManager windows = Start().WindowManager;
            windows.ShowLoading();
            windows.ShowLoading();
            windows.HideLoading();
            // Two shows need two hides: one hide leaves the overlay active.
            Assert.True(windows.LoadingWindow.IsActive);
            windows.HideLoading();
            Assert.False(windows.LoadingWindow.IsActive);
            windows.HideLoading();
            windows.ShowLoading();
            // The extra hide didn't count below zero, since one show activates the overlay again.
            Assert.True(windows.LoadingWindow.IsActive);
        }

        [Fact]
        public void CatalogGivesPluralFormsWithTheirArgument()
        {
            Catalog english = new Catalog(new MoLoader("ecds2017", "Locale"), new CultureInfo("en"));
            Catalog spanish = new Catalog(new MoLoader("ecds2017", "Locale"), new CultureInfo("es"));
            // Both keys are the same id. The count picks singular or plural, and the last argument
            // fills the number.
            Assert.Equal("OBTAIN 1 BLUEPRINT", english.GetPluralString("STR_OBTAIN_BLUEPRINTS", "STR_OBTAIN_BLUEPRINTS", 1, 1));
            Assert.Equal("OBTAIN 5 BLUEPRINTS", english.GetPluralString("STR_OBTAIN_BLUEPRINTS", "STR_OBTAIN_BLUEPRINTS", 5, 5));
            Assert.Equal("CONSIGUE 5 PLANOS", spanish.GetPluralString("STR_OBTAIN_BLUEPRINTS", "STR_OBTAIN_BLUEPRINTS", 5, 5));
        }

        private class OkLabel : LocalizableMonoBehaviour
        {
            public string Text;

            /// <summary>
            /// With this on, enabling the label translates it, so AddComponent fills Text at once.
            /// </summary>
            protected override bool AutoTranslateOnEnable { get { return true; } }

            protected override void DoTranslateImpl()
            {
                Text = TranslationMgr.GetString("STR_OK_BUTTON");
            }
        }

        [Fact]
        public void ChangingTheLocaleRetranslatesOpenWindowsAndIsKeptForTheNextStart()
        {
            WindowManager windows = Start().WindowManager;
            windows.NavigateTo(WindowId.P400_Error);
            EngineLoop.Frame();
            var p400 = (P400_ErrorWindowViewController)windows.GetActiveWindow(WindowId.P400_Error).ViewController;
            windows.NavigateTo(WindowId.P001_Settings);
            EngineLoop.RunUntil(() => windows.IsReady, 1f);
            OkLabel ok = new GameObject("ok").AddComponent<OkLabel>();
            string english = ok.Text;

            Assert.True(PlayerScreen.Tap("Language"));
            Assert.Equal("ERROR DE CONEXIÓN", p400.TitleLabel.text);
            // One tap on Language switches to Spanish, and both the open P400 and the enabled
            // label are retranslated.
            Assert.Equal("ACEPTAR", ok.Text);
            ok.enabled = false;
            PlayerScreen.Tap("Language");
            // A disabled label misses the switch back to English.
            Assert.Equal("ACEPTAR", ok.Text);
            ok.enabled = true;
            // Enabling the label again retranslates it to the current locale.
            Assert.Equal(english, ok.Text);

            PlayerScreen.Tap("Language");
            windows.Back();
            EngineLoop.RunUntil(() => windows.IsReady, 1f);
            windows.Back();
            EngineLoop.RunFor(0.5f);
            EngineLoop.Reset();
            // After the third tap back to Spanish and a reset, a fresh start still translates to
            // Spanish, so the locale was kept across the reset.
            Assert.Equal("ACEPTAR", Start().TranslationMgr.GetString("STR_OK_BUTTON"));
        }
    }
}
