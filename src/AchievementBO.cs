// An achievement and its reward.
public class AchievementBO {
	public int id;
	public string assetName;
	public string title;
	public string property;
	public int target;
	public string reward_type;
	public int item_id;
	public int reward_quantity;
}
