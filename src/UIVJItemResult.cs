/*
 * Fills one result-list cell with an item's icon, looked up by the item's asset name, then resizes
 * the image to that sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIVJItemResult : MonoBehaviour
{
	public Image item_img;

	ItemBO itemBO;

	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetData(ItemBO itemBO)
	{
		this.itemBO = itemBO;
		item_img.sprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(itemBO.asset_name);
		item_img.SetNativeSize();
	}
}
