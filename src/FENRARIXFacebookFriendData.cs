namespace FENRARIXCommonLibrary20 {
	// A Facebook friend of the player; GameManager only keeps the list.
	public class FENRARIXFacebookFriendData {
	}
}
