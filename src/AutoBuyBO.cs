// The auto-buy offer the room server sends when a player lacks chips or gold; each offer block is null unless sent.
public class AutoBuyBO {
	// Sent and received as the condition byte of the auto-buy packets.
	public enum ConditionType {
		LACK_OF_CHIP = 1,
		DIAMOND = 2,
		COIN = 3,
		NEED_TO_BUY_COIN = 4,
		NEED_TO_BUY_DIAMOND = 5,
		QUEUE_ROOM_VJ = 6,
		BUY_ITEM = 7
	}

	public int condition_type;
	public int current_chip;
	public int current_gold;
	public InapperchaseBO item_price_perchase;
	public ItemBO item_price_chip;
	public ItemBO item_price_gold;
}
