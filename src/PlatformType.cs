namespace FENRARIXCommonLibrary20 {
	// The phone platform the game runs on.
	public enum PlatformType {
		ANDROID,
		IOS
	}
}
