using System.Collections.Generic;

// The content of an item box: its reward and the items it holds.
public class ItemboxBO {
	public int id;
	public string reward_type;
	public List<ItemBO> itemBOList;
	public int reward_qty;
}
