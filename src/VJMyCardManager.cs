/*
 * Deals and reveals the local seat's hand using the three card units in cards. DrawFirstRound
 * brings units 0 and 1 from the desk into myContent, and DrawSecondRound adds unit 2. Each draw
 * registers its units with handCard and ends with UpdateCardData. SetMyCard then gives card faces
 * to the units the draws assigned, OpenMyCard reveals the hand through handCard and passes the
 * score to VJMyChairManager.ShowResult, and BackToDesk returns all units to the desk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VJMyCardManager : CardManagerBase
{
	public HandCard handCard;

	/// <summary>
	/// Offset from the end of myContent's children used as sibling index: first-round cards go to
	/// childCount - 4 and the third card to childCount - 5, keeping them behind the last few
	/// children.
	/// </summary>
	private int indexCardParent = 4;

	[Header("My content")]
	public GameObject myContent;

	[Header("Set 3 cards unit here.")]
	public VJRoomCardUnit[] cards;

	private VJCardManager cardManager;

	private VJMyChairManager myChairManager;

	protected override void Awake()
	{
		base.Awake();
		if (this.cardManager == null)
		{
			this.cardManager = UnityEngine.Object.FindObjectOfType<VJCardManager>();
		}
		if (this.myChairManager == null)
		{
			this.myChairManager = UnityEngine.Object.FindObjectOfType<VJMyChairManager>();
		}
	}

	private void Start()
	{
		// Placeholder chair until a draw or SetMyCard writes the player's real chair.
		this.handCard.chairNumber = 1;
		VJRoomCardUnit[] array = this.cards;
		for (int i = 0; i < array.Length; i++)
		{
			VJRoomCardUnit cardUnit = array[i];
			cardUnit.SetSpriteBackcard(this.cardManager.GetSprite("back_card"));
		}
	}

	private void Update()
	{
	}

	/// <summary>
	/// With showAction false the hand is still reset and isDrawing set, but no unit moves; only
	/// UpdateCardData runs. Cards start at the desk turned 180 degrees, with orders 1 and 2 and
	/// delays of 0 and 0.1 s.
	/// </summary>
	public void DrawFirstRound(PlayerData playerData, bool showAction = true)
	{
		int card_index = 0;
		int card_order = 0;
		float delay_step = 0.1f;
		float delay = 0f;
		this.isDrawing = true;
		this.handCard.ResetCard();
		for (int i = 0; i < 2; i++)
		{
			if (showAction)
			{
				this.handCard.chairNumber = playerData.chairNumber;
				this.handCard.qty = 2;
				card_index = i;
				this.cards[card_index].transform.position = this.cardManager.desk_obj.transform.position;
				this.cards[card_index].transform.eulerAngles = new Vector3(0f, 0f, 180f);
				card_order = i + 1;
				this.cards[card_index].SetData(playerData.chairNumber, card_order, this.handCard, delay, true, true);
				this.cards[card_index].Display();
				this.cards[card_index].MoveCard();
				this.cards[card_index].transform.SetParent(this.myContent.transform);
				this.cards[card_index].transform.SetSiblingIndex(this.myContent.transform.childCount - this.indexCardParent);
				this.handCard.SetCard(this.cards[card_index]);
				delay += delay_step;
				card_index++;
			}
		}
		this.UpdateCardData(playerData);
	}

	/// <summary>
	/// Adds only the third card (unit 2, order 3) and does not reset handCard, so it must follow
	/// DrawFirstRound for the same hand; it also sets qty to 3 and onReplacement.
	/// </summary>
	public void DrawSecondRound(PlayerData playerData, bool showAction = true)
	{
		int card_index = 2;
		int card_order = 3;
		float delay_step = 0.1f;
		float delay = 0f;
		this.isDrawing = true;
		if (showAction)
		{
			this.handCard.chairNumber = playerData.chairNumber;
			this.handCard.qty = 3;
			this.cards[card_index].transform.position = this.cardManager.desk_obj.transform.position;
			this.cards[card_index].transform.eulerAngles = new Vector3(0f, 0f, 180f);
			this.cards[card_index].SetData(playerData.chairNumber, card_order, this.handCard, delay, true, true);
			this.cards[card_index].Display();
			this.cards[card_index].MoveCard();
			this.cards[card_index].transform.SetParent(this.myContent.transform);
			this.cards[card_index].transform.SetSiblingIndex(this.myContent.transform.childCount - this.indexCardParent - 1);
			this.handCard.SetCard(this.cards[card_index]);
			delay += delay_step;
			this.handCard.onReplacement = true;
		}
		this.UpdateCardData(playerData);
	}

	/// <summary>
	/// Each incoming card goes to the unit that has an owner on the same chair and whose Order
	/// equals the running card_order; e.g. two cards fill orders 1 and 2. A unit that already has
	/// data is skipped but still advances the order. A null card list does nothing, not even
	/// UpdateCardData.
	/// </summary>
	public void SetMyCard(PlayerData playerData)
	{
		int card_order = 1;
		if (playerData.cards != null)
		{
			this.handCard.chairNumber = playerData.chairNumber;
			foreach (Card current in playerData.cards)
			{
				VJRoomCardUnit[] array = this.cards;
				for (int i = 0; i < array.Length; i++)
				{
					VJRoomCardUnit roomCardUnit = array[i];
					if (roomCardUnit.HaveOwener && roomCardUnit.ChairNumber == playerData.chairNumber && card_order == roomCardUnit.Order)
					{
						if (!roomCardUnit.HaveData)
						{
							roomCardUnit.SetCard(current, this.GetSprite(current.Name), false, false);
							card_order++;
							break;
						}
						card_order++;
						break;
					}
				}
			}
			this.UpdateCardData(playerData);
			this.AddScoreCard(playerData.scoreCard);
		}
	}

	/// <summary>
	/// Only acts while the player is seated, i.e. MyChairNumber is not 0; the result is shown with
	/// no delay once handCard reports the score.
	/// </summary>
	public void OpenMyCard()
	{
		if (this.myChairManager.MyChairNumber != 0)
		{
			this.handCard.OpenCard(this.GetScoreCard(this.myChairManager.MyChairNumber), delegate(ScoreCard sc)
			{
				this.myChairManager.ShowResult(sc, 0f);
			});
		}
	}

	public void BackToDesk()
	{
		VJRoomCardUnit[] array = this.cards;
		for (int i = 0; i < array.Length; i++)
		{
			VJRoomCardUnit cardUnit = array[i];
			cardUnit.MoveBack(this.uiCard, this.cardManager.desk_obj.transform);
		}
	}

	/// <summary>
	/// Builds a chair-2 player with two cards and runs the first round, so SetMyCard finds the
	/// units that were just given orders 1 and 2.
	/// </summary>
	public void TestDraw()
	{
		List<PlayerData> list = new List<PlayerData>();
		PlayerData playerData = new PlayerData();
		playerData.uid = 1;
		playerData.name = "bot1";
		playerData.buyin = 11000;
		playerData.isDealer = true;
		playerData.chairNumber = 2;
		playerData.isDealer = true;
		playerData.card_length = 2;
		playerData.scoreCard = new ScoreCard();
		playerData.scoreCard.chairNumber = playerData.chairNumber;
		playerData.scoreCard.scorePoint = 8;
		playerData.scoreCard.suitPoint = 2;
		playerData.scoreCard.doubleReward = 2;
		playerData.scoreCard.type = CardManager.GetCardResultType(1);
		playerData.scoreCard.name = CardManager.GetScoreCardName(playerData.scoreCard);
		playerData.cards = new List<Card>();
		Card item = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
		playerData.cards.Add(item);
		item = new Card(10, CardManager.GetCardName(10, 1), CardManager.GetCardPoint(10), 2);
		playerData.cards.Add(item);
		this.DrawFirstRound(playerData, true);
		this.SetMyCard(playerData);
	}

	/// <summary>
	/// Meant to follow TestDraw: DrawSecondRound only sets up unit 2, and SetMyCard reaches order 3
	/// only when the units for orders 1 and 2 are already owned.
	/// </summary>
	public void TestSecondDraw()
	{
		List<PlayerData> list = new List<PlayerData>();
		PlayerData playerData = new PlayerData();
		playerData.uid = 1;
		playerData.name = "bot1";
		playerData.buyin = 11000;
		playerData.isDealer = true;
		playerData.chairNumber = 2;
		playerData.isDealer = true;
		playerData.card_length = 2;
		playerData.scoreCard = new ScoreCard();
		playerData.scoreCard.chairNumber = playerData.chairNumber;
		playerData.scoreCard.scorePoint = 8;
		playerData.scoreCard.suitPoint = 2;
		playerData.scoreCard.doubleReward = 2;
		playerData.scoreCard.type = CardManager.GetCardResultType(1);
		playerData.scoreCard.name = CardManager.GetScoreCardName(playerData.scoreCard);
		playerData.cards = new List<Card>();
		Card item = new Card(8, CardManager.GetCardName(8, 1), CardManager.GetCardPoint(8), 1);
		playerData.cards.Add(item);
		item = new Card(10, CardManager.GetCardName(10, 1), CardManager.GetCardPoint(10), 2);
		playerData.cards.Add(item);
		item = new Card(10, CardManager.GetCardName(10, 2), CardManager.GetCardPoint(10), 3);
		playerData.cards.Add(item);
		this.DrawSecondRound(playerData, true);
		this.SetMyCard(playerData);
	}

	public void TestOpenCard()
	{
		this.OpenMyCard();
	}
}
