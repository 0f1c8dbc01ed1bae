/*
 * Shows incoming gift throws as animated popups taken from a fixed pool, and merges repeated gifts
 * of the same item from the same sender into combos. Awake builds the pool under content and
 * subscribes to CM gift and VJ-data events. Each throw goes OnGiftThrow → PopupGift, which updates
 * a combo record keyed by sender and item, then either refreshes the popup already showing that
 * record or shifts the visible popups along targetsPos and brings in a new one. Each popup's Queue
 * is its slot index into targetsPos. SendGiftAction charges the local balance and sends the throw
 * request.
 */
using Doozy.Engine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VJGiftManager : FENRARIXBase
{
	/// <summary>
	/// Queue value at which a visible popup stops advancing; while two or more popups show, a popup
	/// at this value is sent out to destinationPos instead.
	/// </summary>
	[Header("Setting")] public int maxQueue = 3;

	private List<TopDonateBO> playerVIPList = new List<TopDonateBO>();

	private TopDonateBO playerTopRankBO = new TopDonateBO();

	/// <summary>
	/// Number of popups instantiated once in Awake; PopupGift never creates more, so no more than
	/// this many can show at once.
	/// </summary>
	private int maxPoolSize = 6;

	[Header("Gift Group")] public GameObject content;

	[Header("Transform")] public Transform startPos;

	public Transform[] targetsPos;

	public Transform destinationPos;

	[Header("Prefab")] public GameObject vjGiftPopupPrefab;

	private List<VJGiftPopup> m_vjGiftsPopup = new List<VJGiftPopup>();

	/// <summary>
	/// Combo records keyed "uid_itemId", e.g. sender 2 and item 13 give "2_13". Entries are only
	/// re-timed here and never removed, so amount keeps adding up until ResetAmount zeroes it.
	/// </summary>
	private Dictionary<string, GiftPopupData> mem_giftPopupContain = new Dictionary<string, GiftPopupData>();

	private bool isLoadedTopDonate;

	private ViewerManager viewerManager;

	/// <summary>
	/// Counts every OnGiftThrow, whether or not a popup ends up shown.
	/// </summary>
	private int m_receive_gift_count;

	public int GiftCount
	{
		get
		{
			return m_receive_gift_count;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		if (this.viewerManager == null)
		{
			this.viewerManager = UnityEngine.Object.FindObjectOfType<ViewerManager>();
		}
		for (int i = 0; i < this.maxPoolSize; i++)
		{
			// Passing false to SetParent makes each instance take content's local layout instead
			// of keeping the world origin it spawned at.
			GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.vjGiftPopupPrefab, Vector2.zero, Quaternion.identity);
			VJGiftPopup component = gameObject.GetComponent<VJGiftPopup>();
			component.gameObject.transform.SetParent(this.content.transform, false);
			this.m_vjGiftsPopup.Add(component);
		}
		CM.AddGiftThrow(new UnityEngine.Events.UnityAction<UserDataBO, ItemBO>(this.OnGiftThrow));
		CM.AddGetVJUserData(new UnityEngine.Events.UnityAction<VJPlayerData>(this.OnGetVJUserData));
	}

	protected override void Start()
	{
		base.Start();
	}

	/// <summary>
	/// Counts the visible popups in slots 0 to 2. Only when exactly one is left, and it sits in
	/// slot 0 or 1, is it moved to targetsPos at its Queue, which then advances; e.g. a lone popup
	/// at Queue 1 moves to targetsPos[1] and becomes Queue 2.
	/// </summary>
	public void OnPopupFadeOut()
	{
		int shownCount = 0;
		for (int i = 0; i < this.m_vjGiftsPopup.Count; i++)
		{
			if (this.m_vjGiftsPopup[i].IsShow && this.m_vjGiftsPopup[i].Queue <= 2)
			{
				shownCount++;
			}
		}
		if (shownCount == 1)
		{
			for (int j = 0; j < this.m_vjGiftsPopup.Count; j++)
			{
				if (this.m_vjGiftsPopup[j].IsShow && this.m_vjGiftsPopup[j].Queue <= 1)
				{
					this.m_vjGiftsPopup[j].SetMovePosition(this.startPos, this.targetsPos[this.m_vjGiftsPopup[j].Queue]);
					this.m_vjGiftsPopup[j].Move();
					this.m_vjGiftsPopup[j].Queue++;
				}
			}
		}
	}

	private void OnGiftThrow(UserDataBO userDataBO, ItemBO itemBO)
	{
		this.m_receive_gift_count++;
		// A throw by the local player also requests fresh room detail before the popup is built.
		if (GM.Me.uid == userDataBO.uid)
		{
			CM.GetVJRoomDetail();
		}
		this.PopupGift(userDataBO, itemBO);
	}

	private void OnGetVJUserData(VJPlayerData vjPlayerData)
	{
		// Only the first VJ data event is used, because nothing here sets isLoadedTopDonate back
		// to false.
		if (!this.isLoadedTopDonate)
		{
			this.playerVIPList.Clear();
			// The field now holds the incoming list object itself rather than a copy; an empty
			// list leaves playerTopRankBO at its initial empty instance.
			this.playerVIPList = vjPlayerData.donateBOList;
			if (vjPlayerData.donateBOList.Count > 0)
			{
				this.playerTopRankBO = vjPlayerData.donateBOList[0];
			}
			this.isLoadedTopDonate = true;
		}
	}

	/// <summary>
	/// Does nothing in offline mode. When the VJ is online, cost is price × amount, e.g. 10 × 3 =
	/// 30, taken from currentChip for "CHIP" items or current_diamond for "GOLD"; other price types
	/// charge nothing.
	/// </summary>
	public void SendGiftAction(ItemBO itemBO, int amount)
	{
		if (GM.runMode != RunMode.Offline)
		{
			if (this.viewerManager.IsVJOnline)
			{
				if (itemBO.price_type == "CHIP")
				{
					if (GameManager.Instance.Me.currentChip >= itemBO.price * amount)
					{
						FENRARIXSoundManager.Instance.PlaySFX("SFX_general buy", false);
						GM.Me.currentChip -= itemBO.price * amount;
					}
					else
					{
						FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
					}
				}
				else if (itemBO.price_type == "GOLD")
				{
					if (GameManager.Instance.Me.current_diamond >= itemBO.price * amount)
					{
						FENRARIXSoundManager.Instance.PlaySFX("SFX_general buy", false);
						GM.Me.current_diamond -= itemBO.price * amount;
					}
					else
					{
						FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
					}
				}
			}
			else
			{
				FENRARIXSoundManager.Instance.PlaySFX("SFX_general button", false);
			}
			// Reached on every online path, including the ones that charged nothing.
			CM.SendThrowGift(itemBO.item_id, amount);
		}
	}

	private void PopupGift(UserDataBO userDataBO, ItemBO itemBO)
	{
		bool anyShown = false;
		bool newPopupShown = false;
		int queue = 0;
		int shownCount = 0;
		GiftPopupData giftPopupData = null;
		giftPopupData = new GiftPopupData();
		giftPopupData.uid = userDataBO.uid;
		giftPopupData.player_name = userDataBO.name;
		giftPopupData.pic_url = userDataBO.avatar;
		// The whole catalog is scanned: the sender's equip_icon resolves the seat asset name, and
		// the gifted item takes its id and asset name from the catalog but its name and amount
		// from the incoming item.
		foreach (ItemBO current in GM.Shop)
		{
			if (userDataBO.equip_icon == current.item_id)
			{
				giftPopupData.seat_equip_asset_name = current.asset_name;
			}
			if (itemBO.item_id == current.item_id)
			{
				giftPopupData.itemBO.item_id = current.item_id;
				giftPopupData.itemBO.asset_name = current.asset_name;
				giftPopupData.itemBO.name = itemBO.name;
				giftPopupData.itemBO.amount = itemBO.amount;
			}
		}
		DateTime now = DateTime.Now;
		TimeSpan timeOfDay = now.TimeOfDay;
		// Expiry is the time of day plus five seconds; a second throw of the same gift before then
		// continues the combo.
		TimeSpan t = now.TimeOfDay + TimeSpan.FromSeconds(5.0);
		giftPopupData.timeExpire = t;
		string comboKey = giftPopupData.uid + "_" + giftPopupData.itemBO.item_id;
		if (this.mem_giftPopupContain.ContainsKey(comboKey))
		{
			// Positive while the previous throw is still within its window. Example: stored expiry
			// 10:00:05 and now 10:00:03 gives 2, so combo goes 1 → 2; at 10:00:07 it gives -2, so
			// combo restarts at 1. Amount is added in both cases.
			double secondsLeft = this.mem_giftPopupContain[comboKey].timeExpire.TotalSeconds - timeOfDay.TotalSeconds;
			this.mem_giftPopupContain[comboKey].timeExpire = giftPopupData.timeExpire;
			if (secondsLeft <= 0.0)
			{
				this.mem_giftPopupContain[comboKey].combo = 0;
			}
			this.mem_giftPopupContain[comboKey].combo++;
			this.mem_giftPopupContain[comboKey].itemBO.amount = this.mem_giftPopupContain[comboKey].itemBO.amount + giftPopupData.itemBO.amount;
		}
		else
		{
			// A new record starts at combo 1.
			giftPopupData.combo++;
			this.mem_giftPopupContain.Add(comboKey, giftPopupData);
		}
		for (int i = 0; i < this.m_vjGiftsPopup.Count; i++)
		{
			if (this.m_vjGiftsPopup[i].IsShow)
			{
				anyShown = true;
				shownCount++;
			}
		}
		// While the gameplay UI is hidden, only the combo record is updated and no popup changes.
		if (ViewerManager.IsUIGamePlayShowing)
		{
			for (int j = 0; j < this.m_vjGiftsPopup.Count; j++)
			{
				// A visible popup already showing this sender's item is refreshed with the new
				// combo and timer, and the method returns without moving any other popup.
				if (this.m_vjGiftsPopup[j].IsShow && this.m_vjGiftsPopup[j].giftPopupData.uid == this.mem_giftPopupContain[comboKey].uid && this.m_vjGiftsPopup[j].giftPopupData.itemBO == this.mem_giftPopupContain[comboKey].itemBO)
				{
					this.m_vjGiftsPopup[j].SetData(this.mem_giftPopupContain[comboKey]);
					this.m_vjGiftsPopup[j].Retime();
					this.m_vjGiftsPopup[j].PopupCombo();
					if (this.m_vjGiftsPopup[j].Queue <= 0)
					{
						this.m_vjGiftsPopup[j].SetMovePosition(this.startPos, this.targetsPos[this.m_vjGiftsPopup[j].Queue]);
						this.m_vjGiftsPopup[j].Move();
						this.m_vjGiftsPopup[j].Queue++;
					}
					else if (this.m_vjGiftsPopup[j].Queue > this.maxQueue)
					{
						this.m_vjGiftsPopup[j].Clear();
						// queue is still 0 here, so the re-shown popup enters at targetsPos[0].
						this.m_vjGiftsPopup[j].SetMovePosition(this.startPos, this.targetsPos[queue]);
						this.m_vjGiftsPopup[j].DefualtPosition();
						this.m_vjGiftsPopup[j].Show();
						this.m_vjGiftsPopup[j].MoveIn();
						this.m_vjGiftsPopup[j].Queue++;
					}
					return;
				}
			}
			// Otherwise every visible popup moves on by one slot, and the first hidden popup with
			// Queue 0 takes the new gift.
			for (int k = 0; k < this.m_vjGiftsPopup.Count; k++)
			{
				queue = this.m_vjGiftsPopup[k].Queue;
				if (anyShown)
				{
					if (this.m_vjGiftsPopup[k].IsShow)
					{
						if (shownCount == 1)
						{
							if (this.m_vjGiftsPopup[k].Queue <= 1)
							{
								this.m_vjGiftsPopup[k].SetMovePosition(this.startPos, this.targetsPos[queue]);
								this.m_vjGiftsPopup[k].Move();
								this.m_vjGiftsPopup[k].Queue++;
							}
							continue;
						}
						// With maxQueue 3, a popup at Queue 3 leaves for destinationPos and
						// returns to Queue 0 so it can be reused, while one at Queue 2 moves to
						// targetsPos[2] and becomes 3.
						if (shownCount >= 2)
						{
							if (this.m_vjGiftsPopup[k].Queue < this.maxQueue)
							{
								this.m_vjGiftsPopup[k].SetMovePosition(this.startPos, this.targetsPos[queue]);
								this.m_vjGiftsPopup[k].Move();
								this.m_vjGiftsPopup[k].Queue++;
							}
							else
							{
								this.m_vjGiftsPopup[k].SetMovePosition(this.startPos, this.destinationPos);
								this.m_vjGiftsPopup[k].Retime();
								this.m_vjGiftsPopup[k].MoveOut();
								this.m_vjGiftsPopup[k].Queue = 0;
								this.m_vjGiftsPopup[k].ResetAmount();
							}
							continue;
						}
						continue;
					}
					else
					{
						// newPopupShown makes sure only one hidden popup takes this gift.
						if (!newPopupShown && this.m_vjGiftsPopup[k].Queue == 0)
						{
							this.m_vjGiftsPopup[k].Clear();
							this.m_vjGiftsPopup[k].SetData(this.mem_giftPopupContain[comboKey]);
							this.m_vjGiftsPopup[k].SetMovePosition(this.startPos, this.targetsPos[queue]);
							this.m_vjGiftsPopup[k].DefualtPosition();
							this.m_vjGiftsPopup[k].Show();
							this.m_vjGiftsPopup[k].MoveIn();
							this.m_vjGiftsPopup[k].Queue++;
							newPopupShown = true;
							continue;
						}
						continue;
					}
				}
				else
				{
					// No popup is visible, so the first pool entry takes the gift one slot ahead;
					// e.g. Queue 0 enters at targetsPos[1] and becomes 1.
					this.m_vjGiftsPopup[k].Clear();
					this.m_vjGiftsPopup[k].SetData(this.mem_giftPopupContain[comboKey]);
					this.m_vjGiftsPopup[k].SetMovePosition(this.startPos, this.targetsPos[queue + 1]);
					this.m_vjGiftsPopup[k].DefualtPosition();
					this.m_vjGiftsPopup[k].Show();
					this.m_vjGiftsPopup[k].MoveIn();
					this.m_vjGiftsPopup[k].Queue++;
				}
				// Reached only from the branch where no popup was visible; every other path
				// continues the loop.
				break;
			}
		}
	}

	/// <summary>
	/// Zeroes the accumulated amount of the record matching the popup's sender and item; combo and
	/// expiry stay as they are, and null data or an unknown key are ignored.
	/// </summary>
	public void ResetAmount(GiftPopupData giftData)
	{
		if (giftData != null)
		{
			string key = giftData.uid + "_" + giftData.itemBO.item_id;
			if (this.mem_giftPopupContain.ContainsKey(key))
			{
				this.mem_giftPopupContain[key].itemBO.amount = 0;
			}
		}
	}

	/// <summary>
	/// Replaces GM.Shop with four chip gifts, ids 11 to 14, and fires OnGiftThrow from one of two
	/// made-up senders.
	/// </summary>
	public void Test()
	{
		List<ItemBO> list = new List<ItemBO>();
		ItemBO itemBO = new ItemBO();
		itemBO.item_id = 11;
		itemBO.price_type = "CHIP";
		itemBO.asset_name = "gift_1";
		itemBO.price = 10;
		itemBO.type = "GIFT";
		list.Add(itemBO);
		itemBO = new ItemBO();
		itemBO.item_id = 12;
		itemBO.price_type = "CHIP";
		itemBO.asset_name = "gift_2";
		itemBO.price = 10;
		itemBO.type = "GIFT";
		list.Add(itemBO);
		itemBO = new ItemBO();
		itemBO.item_id = 13;
		itemBO.price_type = "CHIP";
		itemBO.asset_name = "gift_3";
		itemBO.price = 10;
		itemBO.type = "GIFT";
		list.Add(itemBO);
		itemBO = new ItemBO();
		itemBO.item_id = 14;
		itemBO.price_type = "CHIP";
		itemBO.asset_name = "gift_4";
		itemBO.price = 10;
		itemBO.type = "GIFT";
		list.Add(itemBO);
		GM.Shop = list;
		UserDataBO userDataBO = new UserDataBO();
		ItemBO giftItem = new ItemBO();
		// The integer Random.Range excludes its upper bound, so this yields 1 or 2, and the item
		// id below is 11 to 14, always an id in the catalog just built.
		int testUser = UnityEngine.Random.Range(1, 3);
		if (testUser == 1)
		{
			userDataBO.uid = 1;
			userDataBO.name = "TestUserA";
			userDataBO.avatar = "GU@https://cdn4.iconfinder.com/data/icons/simply-8-bits-7/96/megaman.png";
			giftItem.item_id = 10 + UnityEngine.Random.Range(1, 5);
			giftItem.amount = 1;
		}
		else
		{
			userDataBO.uid = 2;
			userDataBO.name = "TestUserB";
			userDataBO.avatar = "GU@https://cdn4.iconfinder.com/data/icons/simply-8-bits-7/96/megaman.png";
			giftItem.item_id = 10 + UnityEngine.Random.Range(1, 5);
			giftItem.amount = 1;
		}
		this.OnGiftThrow(userDataBO, giftItem);
	}

	/// <summary>
	/// Waits one second, calls Test, then starts itself again, so once started it keeps sending a
	/// test gift every second until the coroutine is stopped.
	/// </summary>
	private IEnumerator ProcessTestSendGift()
	{
		UnityEngine.Debug.Log("ProcessTestSendGift");
		List<ItemBO> giftList = new List<ItemBO>();
		foreach (ItemBO current in GM.Shop)
		{
			if (current.type == "GIFT")
			{
				giftList.Add(current);
			}
		}
		yield return new WaitForSeconds(1f);
		int rnd_item_id = UnityEngine.Random.Range(0, giftList.Count - 1);
		int rnd_qty = UnityEngine.Random.Range(1, 10);
		this.Test();
		base.StartCoroutine(this.ProcessTestSendGift());
		yield break;
	}
}
