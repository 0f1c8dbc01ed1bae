/*
 * Inventory slot data built either from an ItemType and an amount, as a placeholder or currency
 * entry, or from an ItemBO. The first constructor picks an empty-slot or currency sprite from
 * UIInventory and sets itemID to 0. The second maps the BO's type string to ItemType and loads the
 * icon by its asset name.
 */
using UnityEngine;
using System;

[Serializable]
public class InventoryItemData {
    public string itemName;
    public Sprite itemSprite;
    public ItemType itemType;
    public int itemID;
    public int amount;
    public string expireDate;
    public string description;

    /// <summary>
    /// Charm, Chip, Icon and Label get the empty-item icon and the name "None"; GChip and Diamon
    /// get currency names and sprites; any other type keeps a null sprite. The amount defaults to
    /// 1.
    /// </summary>
    public InventoryItemData(ItemType _itemType, int _amount = 1) {
        itemName = "None";

        switch (_itemType) {
            case ItemType.Charm:
                itemSprite = UI_Page<UIInventory>.instance.emptyItem_Icon;
                break;
            case ItemType.Chip:
                itemSprite = UI_Page<UIInventory>.instance.emptyItem_Icon;
                break;
            case ItemType.Icon:
                itemSprite = UI_Page<UIInventory>.instance.emptyItem_Icon;
                break;
            case ItemType.Label:
                itemSprite = UI_Page<UIInventory>.instance.emptyItem_Icon;
                break;
            case ItemType.GChip:
                itemName = "Chip";
                itemSprite = UI_Page<UIInventory>.instance.currency_Chip_Sprite;
                break;
            case ItemType.Diamon:
                itemName = "Diamon";
                itemSprite = UI_Page<UIInventory>.instance.currency_Diamon_Sprite;
                break;
        }

        itemID = 0;
        itemType = _itemType;
        amount = _amount;
    }

    public InventoryItemData(ItemBO itemData) {
        
        itemName = itemData.name;

        // An unmatched type string leaves itemType at its default value, and no string here maps
        // to Diamon.
        switch (itemData.type) {
            case "ICON":
                itemType = ItemType.Icon;
                break;
            case "LABEL":
                itemType = ItemType.Label;
                break;
            case "CHIP":
                itemType = ItemType.Chip;
                break;
            case "USE":
                itemType = ItemType.Use;
                break;
            case "VIP":
                itemType = ItemType.VIP;
                break;
            case "BOX":
                itemType = ItemType.Box;
                break;
            case "CHARM":
                itemType = ItemType.Charm;
                break;
            case "GCHIP":
                itemType = ItemType.GChip;
                break;
            case "TICKET":
                itemType = ItemType.Ticket;
                break;
        }

        // Unlike the type, the icon, description, id, amount and expiry come straight from the BO.
        itemSprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(itemData.asset_name);
        description = itemData.description;
        itemID = itemData.item_id;
        amount = itemData.amount;
        expireDate = itemData.expire_date;
    }
}
