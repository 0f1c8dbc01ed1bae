/*
 * Manages a pool of card objects for a card table: it builds the pool once, deals cards from it to
 * hands and seats, fills in card faces, reveals hands and sends the cards back to the desk. Awake
 * creates three cards per chair. The dealing methods take cards from the pool in order through the
 * m_currentIndexCard cursor, which DrawFirstRound, UpdateCardOnHands, ChangePositionCard and
 * BackToDesk reset and DrawSecondCard advances. The usual order is a first-round deal, then
 * optional third cards, then face assignment and reveal, then BackToDesk. Hands are found in
 * handsCard from the chair manager's chair pointer minus one; the dealer's cards go under the
 * dealer seat, and other chairs use chairUnits[chairNumber - 2]. The isDrawing and isChanging
 * flags coordinate the deal animations with repositioning.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VJCardManager : CardManagerBase
{
    /// <summary>
    /// Looked up in Awake with FindObjectOfType when not already set. Every method here
    /// dereferences it, so a scene without a VJChairManager fails in Awake.
    /// </summary>
    VJGameplayManager gamePlayManager;
    VJChairManager chairManager;

    protected List<VJRoomCardUnit> cardUnits = new List<VJRoomCardUnit>();

    /// <summary>
    /// Pool cursor holding the index in cardUnits of the next card to deal. It is reset to 0 by the
    /// full-deal, redraw and BackToDesk paths and advanced once for each card dealt.
    /// </summary>
    int m_currentIndexCard = 0;
    int m_indexCardParent = 5;
    /// <summary>
    /// Number of cards per hand that the pool is sized for; for example, MaximumChair 6 makes Awake
    /// build 18 cards.
    /// </summary>
    int maxCardPerHand = 3;

    protected override void Awake()
    {
        base.Awake();
        if (chairManager == null)
        {
            chairManager = FindObjectOfType<VJChairManager>();
        }
        // Names are 1-based and run across all chairs, so with three cards per chair the second
        // chair's cards are named VJRoomCard4 to VJRoomCard6.
        int currentIndex = 1;
        for (int i = 0; i < chairManager.MaximumChair; i++)
        {
            for (int j = 0; j < maxCardPerHand; j++)
            {
                
                // Each card is spawned at the desk position and then reparented under uiCard with
                // worldPositionStays false, so that spawn position is kept as its local offset
                // under uiCard.
                GameObject card = GameObject.Instantiate(cardPrefab, desk_obj.transform.position, Quaternion.identity);
                card.name = "VJRoomCard"+currentIndex; 
                card.transform.SetParent(uiCard.transform, false);
                VJRoomCardUnit cardUnit = card.GetComponent<VJRoomCardUnit>();
                cardUnit.SetSpriteBackcard(GetSprite("back_card"));
                cardUnits.Add(card.GetComponent<VJRoomCardUnit>());
                currentIndex ++;
            }
        }
        
    }

    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// While a deal is animating, each frame finds the first card still moving and returns early,
    /// which keeps isDrawing set; isDrawing is cleared only when no card is moving. If isChanging
    /// is set, that first moving card is stopped and hidden, so moving cards are cut off one per
    /// frame.
    /// </summary>
    private void Update()
    {
        if (isDrawing)
        {
            foreach (VJRoomCardUnit vJRoomCardUnit in cardUnits)
            {
                if (vJRoomCardUnit.IsMoving)
                {
                    if (isChanging)
                    {
                        vJRoomCardUnit.StopMove();
                        vJRoomCardUnit.Hide();
                    }
                    return;
                }
                
            }
            isDrawing = false;
        }
    }

    /// <summary>
    /// Lays out every card from playerCards at once. All units and hands are cleared first so that
    /// no card keeps an old owner, and cards are then taken from the pool in player order without
    /// regard to earlier deals.
    /// </summary>
    public void ChangePositionCard()
    {
        
        float timeForCardMove = 1.2f;
        float timeForAddEvent = 0.5f;
        int cardUnitsIndex = 0;
        int index = 0;
        int chairPointer = 0;
        m_currentIndexCard = 0;
        isChanging = true;

        desk_obj.SetActive(false);
        foreach (VJRoomCardUnit item in cardUnits)
        {
            item.Clear();
        }
        foreach (HandCard item in handsCard)
        {
            item.ResetCard();
        }
        foreach (PlayerData playerData in playerCards)
        {
            // A chair pointer of 0 is mapped to 1, so that chair uses hand 0. For example, chair 3
            // with pointer 2 uses hand 1 and chairUnits[1].
            chairPointer = chairManager.GetChairPointer(playerData.chairNumber);
            if (chairPointer == 0)
            {
                chairPointer = 1;
            }
            int handsIndex = chairPointer - 1;
            int chainIndex = playerData.chairNumber-2;
            handsCard[handsIndex].chairNumber = playerData.chairNumber;
            handsCard[handsIndex].qty = playerData.card_length;
            for (int i = 0; i < playerData.card_length; i++)
            {
                m_indexCardParent = 0;
                handsCard[handsIndex].SetCard(cardUnits[cardUnitsIndex]);
                cardUnits[cardUnitsIndex].StopMove();
                if (playerData.chairNumber == chairManager.DealerChairNumber)
                {
                    cardUnits[cardUnitsIndex].transform.SetParent(chairManager.vjSeat.cardUnitContent);
                    // A sibling index equal to childCount places the card last under the dealer
                    // seat, the same result SetAsLastSibling gives in the other branch.
                    cardUnits[cardUnitsIndex].transform.SetSiblingIndex(chairManager.vjSeat.cardUnitContent.childCount);
                    cardUnits[cardUnitsIndex].SetData(playerData.chairNumber, i + 1, handsCard[handsIndex], timeForCardMove, true, true);
                }
                else
                {
                    cardUnits[cardUnitsIndex].transform.SetParent(chairManager.chairUnits[chainIndex].cardGroupContent.transform);
                    cardUnits[cardUnitsIndex].transform.SetAsLastSibling();
                    cardUnits[cardUnitsIndex].SetData(playerData.chairNumber, i + 1, handsCard[handsIndex], timeForCardMove, false, true);
                }
                // Face data is applied only when the player has a card list, and that list must
                // then hold at least card_length entries because it is indexed by i.
                if (playerData.cards != null && playerData.cards.Count > 0)
                {
                    cardUnits[cardUnitsIndex].SetCard(playerData.cards[i], GetSprite(playerData.cards[i].Name),true,true);
                    chairManager.ShowScore(playerData.chairNumber, timeForCardMove);
                    chairManager.ShowResult(GetScoreCard(playerData.chairNumber), timeForAddEvent);
                }
                cardUnits[cardUnitsIndex].ChangePosition();
                cardUnits[cardUnitsIndex].Display();
                cardUnits[cardUnitsIndex].PopupCard();
                cardUnitsIndex++;
                m_currentIndexCard++;
            }
        }

        // Both flags end cleared, so Update does nothing further once this synchronous layout
        // finishes.
        isDrawing = false;
        isChanging = false;
    }


    /// <summary>
    /// Places every hand in its current state with zero move delay, dealing from pool index 0 with
    /// the dealer handled last. All collected results are then shown in one ShowResult call.
    /// </summary>
    public void UpdateCardOnHands(List<PlayerData> playerDataList)
    {
        List<PlayerData> playerCardOrder = new List<PlayerData>();
        // dealer starts as a new PlayerData, so an empty entry is still appended at the end when
        // no player sits at the dealer chair.
        PlayerData dealer = new PlayerData();
        List<VJRoomChair> roomChairs = new List<VJRoomChair>();
        List<ScoreCard> cardResults = new List<ScoreCard>();
        int orderGibSung = 0;
        int indexArrayCard = 0;
        int chairPointer = 0;
        int handsIndex = 0;
        m_currentIndexCard = 0;
        roomChairs = chairManager.GetChairsSitting();
        if (roomChairs == null) { return; }
        for (int i = 0; i < playerDataList.Count; i++)
        {
            if (chairManager.DealerChairNumber == playerDataList[i].chairNumber)
            {
                dealer = playerDataList[i];
            }
            else
            {
                playerCardOrder.Add(playerDataList[i]);
            }
        }
        playerCardOrder.Add(dealer);

        foreach (PlayerData playerData in playerCardOrder)
        {

            for (int i = 0; i < playerData.card_length; i++)
            {
                orderGibSung = (i + 1);
                if (chairManager.DealerChairNumber == playerData.chairNumber)
                {
                    handsIndex = 0;
                }
                else
                {
                    // A non-dealer with no valid chair pointer skips this card without using a
                    // pool card, so the cards that follow move down in the pool.
                    chairPointer = chairManager.GetChairPointer(playerData.chairNumber);
                    if (chairPointer - 1 >= 0)
                    {
                        handsIndex = chairPointer - 1;
                    }
                    else
                    {
                        continue;
                    }

                }
                handsCard[handsIndex].chairNumber = playerData.chairNumber;
                handsCard[handsIndex].qty = playerData.card_length;
                handsCard[handsIndex].SetCard(cardUnits[indexArrayCard]);
                // The body runs only when iHand == handsIndex, so each card is placed once.
                for (int iHand = 0; iHand < handsCard.Length; iHand++)
                {
                    if (iHand == handsIndex)
                    {
                        if (chairManager.DealerChairNumber == playerData.chairNumber)
                        {
                            cardUnits[indexArrayCard].transform.SetParent(chairManager.vjSeat.cardUnitContent);
                        }
                        else
                        {
                            cardUnits[indexArrayCard].transform.SetParent(chairManager.chairUnits[playerData.chairNumber-2].cardGroupContent.transform);
                        }
                        cardUnits[indexArrayCard].transform.SetAsLastSibling();
                        cardUnits[indexArrayCard].StopMove();
                        cardUnits[indexArrayCard].SetData(playerData.chairNumber, orderGibSung, handsCard[handsIndex],0.0f,false,true);

                        if (playerData.cards != null)
                        {
                            cardUnits[indexArrayCard].SetCard(playerData.cards[i], GetSprite(playerData.cards[i].Name), true, true);
                        }
                        cardUnits[indexArrayCard].Display();
                        cardUnits[indexArrayCard].ChangePosition();
                        indexArrayCard++;
                        m_currentIndexCard++;
                    }
                }
            }
            // Scores are recorded for a player only when their cards are known, and the results
            // are shown together after the loop.
            if (playerData.cards != null)
            {
                AddScoreCard(playerData.scoreCard);
                UpdateCardData(playerData);
                cardResults.Add(playerData.scoreCard);
            }
            
        }
        chairManager.ShowResult(cardResults);
        isDrawing = false;
    }


    /// <summary>
    /// Deals two cards to each player in turn, first the non-dealers in list order and then the
    /// dealer, with each card's start delay 0.1 s longer than the last. For example, with three
    /// players the delays are 0, 0.1 and 0.2 in round one and 0.3, 0.4 and 0.5 in round two.
    /// </summary>
    public void DrawFirstRound(List<PlayerData> playerDataList)
    {
        List<PlayerData> playerCardOrder = new List<PlayerData>();
        PlayerData dealer = null;
        List<VJRoomChair> roomChairs = new List<VJRoomChair>();
        int indexCardOnHands = 0;
        int handsIndex = 0;
        int round = 2;
        int chairPointer = 0;
        float timeForCardMove = 0.1f;
        float timeToAwakeRound = 0.0f;
        m_currentIndexCard = 0;
        roomChairs = chairManager.GetChairsSitting();

        if (handsCard == null || handsCard.Length <= 0) { return; }
        if (roomChairs == null) { return; }
        for (int x = 0; x < playerDataList.Count; x++)
        {
            if (chairManager.DealerChairNumber != playerDataList[x].chairNumber)
            {
                playerCardOrder.Add(playerDataList[x]);
            }
            else
            {
                // The new PlayerData is replaced at once. dealer stays null when no entry sits at
                // the dealer chair, and then no dealer hand is dealt.
                dealer = new PlayerData();
                dealer = playerDataList[x];
                continue;
            }
        }
        if (dealer != null)
        {
            playerCardOrder.Add(dealer);
        }
        // isDrawing stays set until Update sees that every card has stopped moving.
        isDrawing = true;
        foreach (HandCard item in handsCard)
        {
            item.ResetCard();
        }
        for (int i = 0; i < round; i++)
        {
            foreach (PlayerData playerData in playerCardOrder)
            {
                // While isChanging is set no cards are dealt, but UpdateCardData still runs for
                // each player.
                if (!isChanging)
                {
                    if (chairManager.DealerChairNumber == playerData.chairNumber)
                    {
                        handsIndex = 0;
                    }
                    else
                    {
                        chairPointer = chairManager.GetChairPointer(playerData.chairNumber);
                        handsIndex = chairPointer - 1;
                    }
                    // An out-of-range hand index ends the whole deal and leaves the cards already
                    // dealt where they are.
                    if (handsIndex < 0 || handsCard.Length <= handsIndex)
                    {
                        return;
                    }
                    handsCard[handsIndex].chairNumber = playerData.chairNumber;
                    handsCard[handsIndex].qty = 2;
                    // Each card starts on the desk, rotated 180 degrees, before MoveCard animates
                    // it to its hand.
                    cardUnits[indexCardOnHands].transform.position = desk_obj.transform.position;
                    cardUnits[indexCardOnHands].transform.eulerAngles = new Vector3(0, 0, 180);
                    int cardNth = i + 1;
                    if (chairManager.DealerChairNumber == playerData.chairNumber)
                    {
                        cardUnits[indexCardOnHands].SetData(playerData.chairNumber, cardNth, handsCard[handsIndex], timeToAwakeRound, true, true);
                    }
                    else
                    {
                        cardUnits[indexCardOnHands].SetData(playerData.chairNumber, cardNth, handsCard[handsIndex], timeToAwakeRound, false, true);
                    }

                    cardUnits[indexCardOnHands].Display();
                    cardUnits[indexCardOnHands].MoveCard();
                    if (chairManager.DealerChairNumber == playerData.chairNumber)
                    {
                        cardUnits[indexCardOnHands].transform.SetParent(chairManager.vjSeat.cardUnitContent);
                    }
                    else
                    {
                        cardUnits[indexCardOnHands].transform.SetParent(chairManager.chairUnits[playerData.chairNumber - 2].cardGroupContent.transform);
                    }
                    cardUnits[indexCardOnHands].transform.SetAsLastSibling();
                    handsCard[handsIndex].SetCard(cardUnits[indexCardOnHands]);

                    timeToAwakeRound += timeForCardMove;

                    // Pool indices follow the deal order, so with n players round one uses cards 0
                    // to n-1 and round two uses n to 2n-1, which leaves the cursor at 2n for
                    // DrawSecondCard.
                    indexCardOnHands++;
                    m_currentIndexCard++;
                }
                UpdateCardData(playerData);
            }
        }
    }

    /// <summary>
    /// Deals a third card to one player from the pool cursor. CheckHaveCard makes a repeated call
    /// for the same chair return before anything changes.
    /// </summary>
    public void DrawSecondCard(PlayerData playerData)
    {
        PlayerData dealer = new PlayerData();
        List<VJRoomChair> roomChairs = new List<VJRoomChair>();
        int cardNth = 3;
        int handsIndex = 0;
        int chairPointer = 0;
        float timeForCardMove = 0.2f;
        roomChairs = chairManager.GetChairsSitting();
        if (roomChairs == null) { return; }
        if(CheckHaveCard(playerData.chairNumber, cardNth)) { return; }
        isDrawing = true;
        if (!isChanging)
        {
            chairPointer = chairManager.GetChairPointer(playerData.chairNumber);
            if (chairManager.DealerChairNumber == playerData.chairNumber)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_card deal opponent");
                handsIndex = 0;
            }
            else
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_card deal opponent");
                chairPointer = chairManager.GetChairPointer(playerData.chairNumber);
                handsIndex = chairPointer - 1;
            }
            handsCard[handsIndex].chairNumber = playerData.chairNumber;
            handsCard[handsIndex].qty = 3;
            // The hand is marked as holding three cards and onReplacement is set before the card
            // is attached to it.
            handsCard[handsIndex].onReplacement = true;
            cardUnits[m_currentIndexCard].transform.position = desk_obj.transform.position;
            cardUnits[m_currentIndexCard].transform.eulerAngles = new Vector3(0, 0, 180);
            cardUnits[m_currentIndexCard].transform.GetChild(0).gameObject.SetActive(true);
            if (chairManager.DealerChairNumber == playerData.chairNumber)
            {
                cardUnits[m_currentIndexCard].SetData(playerData.chairNumber, cardNth, handsCard[handsIndex],timeForCardMove,true,true);
            }
            else
            {
                cardUnits[m_currentIndexCard].SetData(playerData.chairNumber, cardNth, handsCard[handsIndex], timeForCardMove, false, true);
            }
            cardUnits[m_currentIndexCard].MoveCard();
            if (chairManager.DealerChairNumber == playerData.chairNumber)
            {
                cardUnits[m_currentIndexCard].transform.SetParent(chairManager.vjSeat.cardUnitContent);
            }
            else
            {
                cardUnits[m_currentIndexCard].transform.SetParent(chairManager.chairUnits[playerData.chairNumber-2].cardGroupContent.transform);
            }
            cardUnits[m_currentIndexCard].transform.SetAsLastSibling();
            handsCard[handsIndex].SetCard(cardUnits[m_currentIndexCard]);
        }
        // The cursor advances even when isChanging skipped the deal, so that pool card is left
        // unused.
        m_currentIndexCard++;
        UpdateCardData(playerData);
    }

    /// <summary>
    /// A chair number of 0 means the local player has no seat, and then nothing is revealed.
    /// Otherwise each hand on the local chair opens with that chair's stored score and passes the
    /// result to the chair manager through the callback.
    /// </summary>
    public void OpenMyCard()
    {
        if (chairManager.MyChairNumber != 0)
        {
            foreach (var item in handsCard)
            {
                if (chairManager.MyChairNumber == item.chairNumber)
                {
                    item.OpenCard(GetScoreCard(chairManager.MyChairNumber), (ScoreCard scoreCard) => {
                        chairManager.ShowResult(scoreCard);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Reveals early only the hands whose score is POKEIGHT or POKNINE. Other hands and players
    /// without a score stay closed, and nothing opens while isChanging is set.
    /// </summary>
    public void OpenPlayersPokCard(List<PlayerData> playerDatasList)
    {
        if (!isChanging)
        {
            foreach (PlayerData playerData in playerDatasList)
            {
                foreach (HandCard item in handsCard)
                {
                    if (item.chairNumber == playerData.chairNumber && playerData.scoreCard != null)
                    {
                        if (playerData.scoreCard.type == CardResultType.POKEIGHT || playerData.scoreCard.type == CardResultType.POKNINE)
                        {
                            item.OpenCard(playerData.scoreCard, (ScoreCard scoreCard) => {
                                chairManager.ShowResult(scoreCard);
                            });
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens every hand that has a matching entry in scoreCards. The pick-up sound plays once per
    /// call, on the first match.
    /// </summary>
    public void OpenAllCard()
    {
        bool isPlaySound = false;
        if (!isChanging)
        {
            foreach (var hand in handsCard)
            {
                foreach (var card in scoreCards)
                {
                    if (hand.chairNumber == card.chairNumber)
                    {
                        if (!isPlaySound)
                        {
                            FENRARIXSoundManager.Instance.PlaySFX("SFX_card pick up");
                            isPlaySound = true;
                        }
                        hand.OpenCard(card, (ScoreCard scoreCard) => {
                            chairManager.ShowResult(scoreCard);
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sends the cards back to the desk with an animation. Clearing playerCards and the cursor lets
    /// the next deal reuse the pool from index 0.
    /// </summary>
    public void BackToDesk()
    {
        foreach (var item in cardUnits)
        {
            item.MoveBack(uiCard, desk_obj.transform);
        }
        playerCards.Clear();
        m_currentIndexCard = 0;
    }

    /// <summary>
    /// Unlike BackToDesk, this leaves the cursor and playerCards unchanged.
    /// </summary>
    public void HideAllCard()
    {
        foreach (VJRoomCardUnit vJRoomCardUnit in cardUnits)
        {
            vJRoomCardUnit.Hide();
            vJRoomCardUnit.Clear();
        }
    }

    /// <summary>
    /// Puts faces on cards that are already dealt by matching each player's cards to that chair's
    /// units by order, so the k-th card goes to the unit with Order k. A unit that already has data
    /// keeps it but still uses up its order: with cards A, B and C and order 1 already filled, B
    /// goes to order 2 and C to order 3. If no unit has the wanted order, the order does not
    /// advance and the next card tries it again.
    /// </summary>
    public void SetPlayersCard(List<PlayerData> playerDataList)
    {
        int orderCard = 1;
        int chairPointer = 0;
        int handsIndex = 0 - 1;
        foreach (PlayerData playerData in playerDataList)
        {
            if (playerData.cards != null)
            {
                orderCard = 1;
                if (chairManager.DealerChairNumber == playerData.chairNumber)
                {
                    handsIndex = 0;
                }
                else
                {
                    chairPointer = chairManager.GetChairPointer(playerData.chairNumber);
                    handsIndex = chairPointer - 1;
                }
                // An invalid hand index stops processing, so players later in the list get no
                // faces.
                if (handsIndex < 0 || handsCard.Length <= handsIndex)
                {
                    return;
                }
                handsCard[handsIndex].chairNumber = playerData.chairNumber;

                foreach (Card card in playerData.cards)
                {
                    foreach (VJRoomCardUnit cardUnit in cardUnits)
                    {
                        if (cardUnit.HaveOwener)
                        {
                            if (cardUnit.ChairNumber == playerData.chairNumber && orderCard == cardUnit.Order)
                            {
                                if (!cardUnit.HaveData)
                                {
                                    cardUnit.SetCard(card, GetSprite(card.Name));
                                    orderCard++;
                                    break;
                                }

                                orderCard++;
                                break;
                            }
                        }
                    }
                }
                AddScoreCard(playerData.scoreCard);
                UpdateCardData(playerData);
            }
        }
    }

    /// <summary>
    /// This works like SetPlayersCard for one player; a chair with no hand index is skipped.
    /// </summary>
    public void SetMyCard(PlayerData playerData)
    {
        int orderCard = 1;
        int chairPointer = 0;
        int handsIndex = 0;
        if (playerData.cards != null)
        {
            if (chairManager.DealerChairNumber == playerData.chairNumber)
            {
                handsIndex = 0;
            }
            else
            {
                chairPointer = chairManager.GetChairPointer(playerData.chairNumber);
                handsIndex = chairPointer - 1;
            }
            // An out-of-range index returns before any card or score changes.
            if (handsIndex < 0 || handsCard.Length <= handsIndex)
            {
                return;
            }
            handsCard[handsIndex].chairNumber = playerData.chairNumber;
            foreach (Card card in playerData.cards)
            {
                foreach (VJRoomCardUnit cardUnit in cardUnits)
                {
                    if (cardUnit.HaveOwener)
                    {
                        if (cardUnit.ChairNumber == playerData.chairNumber && orderCard == cardUnit.Order)
                        {
                            if (!cardUnit.HaveData)
                            {
                                cardUnit.SetCard(card, GetSprite(card.Name));
                                orderCard++;
                                break;
                            }

                            orderCard++;
                            break;
                        }
                    }
                }
            }
            UpdateCardData(playerData);
            AddScoreCard(playerData.scoreCard);
        }
    }


    /// <summary>
    /// Searches the whole pool linearly. Only units that have an owner count, and they must match
    /// both the chair and the 1-based order.
    /// </summary>
    public bool CheckHaveCard(int chairNumber, int orderIndex)
    {
        foreach (VJRoomCardUnit cardUnit in cardUnits)
        {
            if (cardUnit.HaveOwener)
            {
                if (cardUnit.ChairNumber == chairNumber && orderIndex == cardUnit.Order)
                {
                    return true;
                }
            }
        }
        return false;
    }
}    
