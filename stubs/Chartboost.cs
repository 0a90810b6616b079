// Stand-in for the Chartboost Android plug-in: an interstitial is cached until it is shown, and
// showing it prints.
using System;

public static class ChartboostAndroid
{
    private static bool cached;

    internal static void Reset()
    {
        cached = false;
    }

    public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession)
    {
        Console.WriteLine("Chartboost: started");
    }

    public static void cacheInterstitial(string location)
    {
        cached = true;
    }

    public static bool hasCachedInterstitial(string location)
    {
        return cached;
    }

    public static void showInterstitial(string location)
    {
        Console.WriteLine("Chartboost: interstitial shown");
        cached = false;
    }
}
