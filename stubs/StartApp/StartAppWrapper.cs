// Stand-in for the StartApp ad SDK (not rebuilt): no ad is fetched or shown; each call prints a
// line starting "[ads]", and no ad ever takes the back press.
using System;

namespace StartApp
{
    public static class StartAppWrapper
    {
        public enum BannerPosition
        {
            BOTTOM
        }

        public static void init()
        {
            Console.WriteLine("[ads] startapp init");
        }

        public static void loadAd()
        {
            Console.WriteLine("[ads] startapp load");
        }

        public static void showAd()
        {
            Console.WriteLine("[ads] startapp show");
        }

        public static void removeBanner(BannerPosition position)
        {
            Console.WriteLine("[ads] startapp banner remove " + position);
        }

        public static bool onBackPressed(string gameObjectName)
        {
            return false;
        }
    }
}
