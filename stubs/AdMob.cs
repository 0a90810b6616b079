// Stand-in for the AdMob Android plug-in: prints the banner that it would show or hide.
using System;

public enum AdMobAndroidAd { phone320x50 }

public enum AdMobAdPlacement { TopRight }

public static class AdMobAndroid
{
    public static void init(string publisherId)
    {
        Console.WriteLine("AdMob: started");
    }

    public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
    {
        Console.WriteLine("AdMob: banner " + type + " shown at " + placement);
    }

    public static void hideBanner(bool shouldHide)
    {
        Console.WriteLine("AdMob: banner hidden");
    }
}
