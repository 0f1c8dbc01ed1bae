// Fixed settings of the game.
public static class GameConfig {
	// The gender codes the server uses.
	public enum GenderType {
		MALE = 1,
		FEMALE = 2
	}
}
