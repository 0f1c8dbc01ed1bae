// Codes shared with the servers.
public static class GameConstants {
	// Alert ids of the server's alert packets (66: the account logged in elsewhere, as VJGameplayManager reads it).
	public enum ALERT_TYPE {
		MEMBER_NOT_PLAYING_OTHER_ROOM = 66
	}
}
