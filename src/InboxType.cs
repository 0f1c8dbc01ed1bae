// The kind of an inbox letter.
public enum InboxType {
	Message,
	Gift
}
