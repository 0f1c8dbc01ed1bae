// Stand-in for the Google Mobile Ads interstitial (GoogleMobileAds.Api.InterstitialAd): loads at once, closes as soon as shown.
using System;

namespace GoogleMobileAds.Api
{
    public class InterstitialAd
    {
        private bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            _loaded = true;
            if (OnAdLoaded != null) { OnAdLoaded(this, EventArgs.Empty); }
        }

        public bool IsLoaded()
        {
            return _loaded;
        }

        public void Show()
        {
            if (!_loaded) { return; }
            _loaded = false;
            // Closed at once, while the real ad closes only when the user dismisses it.
            if (OnAdClosed != null) { OnAdClosed(this, EventArgs.Empty); }
        }

        public void Destroy()
        {
            _loaded = false;
        }
    }
}
