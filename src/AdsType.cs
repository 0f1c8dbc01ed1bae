// The ad network an ad comes from.
public enum AdsType {
	None,
	UnityAds,
	AdMob
}
