// Stand-in for the Google Mobile Ads SDK (not rebuilt): no ad is fetched or shown; each call
// prints a line starting "[ads]", and a shown interstitial is closed at once.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Bottom
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            Console.WriteLine("[ads] admob banner " + adUnitId + " " + position);
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[ads] admob banner load");
        }

        public void Show()
        {
            Console.WriteLine("[ads] admob banner show");
        }

        public void Hide()
        {
            Console.WriteLine("[ads] admob banner hide");
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public event EventHandler<EventArgs> AdClosed;

        public InterstitialAd(string adUnitId)
        {
            Console.WriteLine("[ads] admob interstitial " + adUnitId);
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("[ads] admob interstitial load");
            // Loading succeeds at once, so IsLoaded is true right after LoadAd; in the real SDK it
            // turns true only once an ad arrives, and a load can fail.
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("[ads] admob interstitial show");
            loaded = false;
            if (AdClosed != null)
            {
                AdClosed(this, EventArgs.Empty);
            }
        }
    }
}
