/*
 * Checks ads and in-app purchases against the app's revenue addons. StartNewGame opens Home on a
 * new user, caches the addons and their configs, and turns every revenue event into a short string
 * in m_events. TakeEvents then returns those strings in firing order, so each test can compare
 * exact sequences of event strings. Wallet and IapData are read from the current user on each
 * access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATAVIO.ECDS2017.Gameplay.Revenue;
using DRATAVIO.ECDS2017.SaveGame.Data;
using ECDS2017.Player;
using GameLibrary.Core.Addons.Interfaces;
using GameLibrary.Core.App;
using GameLibrary.Core.SaveGame.Data;
using GameLibrary.Revenue.Ads.Addons.Config;
using GameLibrary.Revenue.Ads.Addons.Interfaces;
using GameLibrary.Revenue.Ads.IronSource.Addons;
using GameLibrary.Revenue.IAP.Addons;
using GameLibrary.Revenue.IAP.Addons.Config;
using GameLibrary.Revenue.IAP.Addons.Data;
using GameLibrary.Revenue.IAP.SaveGame.Data;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace ECDS2017.Tests
{
    public class RevenueTests : EngineTest
    {
        GameApp m_app;
        RevenueInAppBackendAddon m_iap;
        RevenueInAppBackendAddonConfig m_iapConfig;
        IronSourceRevenueAdsAddon m_ads;
        RevenueAdsAddonConfig m_adsConfig;
        /// <summary>
        /// Collects one string per revenue event; an empty string marks an event the tests ignore.
        /// </summary>
        readonly List<string> m_events = new List<string>();

        UserWallet Wallet => m_app.UserMgr.GetCurrentUser.Wallet;
        RevenueInAppAddonUserData IapData => (RevenueInAppAddonUserData)m_app.UserMgr.GetCurrentUser.GetAddonData(RevenueInAppBackendAddon.ADDON_TOKEN);
        /// <summary>
        /// Single throws if the catalog has no product with this name or has more than one.
        /// </summary>
        T Item<T>(string _id) where T : InAppPurchaseItem => (T)m_iapConfig.InAppPurchaseCatalog.Products.Single(p => p.ProductName == _id);

        /// The player's start to Home on a new game (_newUser may change the user first).
        void StartNewGame(Action<UserData> _newUser = null)
        {
            // The new-user hook runs when the new user is created, so a test can change it before
            // the game reaches Home.
            StartTests.ToHome(_app => _app.OnNewUserEvent.AddListener(_u => _newUser?.Invoke(_u)));
            m_app = GameApp.Instance;
            m_iap = (RevenueInAppBackendAddon)m_app.GetAddon<IBackendAddon>(RevenueInAppBackendAddon.ADDON_TOKEN);
            m_iapConfig = (RevenueInAppBackendAddonConfig)m_iap.AddonConfig;
            m_ads = m_app.GetAddon<IRevenueAdsAddon>(IronSourceBackendAddon.ADDON_TOKEN) as IronSourceRevenueAdsAddon;
            m_adsConfig = (RevenueAdsAddonConfig)m_ads.AddonConfig;
            m_iapConfig.OnInAppPurchaseSuccessEvent.AddListener(_i => m_events.Add("success " + _i.ProductName));
            m_iapConfig.OnInAppPurchasePendingEvent.AddListener(_i => m_events.Add("pending " + _i.ProductName));
            m_iapConfig.OnInAppPurchaseFailEvent.AddListener((_i, _r) => m_events.Add("fail " + _i.ProductName + " " + _r));
            m_iapConfig.OnTimeLimitedProductExpiredEvent.AddListener(_i => m_events.Add("expired " + _i.ProductName));
            // Banner events for any placement other than "menu" become "", which TakeEvents drops.
            m_adsConfig.OnBannerAdInDisplayEvent.AddListener((_on, _t) => m_events.Add(_t == "menu" ? "banner " + _on : "")); // not Home's
            m_adsConfig.OnIncentivizedAdNothing2ShowEvent.AddListener(_t => m_events.Add("nothing " + _t));
            m_adsConfig.OnIncentivizedAdAudioMuteRequestEvent.AddListener((_on, _t) => m_events.Add("mute " + _on));
            m_adsConfig.OnIncentivizedAdInDisplayEvent.AddListener((_on, _t) => m_events.Add("video " + _on));
            m_adsConfig.OnIncentivizedAdShouldGiveRewardEvent.AddListener((_on, _t) => m_events.Add("reward " + _on));
            // Only interstitials that open are recorded; the closing event becomes "".
            m_adsConfig.OnInterstitialAdInDisplayEvent.AddListener((_on, _t) => m_events.Add(_on ? "interstitial" : ""));
            EngineLoop.Frame();
            // One frame lets startup events fire, and they are then discarded so each test sees
            // only its own events.
            m_events.Clear();
        }

        string[] TakeEvents()
        {
            string[] events = m_events.Where(e => e != "").ToArray();
            m_events.Clear();
            return events;
        }

        #region Ads

        [Fact]
        public void AdsAreShownOncePerRequestWithTheirEventsInOrder()
        {
            StartNewGame();
            Assert.IsType<IronSourceBackendAddon>(m_app.GetAddon<IBackendAddon>(IronSourceBackendAddon.ADDON_TOKEN));
            Assert.True(m_ads.IsInitialized);

            m_ads.RequestFetchBannerAd(BannerPlacement.BOTTOM, "menu");
            m_ads.RequestShowBannerAd(BannerPlacement.BOTTOM, "menu");
            // The second show request for a banner already shown adds no second "banner True".
            m_ads.RequestShowBannerAd(BannerPlacement.BOTTOM, "menu");
            Assert.True(m_ads.RequestShowIncentivizedAd("hc_shop"));
            // A second rewarded video cannot be requested while the first one is showing.
            Assert.False(m_ads.RequestShowIncentivizedAd("hc_shop"));
            EngineLoop.Frame();
            m_ads.RequestHideBannerAd(true, BannerPlacement.BOTTOM, "menu");
            EngineLoop.Frame();
            // A full rewarded video mutes audio, shows, grants the reward, then unwinds in
            // reverse; the banner hide comes last.
            Assert.Equal(new[] { "banner True", "mute True", "video True", "reward True", "video False", "mute False", "banner False" }, TakeEvents());

            IronSource.NothingToShow = true;
            // With nothing to show, the request is still accepted, but the only event reported is
            // "nothing" with its placement.
            Assert.True(m_ads.RequestShowIncentivizedAd("hc_shop"));
            EngineLoop.Frame();
            Assert.Equal(new[] { "nothing hc_shop" }, TakeEvents());
        }

        [Theory]
        [InlineData("user", false, true)]
        [InlineData("payer", false, false)]
        [InlineData("hacker", true, true)]
        public void InterstitialsWaitTheirDelayNeverShowToPayersAndAlwaysToHackers(string _who, bool _atOnce, bool _afterDelay)
        {
            StartNewGame(_u =>
            {
                _u.Hacker.StoredValue = _who == "hacker";
                if (_who == "payer")
                {
                    ((RevenueInAppAddonUserData)_u.GetAddonData(RevenueInAppBackendAddon.ADDON_TOKEN)).AddPurchase(ScriptableObject.CreateInstance<RemoveAdsInAppPurchaseItem>());
                }
            });

            Assert.Equal(_atOnce, m_ads.RequestShowInterstitialAd("menu"));
            // One second past the configured delay, a normal user can be shown an interstitial.
            EngineLoop.RunFor(m_adsConfig.InterestitialDelay + 1);
            Assert.Equal(_afterDelay, m_ads.RequestShowInterstitialAd("menu"));
            EngineLoop.Frame();
            // Straight after an interstitial, only a hacker gets another, so hackers see 3 and
            // users 1.
            Assert.Equal(_who == "hacker", m_ads.RequestShowInterstitialAd("menu"));
            EngineLoop.Frame();
            Assert.Equal((_atOnce ? 1 : 0) + (_afterDelay ? 1 : 0) + (_who == "hacker" ? 1 : 0), TakeEvents().Count(e => e == "interstitial"));
        }

        #endregion

        #region In-app purchases

        [Fact]
        public void TheStoreSellsForRealMoneyUnpaidAndLocalPacksPayInCurrency()
        {
            StartNewGame();
            TweakableHardCurrencyInAppPurchaseItem hc3 = Item<TweakableHardCurrencyInAppPurchaseItem>(StoreAssets.HC + 3);
            Assert.Equal("$9.99", hc3.PriceDisplay);
            Assert.Equal("$0.99", Item<TweakableSoftCurrencyInAppPurchaseItem>(StoreAssets.SC + 1).PriceDisplay);

            m_iap.BuyProductID(hc3);
            // The payment is declined: no currency is granted, no purchase is recorded and only
            // the fail event fires.
            Assert.Equal(new[] { "fail " + hc3.ProductName + " PaymentDeclined" }, TakeEvents());
            Assert.Equal(50u, Wallet.GetQuantityOfCurrency("Hard"));
            Assert.False(IapData.HasPastPurchases);

            // the free-gold ids go to the publisher's daily chances: nothing without one
            TweakableHardCurrencyInAppPurchaseItem hc1 = Item<TweakableHardCurrencyInAppPurchaseItem>(StoreAssets.HC + 1);
            m_iap.BuyProductID(hc1);
            // Without a daily chance, the free-gold id leaves hard at the starting 50.
            Assert.Equal(50u, Wallet.GetQuantityOfCurrency("Hard"));
            AMenu.mInstance.SetChancesForTest(1);
            m_iap.BuyProductID(hc1);
            m_iap.BuyProductID(hc1);
            // One chance is set and two purchases follow, taking hard from 50 to 350 with no
            // revenue events.
            Assert.Equal(350u, Wallet.GetQuantityOfCurrency("Hard"));
            Assert.Empty(TakeEvents());

            // hard to soft: 10 hard for a tenth of pack 1's 1000 soft
            m_iap.BuyProductID(Item<InAppPurchaseItem>(StoreAssets.HC2SC + 1));
            // Converting costs 10 hard (350 to 340) and adds 100 soft (1000 to 1100).
            Assert.Equal((340u, 1100u), (Wallet.GetQuantityOfCurrency("Hard"), Wallet.GetQuantityOfCurrency("Soft")));

            // video to currency: pays the VIDEO pack once the rewarded video is watched
            InAppPurchaseItem video = Item<InAppPurchaseItem>(StoreAssets.VIDEO2SC);
            m_iap.BuyProductID(video);
            EngineLoop.Frame();
            // After the watched video, the VIDEO pack adds 100 soft, from 1100 to 1200.
            Assert.Equal(1200u, Wallet.GetQuantityOfCurrency("Soft"));
            Assert.Equal(new[] { "mute True", "video True", "reward True", "success " + video.ProductName, "video False", "mute False" }, TakeEvents());
        }

        [Fact]
        public void ApprovedPurchasesAreGrantedAndANonConsumableOnlyOnce()
        {
            StartNewGame();
            Assert.Equal(PurchaseProcessingResult.Complete, AppStore.ApprovePurchaseForTest(StoreAssets.HC + 3));
            // An approved HC+3 purchase adds 1200 hard to the starting 50.
            Assert.Equal(1250u, Wallet.GetQuantityOfCurrency("Hard"));

            StarterPackInAppPurchaseItem starter = Item<StarterPackInAppPurchaseItem>(StoreAssets.STARTER_PACK);
            Assert.Equal(PurchaseProcessingResult.Complete, AppStore.ApprovePurchaseForTest(StoreAssets.STARTER_PACK));
            Assert.Equal(PurchaseProcessingResult.Complete, AppStore.ApprovePurchaseForTest(StoreAssets.STARTER_PACK));
            // The starter pack is approved twice but pays once: hard reaches 1340, soft 26000 and
            // blueprints 40.
            Assert.Equal((1340u, 26000u, 40u), (Wallet.GetQuantityOfCurrency("Hard"), Wallet.GetQuantityOfCurrency("Soft"),
                Wallet.GetQuantityOfCurrency(ECDS2017Wallet.GetBlueprintCurrencyName(starter.Car4Blueprint))));
            Assert.Equal(1u, IapData.GetPastPurchaseCount(starter));
            Assert.False(IapData.CanOfferLastChance(starter));
            // Buying the pack ends its time-limited offer and its last chance.
            Assert.True(IapData.GetLimitedTimeOffer(starter) <= DateTime.UtcNow);

            // remove ads grants nothing, so it stays pending; a product not in the catalog too
            Assert.Equal(PurchaseProcessingResult.Pending, AppStore.ApprovePurchaseForTest(StoreAssets.NO_ADS));
            // Each starter approval ends its offer, so "expired" comes before the first success
            // and again on the repeat.
            Assert.Equal(new[] { "success " + StoreAssets.HC + 3, "expired " + starter.ProductName, "success " + starter.ProductName,
                "expired " + starter.ProductName, "pending " + StoreAssets.NO_ADS }, TakeEvents());
            Assert.Equal(PurchaseProcessingResult.Pending, AppStore.ApprovePurchaseForTest("unknown"));
        }

        [Fact]
        public void ItemsGiveWithEnoughCurrencyAndNothingWithTooLittle()
        {
            StartNewGame();
            // soft pack 4 costs 200 hard (the user has 50) and gives a tenth of its 26000 soft
            InAppPurchaseItem hc2sc4 = Item<InAppPurchaseItem>(StoreAssets.HC2SC + 4);
            // With 50 hard, the 200-hard pack fails and gives nothing.
            Assert.False(hc2sc4.GivePurchaseImpl());
            Assert.True(Item<InAppPurchaseItem>(StoreAssets.HC + 2).GivePurchaseImpl());
            Assert.True(Item<InAppPurchaseItem>(StoreAssets.SC + 2).GivePurchaseImpl());
            Assert.True(hc2sc4.GivePurchaseImpl());
            // HC+2 and SC+2 fund the conversion: hard 50 + 550 - 200 = 400, and soft 1000 + 5500 +
            // 2600 = 9100.
            Assert.Equal((400u, 9100u), (Wallet.GetQuantityOfCurrency("Hard"), Wallet.GetQuantityOfCurrency("Soft")));

            // a video pack with no video to show pays nothing
            IronSource.NothingToShow = true;
            // The video pack still returns true, but with no video shown it pays nothing.
            Assert.True(Item<InAppPurchaseItem>(StoreAssets.VIDEO2HC).GivePurchaseImpl());
            EngineLoop.Frame();
            Assert.Equal(400u, Wallet.GetQuantityOfCurrency("Hard"));
            Assert.Equal(new[] { "nothing hc_shop" }, TakeEvents());
        }

        [Fact]
        public void TheStarterOfferIsMadeOnANewGameSavedAndEndsWithALastChance()
        {
            StartNewGame();
            StarterPackInAppPurchaseItem starter = Item<StarterPackInAppPurchaseItem>(StoreAssets.STARTER_PACK);
            DateTime end = IapData.GetLimitedTimeOffer(starter);
            // A new game opens the starter offer for three days; five seconds of tolerance cover
            // the startup time.
            Assert.Equal(DateTime.UtcNow.AddDays(3), end, TimeSpan.FromSeconds(5));

            bool loaded = false;
            m_app.RequestLoadGame(_ok => loaded = _ok);
            Assert.True(EngineLoop.RunUntil(() => loaded, 5f));
            // Reloading the saved game keeps the same end time, so the offer is saved rather than
            // restarted.
            Assert.Equal(end, IapData.GetLimitedTimeOffer(starter));
            Assert.True(IapData.CanOfferLastChance(starter));
            Assert.True(IapData.ConsumeLastChance(starter));
            // The last chance can be used only once.
            Assert.False(IapData.ConsumeLastChance(starter));

            // Using the offer ends it at once and fires the expired event.
            Assert.True(IapData.ConsumeLimitedTimeOffer(starter));
            Assert.True(IapData.GetLimitedTimeOffer(starter) <= DateTime.UtcNow);
            Assert.Equal(new[] { "expired " + starter.ProductName }, TakeEvents());
        }

        #endregion
    }
}
