// A donor in a VJ room's top donate list.
public class TopDonateBO {
	public int uid;
	public string name;
	public string avatar;
	public int gift_value;
	public int gift_count;
}
