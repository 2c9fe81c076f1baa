/*
 * Drives the store through the player's screen and checks balances, popups, analytics events and
 * the banner at each step. Each test starts from Home through StartTests.ToHome and then taps by
 * label, so the asserted strings are the texts on screen. Shows polls the window manager until the
 * wanted popup is current, and Recommended reads product names from the buy buttons under P302, so
 * it needs that window open. The first test ends with an engine reset and a new start, which
 * checks that the balances outlived the reset.
 */
using System.Linq;
using AmplitudeNS;
using DRATAVIO.ECDS2017.Audio.ManagerAudio;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using DRATAVIO.ECDS2017.UI.Components;
using DRATAVIO.ECDS2017.UI.Utils;
using DRATAVIO.ECDS2017.UI.Windows;
using DRATAVIO.ECDS2017.UI.Windows.Components;
using ECDS2017.Player;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Core.UI.Windows.Controller;
using GameLibrary.Core.UI.Windows.Database;
using GameLibrary.Revenue.IAP.Addons;
using GameLibrary.Revenue.IAP.SaveGame.Data;
using TMPro;
using UnityEngine;
using Xunit;

namespace ECDS2017.Tests
{
    public class StoreTests : EngineTest
    {
        /// <summary>
        /// Looked up on each access, so it follows the current user even after an engine reset.
        /// </summary>
        static UserWallet Wallet => GameApp.Instance.UserMgr.GetCurrentUser.Wallet;

        // Home's balances: hard, soft
        static (string, string) Balances => (Object.FindObjectOfType<HardCurrencyDisplay>().GetComponent<TMP_Text>().text,
            Object.FindObjectOfType<SoftCurrencyDisplay>().GetComponent<TMP_Text>().text);

        /// <summary>
        /// Waits up to 5 seconds of engine time for the manager to be ready with this popup
        /// current; false means that never happened.
        /// </summary>
        static bool Shows(WindowManager _windows, WindowId _popup)
        {
            return EngineLoop.RunUntil(() => _windows.IsReady && _windows.CurrentPopup != null && _windows.CurrentPopup.WindowId == _popup, 5f);
        }

        // the packs that P302 recommends
        static string[] Recommended()
        {
            // Buttons are read in child order, so callers compare ordered arrays. With no P302
            // open, FindObjectOfType returns null and the chained call fails.
            return Object.FindObjectOfType<P302_PurchaseWindowViewController>().GetComponentsInChildren<PurchaseInAppWithButton>().Select(i => i.BuyButton.Product.ProductName).ToArray();
        }

        [Fact]
        public void TheStoreSellsForCurrencyAndVideosWhileRealMoneyGoesUnpaid()
        {
            WindowManager windows = StartTests.ToHome();
            // The starting balances are 50 hard and 1,000 soft, and soft is shown with a thousands
            // separator.
            Assert.Equal(("50", "1,000"), Balances);
            Wallet.EarnOfCurrency("Soft", 100);
            // The display shows 1,100 straight after the earn, with no tap or frame in between.
            Assert.Equal(("50", "1,100"), Balances);
            Assert.True(EngineLoop.RunUntil(() => IronSource.Banner == "home", 1f));

            Assert.True(PlayerScreen.Tap("P900_Store"));
            // The tap must start ui_click_1 on one of the UI audio players.
            Assert.Contains(ManagerAudio.Instance.ui_AudioControllerManager.AudioPlayers, p => p.audiosource.isPlaying && p.audiosource.clip.name == "ui_click_1");
            Assert.True(Shows(windows, WindowId.P900_Store));
            EngineLoop.Frame();
            // One frame after the store shows, the Home banner is gone.
            Assert.Null(IronSource.Banner);
            Assert.True(PlayerScreen.Tap("Gold"));
            // The third hard pack is a real-money pack. Tapping it opens P404 and logs exactly one
            // revenue_start, while both balances stay as they were.
            Assert.True(PlayerScreen.Tap(StoreAssets.HC + 3));
            Assert.True(Shows(windows, WindowId.P404_Purchase));
            Assert.Single(Amplitude.Instance.Events, e => e.Key == "revenue_start");
            Assert.Equal(("50", "1,100"), Balances);
            Assert.True(PlayerScreen.Tap("Ok"));
            Assert.True(Shows(windows, WindowId.P900_Store));

            // cash: 10 hard for pack 1's tenth of 1000 soft; then the video pack (shown by its 100 soft) pays after the video
            Assert.True(PlayerScreen.Tap("Cash"));
            // The tap uses the pack's shown amount, not its price. Traced: hard 50 → 40 and soft
            // 1,100 → 1,200.
            Assert.True(PlayerScreen.Tap("1,000"));
            Assert.Equal(("40", "1,200"), Balances);
            Assert.True(PlayerScreen.Tap("100"));
            // Straight after the video pack's tap nothing is granted yet.
            Assert.Equal(("40", "1,200"), Balances);
            Assert.True(Shows(windows, WindowId.P200_Purchase));
            // The 100 soft lands once the video has played and P200 shows: 1,200 → 1,300.
            Assert.Equal(("40", "1,300"), Balances);
            // Exactly one incentivized_video event, with sc_shop as its location.
            Assert.Single(Amplitude.Instance.Events, e => e.Key == "incentivized_video" && (string)e.Value["video_location"] == "sc_shop");
            Assert.True(PlayerScreen.Tap("Continue"));
            Assert.True(Shows(windows, WindowId.P900_Store));

            // pack 3 costs 100 hard: 60 short, P302 offers hard packs 1 and 2
            Assert.True(PlayerScreen.Tap("12,000"));
            // Instead of charging, the short wallet opens P302.
            Assert.True(Shows(windows, WindowId.P302_Purchase));
            Assert.Equal(new[] { StoreAssets.HC + 1, StoreAssets.HC + 2 }, Recommended());
            // P302 closes on a buy (pack 2 is one of the publisher's daily free-gold packs: none left today)
            Assert.True(PlayerScreen.Tap(StoreAssets.HC + 2));
            Assert.True(Shows(windows, WindowId.P900_Store));
            // The free pack had none left, so nothing was granted: still 40 and 1,300.
            Assert.Equal(("40", "1,300"), Balances);

            // Reset tears down the engine but keeps this test's save folder, which is only deleted
            // in Dispose. The second start reading 40 and 1,300 therefore shows the balances were
            // saved.
            EngineLoop.Reset();
            StartTests.ToHome();
            Assert.Equal(("40", "1,300"), Balances);
        }

        [Theory]
        [InlineData("Soft", 7000u, StoreAssets.HC2SC + "3", StoreAssets.HC2SC + "4")]
        [InlineData("Hard", 300u, StoreAssets.HC + "2", StoreAssets.HC + "3")]
        public void ShortOfCurrencyP302RecommendsPacksOfThatCurrency(string _currency, uint _price, string _pack1, string _pack2)
        {
            WindowManager windows = StartTests.ToHome();
            // The failed check alone brings up P302: the next line waits for it with no tap
            // between.
            Assert.False(Wallet.HasOfCurrencyAtLeast(_currency, _price));
            Assert.True(Shows(windows, WindowId.P302_Purchase));
            Assert.Equal(new[] { _pack1, _pack2 }, Recommended());
            // The store configuration opens on gold only for the hard case.
            Assert.Equal(_currency == "Hard", StoreWindows.Configuration().ShowGoldOnOpen);

            // the tapped pack's analytics: a real-money pack starts a revenue; a coins pack short of gold (P302 turns to
            // gold packs before it closes) does not
            Assert.True(PlayerScreen.Tap(Object.FindObjectsOfType<PurchaseInAppWithButton>().Single(i => i.BuyButton.Product.ProductName == _pack1).QuantityLabel.text));
            Assert.Equal(_currency == "Hard", Amplitude.Instance.Events.Any(e => e.Key == "revenue_start"));
        }

        [Fact]
        public void TheStarterPackEntryPointCountsDownAndOpensTheBundleThenItsLastChance()
        {
            WindowManager windows = StartTests.ToHome();
            StarterPackEntryPointOffer offer = Object.FindObjectOfType<StarterPackEntryPointOffer>();
            // Home's entry point shows the short form of the time left.
            Assert.Equal("71 H", offer.TimeLabel.text);
            Assert.True(PlayerScreen.Tap("StarterPack"));
            Assert.True(Shows(windows, WindowId.P002_Bundle));
            P002_BundleWindowViewController bundle = Object.FindObjectOfType<P002_BundleWindowViewController>();
            // The bundle shows the long form, which must read 71:59:xx within 2 seconds.
            Assert.True(EngineLoop.RunUntil(() => bundle.TimerLabel.text.StartsWith("71:59:"), 2f));
            Assert.False(bundle.LastChanceLabel.gameObject.activeSelf);
            Assert.True(PlayerScreen.Tap("Close"));
            // Waits until no popup is open and the manager is ready, so the next popup can show.
            Assert.True(EngineLoop.RunUntil(() => windows.IsReady && windows.CurrentPopup == null, 2f));

            // the offer ends: its last chance opens the bundle once more, without the countdown, and the entry point goes
            StarterPackInAppPurchaseItem starter = (StarterPackInAppPurchaseItem)StoreAssets.Item(StoreAssets.STARTER_PACK);
            RevenueInAppAddonUserData data = (RevenueInAppAddonUserData)GameApp.Instance.UserMgr.GetCurrentUser.GetAddonData(RevenueInAppBackendAddon.ADDON_TOKEN);
            // Removing the offer returns true and by itself reopens P002 as the last chance.
            Assert.True(data.RemoveLimitedTimeOffer(starter));
            Assert.True(Shows(windows, WindowId.P002_Bundle));
            // The reopened bundle is a new view controller, so it is looked up again.
            bundle = Object.FindObjectOfType<P002_BundleWindowViewController>();
            Assert.True(bundle.LastChanceLabel.gameObject.activeSelf);
            Assert.False(bundle.TimerParent.activeSelf);
            // The last chance is offered only once, so it can't be offered again after showing.
            Assert.False(data.CanOfferLastChance(starter));
            // Uses Unity's == so that a destroyed entry point compares equal to null.
            Assert.True(offer == null);
        }
    }
}
