/*
 * Turns an inbox record from the server into display-ready letter data for the inbox page. Type
 * strings become enums, and a gift's reward gets a name and a sprite. Chip and gold sprites come
 * from the UIInbox page instance; item rewards are looked up in the game manager's shop list.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class LetterData {

	public int id;
	public string header;
	public string detail;
	public InboxType type;
	public string expireTime;


	public bool hasGift;
	public RewardType rewardType;
	public int rewardID;
	public string rewardName;
	public int rewardQty;
	public Sprite rewardSprite;


	/// <summary>
	/// An id of -1 marks a letter not built from inbox data.
	/// </summary>
	public LetterData()
	{
		this.id = -1;
	}

	public LetterData(InboxBO _inboxData)
	{
		this.id = _inboxData.id;
		this.header = _inboxData.title;
		
		//Check Type
		switch (_inboxData.type) {
		case "GIFT":
			this.type = InboxType.Gift;
			break;	
		case "MESSAGE":
			this.type = InboxType.Message;
			break;
		}
		
		//Check giftBO
		if(_inboxData.giftBO != null)
		{
			this.hasGift = true;
			switch (_inboxData.giftBO.type) {
			case "CHIP":
				this.rewardType = RewardType.CHIP;
				this.rewardName = "Chips";
				// The UIInbox instance must exist before a gift letter is built.
				rewardSprite = UI_Page<UIInbox>.instance.chipSprite;
				break;
			case "GOLD":
				this.rewardType = RewardType.GOLD;
				this.rewardName = "Diamons";
				rewardSprite = UI_Page<UIInbox>.instance.diamonSprite;
				break;
			case "ITEM":
				this.rewardType = RewardType.ITEM;
				GameManager _instance = GameManager.GetInstance();
				// If no shop item_id matches the reward, rewardName and rewardSprite stay null.
				for (int i = 0; i < _instance.Shop.Count ; i++) 
				{
					if(_instance.Shop[i].item_id == _inboxData.giftBO.reward)
					{
						this.rewardName = _instance.Shop[i].name;
						rewardSprite = AssetGameManager.Instance.GetAssetSpriteItemIcon(_instance.Shop[i].asset_name);
						break;
					}
				}
				break;
			}
			this.rewardID = _inboxData.giftBO.reward;
			this.rewardQty = _inboxData.giftBO.qty;
		}
		else
		{
			this.hasGift = false;
		}

		//Details
		this.detail = _inboxData.description;
		// Parse throws on an unreadable expire string; output is day/month/year with 12-hour time
		// and AM/PM.
		this.expireTime = System.DateTime.Parse(_inboxData.expire).ToString("dd/MM/yyyy h:mm tt");
	}
}
