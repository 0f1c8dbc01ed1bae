// The gift attached to a letter: type "CHIP", "GOLD" or "ITEM", with reward the item id.
public class GiftBO {
	public string type;
	public int reward;
	public int qty;
}
