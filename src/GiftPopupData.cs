/*
 * Data for one gift popup: a uid, a player name, a seat asset name, a picture url, the item given,
 * a combo count and an expiry time.
 */
using System; 

public class GiftPopupData {
	public int uid;
	public string player_name;
	public string seat_equip_asset_name;
	public string pic_url;
	public ItemBO itemBO;
	public int combo;
	public TimeSpan timeExpire;

	/// <summary>
	/// timeExpire stays at TimeSpan zero; every other field gets an empty or zero starting value.
	/// </summary>
	public GiftPopupData(){
		uid = 0;
		player_name = string.Empty;
		pic_url = string.Empty;
		seat_equip_asset_name = string.Empty;
		itemBO = new ItemBO();
		combo = 0;
	}
}
