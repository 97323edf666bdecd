// Stand-in for Google Mobile Ads (an ad service; GoogleMobileAds.Api): a plain stand-in. Loading succeeds
// at once with no network; an interstitial that is shown prints one line and is closed as a user would.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
    }

    public class BannerView
    {
        readonly string adUnitId;
        bool shown;

        public BannerView(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void Show()
        {
            if (!shown) Console.WriteLine("[ad] banner " + adUnitId + " shown");
            shown = true;
        }

        public void Hide()
        {
            if (shown) Console.WriteLine("[ad] banner " + adUnitId + " hidden");
            shown = false;
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            loaded = true;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded) return;
            loaded = false;
            Console.WriteLine("[ad] interstitial " + adUnitId + " shown and closed");
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }
    }
}
