/*
 * Shows one charm in the charm menu and turns taps on it into buy, equip or unequip actions.
 * SetData works out the discounted price and uses handle_type to set the currency icons, price
 * label and equip frame. It also records whether the player owns the charm and whether it is
 * equipped. OnClickedSelectItem later reads those two flags to call UIMenuCharm, which Awake looks
 * up in the scene if the inspector left it empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICharm : MonoBehaviour {

	public Image charm_img;
	public Text price_txt;
	public GameObject equip_charm_frame;
	public GameObject chip_icon;
	public GameObject diamond_icon;

	private int item_id = 1;
	private PlayerData playerData;
	private ItemBO itemBO = new ItemBO();
	private int m_price;
	private bool haveInventory;
	private bool haveEquip;
	[SerializeField] private Effect_BouncyEffect charm_button_fx;
	public UI_EquipedItem_Mark equip_charm_mark;

	private readonly Vector3 price_txt_before_purchase_position = new Vector3(5.4f, -16.3f, 0f);
	private readonly Vector3 price_txt_after_purchase_position = new Vector3(0f, -16.3f, 0f);

	[HideInInspector]
	public UIMenuCharm uiMenuCharm;
	public void SetData (PlayerData playerData, ItemBO itemBO) {
		this.itemBO = itemBO;
		this.item_id = itemBO.item_id;
		this.playerData = playerData;
		charm_img.sprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(itemBO.asset_name);
		price_txt.rectTransform.localPosition = price_txt_before_purchase_position;
		charm_img.rectTransform.sizeDelta = new Vector2(100f, 100f);

		// Multiplying before dividing keeps precision, and integer division drops any remainder:
		// price 250 with discount 10 gives 250 * 90 / 100 = 225.
		m_price = (itemBO.price * (100 - itemBO.discount)) / 100;
		// A handle_type other than these three changes no icons and leaves haveInventory and
		// haveEquip as an earlier SetData set them.
		if (this.itemBO.handle_type == "CHIP") {
			FENRARIXHelper.SetActive(chip_icon, true);
			FENRARIXHelper.SetActive(diamond_icon, false);
			FENRARIXHelper.SetActive(price_txt, true);
			FENRARIXHelper.SetActive(equip_charm_frame, false);
			equip_charm_mark.SetEquiped(false);
			haveInventory = false;
			haveEquip = false;
			price_txt.text = "" + FENRARIXHelper.ConvertCurrency(m_price);

		} else if (this.itemBO.handle_type == "GOLD") {
			FENRARIXHelper.SetActive(chip_icon, false);
			FENRARIXHelper.SetActive(diamond_icon, true);
			FENRARIXHelper.SetActive(price_txt, true);
			FENRARIXHelper.SetActive(equip_charm_frame, false);
			equip_charm_mark.SetEquiped(false);
			haveInventory = false;
			haveEquip = false;
			price_txt.text = "" + FENRARIXHelper.ConvertCurrency(m_price);

		} else if (this.itemBO.handle_type == "HAVE_INVENTORY") {
			FENRARIXHelper.SetActive(chip_icon, false);
			FENRARIXHelper.SetActive(diamond_icon, false);
			FENRARIXHelper.SetActive(price_txt, true);
			haveInventory = true;
			// Owned charms show no currency icon, so the price text moves to the centred position
			// and acts as an action label instead of a price.
			price_txt.rectTransform.localPosition = price_txt_after_purchase_position;
			// The charm counts as equipped only when the player's charm_equip has the same
			// item_id; a null charm_equip means no charm is equipped.
			if (this.playerData.charm_equip != null && this.playerData.charm_equip.item_id == this.itemBO.item_id) {
				price_txt.text = "ถอด";
				equip_charm_mark.SetEquiped(true);
				FENRARIXHelper.SetActive(equip_charm_frame, true);
				haveEquip = true;

			} else {
				price_txt.text = "สวมใส่";
				equip_charm_mark.SetEquiped(false);
				FENRARIXHelper.SetActive(equip_charm_frame, false);
				haveEquip = false;
			}
		}
	}

	private void PlayAnimationEquip(bool _isEquip) {
		if (_isEquip) {
			equip_charm_mark.PlayAnimation(true);
		} else {
			equip_charm_mark.PlayAnimation(false);
		}
	}
	
	public void Hide () {
		this.gameObject.SetActive(false);
	}
	
	private void Awake() {
		if (uiMenuCharm == null) {
			uiMenuCharm = FindObjectOfType<UIMenuCharm>();
		}
		chip_icon.SetActive(false);
		diamond_icon.SetActive(false);
	}
	
	public void OnClickedSelectItem() {
		// Taps are ignored while the equip mark is animating or the menu is already handling a
		// selection, so a second tap cannot send a duplicate request.
		if (equip_charm_mark.IsPlaying || uiMenuCharm.IsSelectingCharmItem) {
			return;
		}
		FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);

		if (charm_button_fx != null) {
			charm_button_fx.Call();
		}
		
		uiMenuCharm.CharmItemClick();
        if(itemBO != null) {
			// The flags from the last SetData choose the action: owned and equipped unequips,
			// owned but not equipped equips by item_id, and not owned opens the buy popup.
			if (haveInventory) {
				if (haveEquip) {
					PlayAnimationEquip(false);
					uiMenuCharm.SendRequestUnequipCharm();
				} else {
					PlayAnimationEquip(true);
					uiMenuCharm.SendRequestEquipCharm(item_id);
				}
			} else {
				uiMenuCharm.SetBuyItem(itemBO);
				uiMenuCharm.OpenBuyPopup();
			}
		}
	}
}
