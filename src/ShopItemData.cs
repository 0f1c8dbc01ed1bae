using UnityEngine;

// An item as the shop shows it, made from a shop item or from an in-app product.
public class ShopItemData {
	public int itemID;
	public string itemName;
	public Sprite itemSprite;
	public ItemType itemType;
	public CurrencyType price_Type;
	public int price;
	public int discount;
	public int amount;
	public int lifeTime;
	public string description;

	// The server's type strings ("ICON", "GCHIP", ...) are the ItemType names in capitals; an unknown one leaves None.
	public ShopItemData(ItemBO _item) {
		itemID = _item.item_id;
		itemName = _item.name;
		itemSprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(_item.asset_name);
		System.Enum.TryParse(_item.type, true, out itemType);
		price_Type = _item.price_type == "CHIP" ? CurrencyType.Coin : CurrencyType.Diamon;
		price = _item.price;
		discount = _item.discount;
		amount = _item.amount;
		lifeTime = _item.life_time;
		description = _item.description;
	}

	// In-app products sell diamonds for cash.
	public ShopItemData(InapperchaseBO _item) {
		itemID = _item.id;
		itemName = _item.name;
		itemSprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(_item.asset_name);
		itemType = ItemType.Diamon;
		price_Type = CurrencyType.Cash;
		price = _item.cost;
		amount = _item.qty;
	}
}
