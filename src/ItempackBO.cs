using System.Collections.Generic;

// An item pack of the shop and the items it holds.
public class ItempackBO {
	public int pack_id;
	public List<ItemBO> itemBOList;
}
