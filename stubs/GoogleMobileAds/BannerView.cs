// Stand-in for the Google Mobile Ads banner (GoogleMobileAds.Api.BannerView): a request loads at once; nothing is drawn.
using System;

namespace GoogleMobileAds.Api
{
    public class BannerView
    {
        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public BannerView(string adUnitId, AdSize adSize, int x, int y)
        {
        }

        public void LoadAd(AdRequest request)
        {
            // This is raised at once and never fails, unlike the real banner, which loads over the
            // network.
            if (OnAdLoaded != null) { OnAdLoaded(this, EventArgs.Empty); }
        }

        public void Show()
        {
        }

        public void Hide()
        {
        }

        public void Destroy()
        {
        }
    }
}
