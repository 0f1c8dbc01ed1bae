// Stand-in for the Google Mobile Ads rewarded video (GoogleMobileAds.Api.RewardBasedVideoAd): loads at once; when shown it
// opens, starts, pays its reward and closes, all at once.
using System;

namespace GoogleMobileAds.Api
{
    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd _instance;
        private bool _loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdOpening;
        public event EventHandler<EventArgs> OnAdStarted;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (_instance == null) { _instance = new RewardBasedVideoAd(); }
                return _instance;
            }
        }

        private RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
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
            // Cleared first: a closed handler may load the next video from inside this call.
            _loaded = false;
            if (OnAdOpening != null) { OnAdOpening(this, EventArgs.Empty); }
            if (OnAdStarted != null) { OnAdStarted(this, EventArgs.Empty); }
            if (OnAdRewarded != null) { OnAdRewarded(this, new Reward()); }
            if (OnAdClosed != null) { OnAdClosed(this, EventArgs.Empty); }
        }
    }
}
