// How an in-app purchase ended.
public enum PurchaseResult {
	Complete,
	Fail,
	NotFound
}
