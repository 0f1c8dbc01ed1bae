// A shop or inventory item; type and price_type are the server's strings ("CHIP", "GOLD", ...).
public class ItemBO {
	public int item_id;
	public string name;
	public string type;
	public string price_type;
	public int price;
	public int amount;
	public string asset_name;
	public string description;
	public int life_time;
	public int unlock_lv;
	public int discount;
	public bool is_available;
	public string expire_date;
	public string handle_type;
}
