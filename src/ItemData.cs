/// <summary>
/// Item id, quantity and remaining time, all zero until set.
/// </summary>
public class ItemData{
	public int item_id;
	public int qty;
	public int remain_time;

	public ItemData() {
		item_id = 0;
		qty = 0;
		remain_time = 0;
	}
}
