// Stand-in for the MoPub ad service: no network; each call prints one line naming the call and
// the ad unit.
using System;

public enum MoPubAdPosition { TopLeft }

public static class MoPubAds
{
    public static string _bannerAdUnitId = "banner";
    public static string _interstitialOnGpEndId = "interstitialOnGpEnd";
    public static string _interstitialOnExit = "interstitialOnExit";
    public static string _interstitialOnSelectionId = "interstitialOnSelection";

    public static void initBanner(string adUnitId, MoPubAdPosition position) => Console.WriteLine("ad: initBanner " + adUnitId + " " + position);
    public static void loadAd(string adUnitId) => Console.WriteLine("ad: loadAd " + adUnitId);
    public static void showAd(string adUnitId) => Console.WriteLine("ad: showAd " + adUnitId);
    public static void showBanner() => Console.WriteLine("ad: showBanner " + _bannerAdUnitId);
    public static void hideBanner() => Console.WriteLine("ad: hideBanner " + _bannerAdUnitId);
}
