// The result of a spin of the wheel of fortune.
public class WheelofFortuneBO {
	public int uid;
	public int double_reward;
	public int reward;
	public int user_current_chip;
}
