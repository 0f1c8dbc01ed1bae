// A letter of the inbox; giftBO is set only when type is "GIFT".
public class InboxBO {
	public int id;
	public string type;
	public string title;
	public string description;
	public string expire;
	public GiftBO giftBO;
}
