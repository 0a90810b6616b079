// Stand-in for the Unity Ads plug-in (UnityEngine.Advertisements): one ad is ready once it is
// initialized, and showing it prints.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static int availableCount;

        public static void Initialize(string appId, string zoneId)
        {
            availableCount = 1;
        }

        public static void Show()
        {
            Console.WriteLine("Unity Ads: ad shown");
        }
    }
}
