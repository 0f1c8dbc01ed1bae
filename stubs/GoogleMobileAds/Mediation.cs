// Stand-in for the Google Mobile Ads mediation parts (GoogleMobileAds.Api.Mediation, its AdColony and AppLovin adapters).
namespace GoogleMobileAds.Api.Mediation
{
    public abstract class MediationExtras
    {
    }
}

namespace GoogleMobileAds.Api.Mediation.AdColony
{
    /// <summary>
    /// These setters ignore their arguments, while the real extras keep them for requests.
    /// </summary>
    public class AdColonyMediationExtras : MediationExtras
    {
        public void SetUserId(string userId)
        {
        }

        public void SetZoneId(string zoneId)
        {
        }

        public void SetShowPrePopup(bool showPrePopup)
        {
        }

        public void SetShowPostPopup(bool showPostPopup)
        {
        }

        public void SetTestMode(bool testMode)
        {
        }
    }
}

namespace GoogleMobileAds.Api.Mediation.AppLovin
{
    public class AppLovin
    {
        public static void Initialize()
        {
        }
    }
}
