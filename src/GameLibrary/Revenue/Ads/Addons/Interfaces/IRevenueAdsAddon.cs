/*
 * Declares the banner and interstitial requests callers make of an ads addon, each carrying an ad
 * token; BannerPlacement offers banners only the bottom position.
 */
using GameLibrary.Core.Addons.Interfaces;

namespace GameLibrary.Revenue.Ads.Addons.Interfaces
{
    public enum BannerPlacement
    {
        BOTTOM
    }

    public interface IRevenueAdsAddon : IAddon
    {
        void RequestFetchBannerAd(BannerPlacement _position, string _token);
        void RequestShowBannerAd(BannerPlacement _position, string _token);
        void RequestHideBannerAd(bool _refresh, BannerPlacement _position, string _token);
        void RequestFetchInterstitialAd(string _token);
        bool RequestShowInterstitialAd(string _token);
    }
}
