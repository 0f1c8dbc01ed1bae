// Colour tags for log and rich text, and the TextManager keys of the game's messages.
public static class MessageData {
	public enum LanguageType {
		TH,
		EN
	}

	public const string RED_HEX_COLOR = "<color=#FF0000>";
	public const string BLUE_HEX_COLOR = "<color=#0000FF>";
	public const string END_COLOR = "</color>";

	public const string KEY_DRAW_LABEL = "DRAW_LABEL";
	public const string KEY_PASS_LABEL = "PASS_LABEL";
	public const string KEY_INTERNET_CONNECTION_LOST_MSG = "INTERNET_CONNECTION_LOST_MSG";
	public const string KEY_CHIP_LOWER_THAN_MIN_BUYIN_ROOM = "CHIP_LOWER_THAN_MIN_BUYIN_ROOM";
	public const string KEY_PREPARE_CHANGE_LOBBY_MSG = "PREPARE_CHANGE_LOBBY_MSG";
	public const string KEY_PREPARE_STAND_MSG = "PREPARE_STAND_MSG";
	public const string KEY_ROOM_NOT_FOUND_MSG = "ROOM_NOT_FOUND_MSG";

	// The keys and colours are the same in every language; TextManager gives the texts of the current one.
	public static void Init(LanguageType _language) {
	}
}
