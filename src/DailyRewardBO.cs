// One day of the daily reward; itemBO is attached by the client for item rewards.
public class DailyRewardBO {
	public int id;
	public string type;
	public int item_id;
	public int reward_qty;
	public ItemBO itemBO;
}
