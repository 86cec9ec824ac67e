// Stand-in for the ad network (AddManager): no ad is ever ready, so nothing is shown; requests are printed
// as "[ads] ...".
using System;

public static class AddManager
{
    public static bool AdTimeShow => false;
    public static bool CanPlayVideo => false;
    public static void RequestInterstitial() => Console.WriteLine("[ads] RequestInterstitial");
    public static void ShowAd() => Console.WriteLine("[ads] ShowAd: no ad ready");
    public static void ShowVideoAd() => Console.WriteLine("[ads] ShowVideoAd: no video ready");
}
