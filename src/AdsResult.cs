// How a shown ad ended.
public enum AdsResult {
	Unknown,
	Success,
	Skip,
	Fail
}
