// One level of the experience table and its reward.
public class ExpTableBO {
	public int level;
	public int exp_require;
	public bool haveReward;
	public string reward_type;
	public int item_id;
	public int reward_quanlity;
}
