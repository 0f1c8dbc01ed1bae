using UnityEngine;

// One row of the item list popup.
public class PopupItemList_ItemData {
	public Sprite itemSprite;
	public string itemName;
	public int itemAmount;

	public PopupItemList_ItemData(Sprite _itemSprite, string _itemName, int _itemAmount) {
		itemSprite = _itemSprite;
		itemName = _itemName;
		itemAmount = _itemAmount;
	}
}
