// An in-app purchase product.
public class InapperchaseBO {
	public int id;
	public string name;
	public int qty;
	public string asset_name;
	public string apple_id;
	public string google_id;
	public int cost;
	/// <summary>
	/// A bool, unlike the 0 or 1 int flags of VJRoomBO.
	/// </summary>
	public bool is_available;
	public int type;
}
