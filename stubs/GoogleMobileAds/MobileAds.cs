// Stand-in for the Google Mobile Ads plugin (namespaces GoogleMobileAds.Api and .Common): requests, sizes, positions, rewards.
using System;
using GoogleMobileAds.Api.Mediation;

namespace GoogleMobileAds.Api
{
    public class MobileAds
    {
        public static void Initialize(string appId)
        {
        }
    }

    public class AdRequest
    {
        /// <summary>
        /// The builder drops keywords and extras, so every request is empty, while the real builder
        /// adds them.
        /// </summary>
        public class Builder
        {
            public Builder AddKeyword(string keyword)
            {
                return this;
            }

            public Builder AddMediationExtras(MediationExtras extras)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);
        public static readonly AdSize Leaderboard = new AdSize(728, 90);

        public AdSize(int width, int height)
        {
        }
    }

    public enum AdPosition { Bottom }

    public class Reward : EventArgs
    {
    }

    public class CustomNativeTemplateAd
    {
    }
}

namespace GoogleMobileAds.Common
{
    internal static class NamespaceStub { }
}
