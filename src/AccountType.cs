// How the player signed in; the name goes to analytics.
public enum AccountType {
	NOTHING,
	GUEST,
	FACEBOOK
}
