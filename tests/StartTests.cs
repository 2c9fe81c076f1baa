/*
 * Starts the app as a player does and checks the first start, saving and reloading, the order in
 * which addons start, and the error popup when there is no internet. ToHome is the shared entry
 * the other test classes use: it loads the app scene and waits in paced frames until the app is
 * ready and Home shows with no loading overlay. A restart is EngineLoop.Reset followed by ToHome.
 */
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Garage;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.OnLine.Time.Addons;
using GameLibrary.OnLine.Time.SaveGame.Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace ECDS2017.Tests
{
    public class StartTests : EngineTest
    {
        /// The player's start: scene 0 until Home shows with the loading overlay gone (the tweaks load on a thread: paced);
        /// _first gets the app before its game starts.
        internal static WindowManager ToHome(System.Action<GameApp> _first = null)
        {
            GameScenes.Register();
            SceneManager.LoadScene(GameScenes.APP);
            // _first runs one frame after the scene loads, when GameApp.Instance exists but the
            // app is not yet ready.
            if (_first != null)
            {
                EngineLoop.Frame();
                _first(GameApp.Instance);
            }
            EngineLoop.Paced = true;
            Assert.True(EngineLoop.RunUntil(() => GameApp.IsInstanceValid && GameApp.Instance.IsReady, 10f));
            WindowManager windows = GameApp.Instance.GetAddon<UIBackendAddon>(UIBackendAddon.ADDON_TOKEN).WindowManager;
            // The app and Home each have up to 10 seconds.
            Assert.True(EngineLoop.RunUntil(() => windows.CurrentWindow.WindowId == WindowId.M100_Home && windows.IsReady && !windows.IsLoadingWindowShown, 10f));
            EngineLoop.Paced = false;
            return windows;
        }

        private static ECDS2017User User
        {
            get { return (ECDS2017User)GameApp.Instance.UserMgr.GetCurrentUser; }
        }

        [Fact]
        public void AppSceneInitialisesAddonsRingByRingThenIsReady()
        {
            GameScenes.Register();
            SceneManager.LoadScene(GameScenes.APP);
            EngineLoop.Frame();
            GameApp app = GameApp.Instance;
            List<string> order = new List<string>();
            // Listeners are attached after the first frame and record each addon's name as
            // progress is reported.
            app.OnAppProgressEvent.AddListener((_progress, _addon) => order.Add(_addon));
            bool ready = false;
            app.OnAppReadyEvent.AddListener(() => ready = true);

            Assert.True(EngineLoop.RunUntil(() => app.IsReady, 10f));
            Assert.True(ready);
            // Intersect keeps the order of the recorded list, so this checks that BinaryStream
            // started before Dual, not only that both started.
            Assert.Equal(new[] { "BinaryStream", "Dual" }, order.Intersect(new[] { "BinaryStream", "Dual" }));
        }

        [Fact]
        public void TheFirstStartMakesANewGameToHomeAndTheNextLoadsIt()
        {
            WindowManager windows = ToHome();
            Assert.Equal(new[] { WindowId.M100_Home }, windows.WindowHistory);
            Assert.Equal(1f, Time.timeScale);
            ECDS2017Slot slot = User.GetCurrentSlot<ECDS2017Slot>();
            Assert.True(User.IsNew);
            // A new game's wallet: 50 hard and 1000 soft.
            Assert.Equal((50u, 1000u), (User.Wallet.GetQuantityOfCurrency("Hard"), User.Wallet.GetQuantityOfCurrency("Soft")));
            Assert.Equal((1, CarType.SC07_FORZONGTX), (slot.OwnedCarCount, slot.SelectedCarType));
            Assert.All(CarAssets.Available().Cars, c => Assert.NotNull(slot.GetCarData(c.CarType)));
            Assert.All(new[] { ZoneType.CITY, ZoneType.OFFROAD, ZoneType.AIRPORT }, z => Assert.True(slot.GetZoneData(z).Owned.StoredValue));
            // Child 1 of the garage stand is the spawned clone of the selected car.
            Assert.Equal("SC07_FORZONGTX Garage(Clone)", Object.FindObjectOfType<GarageStandCarSelector>().transform.GetChild(1).name);

            // the save goes through the app's own serializers (Dual over BinaryStream, LZ4 and AES) and comes back
            User.Wallet.EarnOfCurrency("Soft", 234);
            bool saved = false;
            GameApp.Instance.RequestSaveGame(_ok => saved = _ok);
            // After the restart, 1000 + 234 = 1234 soft must load back, and the user is no longer
            // new.
            EngineLoop.RunUntil(() => saved, 2f);
            EngineLoop.Reset();
            ToHome();
            Assert.False(User.IsNew);
            Assert.Equal(1234u, User.Wallet.GetQuantityOfCurrency("Soft"));

            // a start that buys nothing is still counted on the next: the app saves when it quits
            Application.Quit();
            // Third start, after quitting with no explicit save: TotalSessions counts all three
            // starts.
            EngineLoop.Reset();
            ToHome();
            Assert.Equal(3d, ((TimeManagerAddonUserData)User.GetAddonData(TimeManagerBackendAddon.ADDON_TOKEN)).TotalSessions);
        }

        [Fact]
        public void NoInternetOpensP400()
        {
            WindowManager windows = ToHome();
            // Reachability is cut after Home shows; the error popup may take up to 120 seconds of
            // game time.
            Application.internetReachability = NetworkReachability.NotReachable;
            Assert.True(EngineLoop.RunUntil(() => windows.CurrentPopup != null && windows.CurrentPopup.WindowId == WindowId.P400_Error, 120f));
        }
    }
}
