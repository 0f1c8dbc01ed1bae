// Other names for GameManager.RunModeType values, as some managers compare GameManager.runMode with them.
public static class RunMode {
	public const GameManager.RunModeType TEST = GameManager.RunModeType.TEST;
	public const GameManager.RunModeType TEST_MODE = GameManager.RunModeType.TESTING;
	public const GameManager.RunModeType Offline = GameManager.RunModeType.LOCAL;
}
