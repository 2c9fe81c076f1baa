// Stand-in for the IronSource ad network SDK (see README): plain; ads are available, shown and closed, rewarded
// videos are watched to the end; a test may set that there is nothing to show.
using System;
using UnityEngine;

public enum IronSourceAdKind { Banner, Interstitial, RewardedVideo, Video }

public enum IronSourceAdEvent { Opened, Rewarded, Closed }

public static class IronSource
{
    /// A test's setting: no ad to show (a new session starts with ads again).
    public static bool NothingToShow;

    public static string AppKey { get; private set; }

    /// The placement of the banner on screen (null: none).
    public static string Banner { get; private set; }

    public static void Init(string _appKey)
    {
        AppKey = _appKey;
        NothingToShow = false;
        Banner = null;
        Debug.Log("IronSource: session started for app " + _appKey);
    }

    /// Loads an ad of that kind for the placement; true when one is ready.
    public static bool Load(IronSourceAdKind _kind, string _placement)
    {
        return !NothingToShow;
    }

    /// Shows an ad, reporting it opened, (a rewarded video) watched to the end, and closed (a banner stays until hidden).
    public static bool Show(IronSourceAdKind _kind, string _placement, Action<IronSourceAdEvent> _onEvent)
    {
        if (NothingToShow)
        {
            return false;
        }
        Debug.Log("IronSource: showing " + _kind + " ad at " + _placement);
        _onEvent(IronSourceAdEvent.Opened);
        if (_kind == IronSourceAdKind.Banner)
        {
            Banner = _placement;
            return true;
        }
        if (_kind == IronSourceAdKind.RewardedVideo)
        {
            _onEvent(IronSourceAdEvent.Rewarded);
        }
        _onEvent(IronSourceAdEvent.Closed);
        return true;
    }

    public static void HideBanner(string _placement)
    {
        Debug.Log("IronSource: banner at " + _placement + " hidden");
        Banner = null;
    }
}
