/*
 * Drives the garage screens as a player would: StartTests.ToHome opens Home, Tap presses named
 * buttons and waits for the window manager to settle, and the asserts read the saved user slot,
 * the wallet and the car stand. Restart reloads the app from scratch, so asserts made after it
 * check what was saved rather than what is held in memory. User, Slot and Car are read live on
 * each access, so they follow the current user after a restart.
 */
using System;
using System.Linq;
using AmplitudeNS;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.Config;
using DRATAVIO.ECDS2017.GarageCameraSystem;
using DRATAVIO.ECDS2017.Gameplay.Common.Enums;
using DRATAVIO.ECDS2017.Gameplay.Tweaks;
using DRATAVIO.ECDS2017.SaveGame.Data;
using DRATAVIO.ECDS2017.UI.Garage;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Addons;
using GameLibrary.Core.UI.Addons.Config;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Gameplay.Tweaks.Addons;
using UnityEngine;
using Xunit;

namespace ECDS2017.Tests
{
    public class GarageTests : EngineTest
    {
        /// <summary>
        /// Set by Start and Restart; Tap waits on this window manager between taps.
        /// </summary>
        private WindowManager m_windows;

        private static UserData User { get { return GameApp.Instance.UserMgr.GetCurrentUser; } }
        private static ECDS2017Slot Slot { get { return User.GetCurrentSlot<ECDS2017Slot>(); } }
        private static CarData Car { get { return Slot.CurrentCarData; } }

        /// <summary>
        /// Each renderer under the stand selector gives "&lt;parent name&gt; &lt;material
        /// name&gt;", joined by commas; a single renderer yields e.g. "SC01_MAXI5 Garage(Clone)
        /// WHITE Garage".
        /// </summary>
        private static string Stand
        {
            get
            {
                return string.Join(",", UnityEngine.Object.FindObjectOfType<GarageStandCarSelector>().GetComponentsInChildren<Renderer>()
                    .Select(r => r.transform.parent.name + " " + r.sharedMaterial.name));
            }
        }

        // from Home through the buttons, each tap once the windows are ready
        private void Start(params string[] _taps)
        {
            m_windows = StartTests.ToHome();
            Tap(_taps);
        }

        private void Tap(params string[] _taps)
        {
            foreach (string name in _taps)
            {
                // The button name is the failure message, so a failed tap reports which button was
                // missing.
                Assert.True(PlayerScreen.Tap(name), name);
                EngineLoop.Frame();
                // Up to 2 s is allowed for window transitions before the next tap.
                Assert.True(EngineLoop.RunUntil(() => m_windows.IsReady, 2f));
            }
        }

        private void Restart()
        {
            // Half a second of running before the reset gives pending work from the last taps time
            // to finish.
            EngineLoop.RunFor(0.5f);
            EngineLoop.Reset();
            m_windows = StartTests.ToHome();
        }

        [Fact]
        public void AnOwnedCarSelectedBecomesTheCurrentOneOnTheStandAndIsSaved()
        {
            m_windows = StartTests.ToHome();
            // Ownership is granted directly, so selecting the car needs no purchase.
            Slot.GetCarData(CarType.SC01_MAXI5).Owned.StoredValue = true;
            Tap("M200_Garage", "SC01_MAXI5");
            Assert.Equal(CarType.SC01_MAXI5, Slot.SelectedCarType);
            Assert.Equal("SC01_MAXI5 Garage(Clone) WHITE Garage", Stand);
            // This tap is not followed by a wait because Restart comes next.
            Assert.True(PlayerScreen.Tap("M201_Garage"));

            Restart();
            Assert.Equal(CarType.SC01_MAXI5, Slot.SelectedCarType);

            // the list filled again with no cars shows none, and says so
            Tap("M200_Garage");
            ((ECDS2017TweaksData)GameApp.Instance.GetAddon<TweaksBackendAddon>(TweaksBackendAddon.ADDON_TOKEN).Data).CarOrder.Clear();
            // The list is found after the tweaks CarOrder is emptied, and Refresh rebuilds it from
            // that empty order.
            CarInfoProxyList list = UnityEngine.Object.FindObjectOfType<CarInfoProxyList>();
            list.Refresh();
            EngineLoop.Frame();
            Assert.DoesNotContain("<SC02_SUPERLIGHT>", PlayerScreen.Show());
            Assert.True(list.NoItemsText.activeSelf);
        }

        [Fact]
        public void ALockedCarShowsItsPricesAndIsBoughtForOneThenShowcased()
        {
            Start("M200_Garage", "SC01_MAXI5");
            // A locked car lists both prices: 500 soft or 10 blueprints. Carriage returns are
            // stripped so the check works across line endings.
            Assert.Contains("<BuyWithSoft>\n  500\n  <BuyWithBlueprints>\n  10", PlayerScreen.Show().Replace("\r", ""));
            // The upgrade screen cannot be reached while the car is locked.
            Assert.False(PlayerScreen.Tap("M201_Garage"));

            Tap("BuyWithSoft");
            Assert.True(Slot.GetCarData(CarType.SC01_MAXI5).Owned.StoredValue);
            // Paying 500 from the starting 1000 soft leaves 500, and the bought car becomes the
            // selected one.
            Assert.Equal((CarType.SC01_MAXI5, 500u), (Slot.SelectedCarType, User.Wallet.GetQuantityOfCurrency("Soft")));
            Assert.Equal(("car_bought", "500"), (Amplitude.Instance.Events.Last().Key, (string)Amplitude.Instance.Events.Last().Value["quantity"]));
            Assert.Equal(WindowId.M250_Garage, m_windows.CurrentWindow.WindowId);
            // Five seconds lets the showcase's delayed return button appear.
            EngineLoop.RunFor(5f);
            Tap("Return2Garage", "FreeView");
            // the free view's orbit camera starts at its configured distance from the stand
            DRATAVIO_OrbitCamera orbit = UnityEngine.Object.FindObjectOfType<GarageCameraManager>().OrbitCamera;
            Assert.Equal(orbit.TPSDistance, Vector3.Distance(orbit.transform.position, orbit.demoObject.position), 2);
            Tap("Return2Garage", "M201_Garage");

            // the showcase shown with no configuration shows the current car, its return button after the delay
            Tap("Back");
            // The showcase window is opened directly with no configuration.
            m_windows.NavigateTo(WindowId.M250_Garage);
            EngineLoop.RunFor(6f);
            Tap("Return2Garage");
            Assert.Equal(WindowId.M200_Garage, m_windows.CurrentWindow.WindowId);
        }

        [Fact]
        public void ACarIsNotBoughtShortOfItsPrice()
        {
            Start("M200_Garage", "SC02_SUPERLIGHT", "BuyWithSoft");
            // With 1000 soft the player cannot afford SC02, so the purchase popup opens, the car
            // stays unowned and SC07 remains selected.
            Assert.Equal(WindowId.P302_Purchase, m_windows.CurrentPopup.WindowId);
            Assert.False(Slot.GetCarData(CarType.SC02_SUPERLIGHT).Owned.StoredValue);
            Assert.Equal((CarType.SC07_FORZONGTX, 1000u), (Slot.SelectedCarType, User.Wallet.GetQuantityOfCurrency("Soft")));

            // P302's store button hands over to the store, which asks for P302 again when short; closing both, then
            // leaving the garage puts the current car back on the stand
            Tap("GoToStore");
            Assert.Equal(new[] { WindowId.P900_Store }, m_windows.PopupStack.Select(p => p.WindowId));
            // Buys the "12,000" pack in the store, closes it, then backs out of the garage to
            // Home.
            Tap("12,000", "Close", "Back", "Back");
            Assert.Equal((WindowId.M100_Home, 0), (m_windows.CurrentWindow.WindowId, m_windows.PopupStack.Count));
            Assert.Equal("SC07_FORZONGTX Garage(Clone) RED Garage", Stand);
        }

        [Fact]
        public void AnUnownedPaintIsBoughtForSoftCurrencyAndAnOwnedOneAppliesAtOnce()
        {
            Start("M200_Garage", "M202_Garage", "WHITE");
            // The white paint is previewed on the stand while the car's saved colour stays RED.
            Assert.Equal("SC07_FORZONGTX Garage(Clone) WHITE Garage", Stand);
            Assert.Equal(CarColorType.RED, Car.SelectedCarColor);
            Assert.True(UnityEngine.Object.FindObjectOfType<GarageCameraManager>().PaintJobCamera.gameObject.activeSelf);

            Tap("Apply");
            Assert.False(Car.CanPurchaseColor(CarColorType.WHITE));
            // The purchase takes 100 soft from 1000, leaving 900; white is then owned and
            // selected.
            Assert.Equal((CarColorType.WHITE, 900u), (Car.SelectedCarColor, User.Wallet.GetQuantityOfCurrency("Soft")));
            // An owned colour offers no Apply button.
            Assert.False(PlayerScreen.Tap("Apply"));

            // RED is already owned, so tapping it changes the saved colour and the stand with no
            // purchase.
            Tap("RED");
            Assert.Equal(CarColorType.RED, Car.SelectedCarColor);
            Assert.Equal("SC07_FORZONGTX Garage(Clone) RED Garage", Stand);
        }

        [Fact]
        public void AnUpgradeSpendsItsRequisitesAndRaisesLevelAndRankSaved()
        {
            m_windows = StartTests.ToHome();
            // All three stats start at level 1, so none blocks the speed upgrade.
            Car.SpeedUpdadeLevel.StoredValue = Car.BrakeUpgradeLevel.StoredValue = Car.HandlingUpgradeLevel.StoredValue = 1;
            User.Wallet.EarnOfCurrency(ECDS2017Wallet.UPGRADE_POINT_POWER_CURRENCY_TOKEN, 4);
            User.Wallet.EarnOfCurrency(ECDS2017Wallet.GetBlueprintCurrencyName(CarType.SC07_FORZONGTX), 2);
            int rank = Car.CurrentRank;
            Tap("M200_Garage", "M201_Garage", "CanUpgrade#1");
            // "4/4" shows the four power points needed against the four held.
            Assert.Contains("4/4", PlayerScreen.Show());
            Assert.True(UnityEngine.Object.FindObjectOfType<GarageCameraManager>().UpgradeCamera.gameObject.activeSelf);

            Tap("Purchase");
            Assert.Equal((2, rank + 5), (Car.SpeedUpdadeLevel.StoredValue, Car.CurrentRank));
            string[] spent = { "Soft", ECDS2017Wallet.UPGRADE_POINT_POWER_CURRENCY_TOKEN, ECDS2017Wallet.GetBlueprintCurrencyName(CarType.SC07_FORZONGTX) };
            // The upgrade spends 500 of 1000 soft, all 4 power points and both blueprints.
            Assert.Equal(new[] { 500u, 0u, 0u }, spent.Select(User.Wallet.GetQuantityOfCurrency));
            Assert.Null(m_windows.CurrentPopup);

            Restart();
            Assert.Equal((2, rank + 5), (Car.SpeedUpdadeLevel.StoredValue, Car.CurrentRank));
        }

        [Fact]
        public void AnUpgradeWaitsForThePrerequisiteLevelsOfTheOtherStats()
        {
            m_windows = StartTests.ToHome();
            // Handling is not set, unlike in the previous test, so the speed upgrade stays
            // blocked.
            Car.SpeedUpdadeLevel.StoredValue = Car.BrakeUpgradeLevel.StoredValue = 1;
            User.Wallet.EarnOfCurrency(ECDS2017Wallet.UPGRADE_POINT_POWER_CURRENCY_TOKEN, 4);
            User.Wallet.EarnOfCurrency(ECDS2017Wallet.GetBlueprintCurrencyName(CarType.SC07_FORZONGTX), 2);
            Tap("M200_Garage", "M201_Garage", "Upgrade#1");
            Assert.False(PlayerScreen.Tap("Purchase"));

            Tap("Ok");
            // Dismissing the notice spends nothing: speed stays at 1 and soft stays at 1000.
            Assert.Equal((1, 1000u), (Car.SpeedUpdadeLevel.StoredValue, User.Wallet.GetQuantityOfCurrency("Soft")));
        }

        [Fact]
        public void SettingsApplyAtOnceAndAreSavedOnClose()
        {
            Start("P001_Settings");
            Assert.True(PlayerScreen.Set("MusicVolume", 0.2f));
            Assert.True(ManagerAudio.Instance.masterAudioMixer.GetFloat("Vol_MUSIC", out float db));
            // Setting the music slider to 0.2 drives the mixer's Vol_MUSIC parameter to -14.6 dB
            // at once, before the settings close.
            Assert.Equal(-14.6, Math.Round(db, 2));
            // Each of these taps changes one setting; Close saves them, and after Restart they
            // read back as Wheel, MpH and Spanish.
            Tap("Steering", "Units", "Language", "Close");

            Restart();
            ECDS2017AppConfig cfg = (ECDS2017AppConfig)GameApp.Instance.AppData;
            Assert.Equal((0.2f, ECDS2017AppConfig.ControlSquema.Wheel, ECDS2017AppConfig.DisplayUnits.MpH), (cfg.MusicVolume, cfg.Control, cfg.Units));
            Assert.Equal(SystemLanguage.Spanish, ((UIAddonData)cfg.GetAddonData(UIBackendAddon.ADDON_TOKEN)).Locale);
        }
    }
}
