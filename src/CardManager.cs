/*
 * Manages the table's playing cards: it builds a fixed pool of three card units per chair at
 * startup, deals them from the desk to seated chairs, lays them out again after chairs move, puts
 * faces on them and opens hands with their score results. Units are taken from the pool in order
 * through a running index, m_currentIndexCard, which the deal, layout and return-to-desk methods
 * reset to 0 and DrawSecondCard continues from. The isDrawing and isChanging flags are shared with
 * Update: while chairs move, dealing and opening skip their work, and Update clears isDrawing once
 * no unit is still moving. Chairs are located through 1-based pointers from the chair manager, and
 * a pointer of 0 stops or skips the work for that player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;
using DG.Tweening;
using Random = UnityEngine.Random;
using Sirenix.OdinInspector;

public class CardManager : CardManagerBase
{
    [HeaderAttribute("TRANSFORM")]
    public Transform vjCamContent;

    private GamePlayManager gamePlayManager;
    private ChairManager chairManager;

    /// <summary>
    /// Pool of card units built in Awake, three per chair; every dealing method indexes into it by
    /// position, so a round has at most MaximumChair * 3 units to use.
    /// </summary>
    private List<CardUnit> cardUnits = new List<CardUnit>();

    private int m_card_mode,m_indexCardParent=5;
    /// <summary>
    /// Index of the next unused unit in cardUnits; reset to 0 by UpdateCardOnHands,
    /// ChangePositionCard, DrawFirstRound and BackToDesk, and advanced once per card placed.
    /// </summary>
    private int m_currentIndexCard;

    protected override void Awake()
    {
        base.Awake();
        // Managers are looked up by type in the scene only when not already set; the pool below
        // reads MaximumChair, so a chair manager must be found here.
        if (gamePlayManager == null)
        {
            
            gamePlayManager = GameObject.FindObjectOfType<GamePlayManager>();
        }

        if (chairManager == null)
        {
            chairManager = GameObject.FindObjectOfType<ChairManager>();
        }

        // The desk stays hidden until ShowDesk pops it up at the dealer's seat.
        desk_obj.SetActive(false);

        desk = new Desk();
        // Sprites are loaded by card name from Resources under GamePlay/Card, and the last slot is
        // then loaded again from back_card, so it ends up holding the back sprite.
        if (cardsSprite == null)
        {
            cardsSprite = new Sprite[desk.cardsName.Count];
            for (var i = 0; i < desk.cardsName.Count; i++)
            {
                cardsSprite[i] = Resources.Load<Sprite>("GamePlay/Card/" + desk.cardsName[i]);
            }
            cardsSprite[desk.cardsName.Count - 1] = Resources.Load<Sprite>("GamePlay/Card/back_card");
        }


        // Builds the pool: with a MaximumChair of 6 this creates 18 units named Card1 to Card18,
        // each parented under uiCard without keeping its world position and showing the back
        // sprite.
        int index_card = 1;
        for (int i = 0; i < chairManager.MaximumChair; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                GameObject card = (GameObject)Instantiate(cardPrefab, desk_obj.transform.position, Quaternion.identity);
                card.name = "Card" + index_card;
                card.transform.SetParent(uiCard.transform, false);
                CardUnit cardUnit = card.GetComponent<CardUnit>();
                cardUnit.SetSpriteBackcard(GetSprite("back_card"));

                cardUnits.Add(card.GetComponent<CardUnit>());
                index_card++;
            }
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {

        // With one or no seated players the desk is hidden every frame, whatever dealing is doing.
        if (chairManager.GetSittingCount() <= 1)
        {
            if (desk_obj.activeSelf)
            {
                desk_obj.SetActive(false);
            }
        }

        // isDrawing stays true while any unit is still moving; the loop returns at the first
        // moving unit, so during a layout change moving units are stopped and hidden one per
        // frame, and isDrawing is cleared only when none remain.
        if (isDrawing)
        {
            foreach (CardUnit cardUnit in cardUnits)
            {
                if (cardUnit.IsMoving)
                {
                    if (isChanging) {
                        cardUnit.StopMove();
                        cardUnit.Hide();
                    }
                    return;
                }
            }
            isDrawing = false;
        }
    }

    /// <summary>
    /// True when some owned unit sits at this chair with the given order; orders 1 and 2 come from
    /// the first round and 3 from DrawSecondCard.
    /// </summary>
    public bool CheckHaveCard(int chairNumber, int orderIndex)
    {
        foreach (CardUnit cardUnit in cardUnits)
        {
            if (cardUnit.HaveOwener && cardUnit.ChairNumber == chairNumber && orderIndex == cardUnit.Order)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsDeskShow()
    {
        if (desk_obj.activeSelf)
        {
            return true;
        }
        return false;
    }

    private void PopupDesk()
    {
        // Scale is set back to one first because iTween.ScaleFrom animates from the given x and y
        // (0 here) up to the current scale over 0.1 seconds.
        desk_obj.transform.localScale = Vector3.one;
        desk_obj.SetActive(true);
        Hashtable argPopUp = new Hashtable();
        argPopUp.Add("x", 0);
        argPopUp.Add("y", 0);
        argPopUp.Add("easeType", iTween.EaseType.linear);
        argPopUp.Add("time", 0.1);
        argPopUp.Add("islocal", true);
        iTween.ScaleFrom(desk_obj.gameObject, argPopUp);
        // Removes itself from the move-complete callbacks, so when ShowDesk deferred it, it runs
        // once rather than after every later move.
        chairManager.RemoveMoveSuccessCallaback(PopupDesk);
    }

    
    /// <summary>
    /// positionChairNumber is 1-based: 3 places the desk at desksPosition[2], while 0 or a number
    /// past the array moves and shows nothing. The pop-up waits for chair movement to finish
    /// through a callback when needed.
    /// </summary>
    public void ShowDesk(int positionChairNumber) {
        for (int i = 0; i < desksPosition.Length; i++)
        {
            if (i + 1 == positionChairNumber)
            {
                desk_obj.transform.position = desksPosition[i].position;
                if (chairManager.isMoveSuccess())
                {
                    PopupDesk();
                }
                else
                {
                    chairManager.AddMoveSuccessCallaback(PopupDesk);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Places every player's cards straight into their chair groups without a deal animation, then
    /// shows the results.
    /// </summary>
    public void UpdateCardOnHands(List<PlayerData> playerDataList)
    {
        List<PlayerData> nPlayerDataList =  new List<PlayerData>();
        PlayerData dealerPlayerData = new PlayerData();
        List<Chair> chairsMember = new List<Chair>();
        List<ScoreCard> scoreCards = new List<ScoreCard>();
        int chair_pointer = 0;
        int cardIndex = 0;
        int currentCardPointer = 0, currentCardUnitPointer= 0 ;

        m_currentIndexCard = 0;
        chairsMember = chairManager.GetChairsSitting();
        if(chairsMember == null) {
            return;
        }

        // The dealer is moved to the end so its cards take the last units; if no entry matches the
        // dealer chair, the freshly made PlayerData above is added in its place.
        for (int i = 0; i < playerDataList.Count; i++ ){
            if(chairManager.DealerChairNumber == playerDataList[i].chairNumber ) {
                dealerPlayerData = playerDataList[i];
            } else {
                nPlayerDataList.Add(playerDataList[i]);
            }
        }
        nPlayerDataList.Add(dealerPlayerData);

        // Units are used in order from index 0: with two players holding 2 and 3 cards, the first
        // gets units 0–1, the second units 2–4, and m_currentIndexCard ends at 5.
        foreach (PlayerData playerData in nPlayerDataList)
        {
            for (var j = 0; j < playerData.card_length; j++)
            {
                cardIndex = j + 1;
                chair_pointer = chairManager.GetChairPointer(playerData.chairNumber);
                currentCardPointer = chair_pointer - 1;
                // A chair with pointer 0 ends the whole method at once, leaving later players
                // unplaced and no results shown.
                if (chair_pointer == 0)
                {
                    isDrawing = false;
                    return;
                }

                handsCard[currentCardPointer].chairNumber = playerData.chairNumber;
                handsCard[currentCardPointer].qty = playerData.card_length;
                handsCard[currentCardPointer].SetCard(cardUnits[currentCardUnitPointer]);
                // The body runs only when k equals the chair's hand index, so each card is placed
                // once, and only if that index lies within handsCard.
                for (int k = 0; k < handsCard.Length; k++)
                {
                    if (k == chair_pointer - 1)
                    {
                        cardUnits[currentCardUnitPointer].transform.SetParent(chairManager.chairsMember[playerData.chairNumber - 1].chair.cardGroupContent.transform);
                        // A sibling index of childCount keeps the unit at the end of the chair's
                        // card group, so cards sit in the order they are placed.
                        cardUnits[currentCardUnitPointer].transform.SetSiblingIndex(chairManager.chairsMember[playerData.chairNumber - 1].chair.cardGroupContent.transform.childCount);
                        cardUnits[currentCardUnitPointer].StopMove();
                        cardUnits[currentCardUnitPointer].SetData(playerData.chairNumber, cardIndex, handsCard[currentCardPointer], 0, false, m_card_mode);

                        // Faces are set only when the player's cards are known; such players are
                        // also the only ones whose score card is collected below.
                        if (playerData.cards != null)
                        {
                            cardUnits[currentCardUnitPointer].SetCard(playerData.cards[j], GetSprite(playerData.cards[j].Name), true);
                        }
                        cardUnits[currentCardUnitPointer].Display();
                        cardUnits[currentCardUnitPointer].ChangePosition();
                        currentCardUnitPointer++;
                        m_currentIndexCard++;
                    }
                }
            }

            if (playerData.cards != null)
            {
                scoreCards.Add(playerData.scoreCard);
            }

            UpdateCardData(playerData);
        }
        // ShowResult gets the score cards of players whose cards were known.
        chairManager.ShowResult(scoreCards);
        isDrawing = false;
    }

    /// <summary>
    /// Runs in two phases: called while chairs are still moving, it hides the desk and cards, sets
    /// isChanging and registers itself to run again once the move completes; when the move is done
    /// it unregisters itself and lays every hand out afresh from playerCards.
    /// </summary>
    public void ChangePositionCard()
    {
        // กำหนดระยะ card
        float deffX = 0.3f;
        int newIndexCard = 0;
        int value = 0;
        int tmpValue = 0;
        

        m_currentIndexCard = 0;

        if (chairManager.isMoveSuccess())
        {
            chairManager.RemoveMoveSuccessCallaback(ChangePositionCard);
        }
        else
        {
            // isChanging makes Update stop and hide moving units and makes the dealing and opening
            // methods skip their work until the layout below finishes.
            isChanging = true;  
            desk_obj.SetActive(false);
            foreach (CardUnit cardUnit in cardUnits)
            {
                cardUnit.Clear();
            }
            chairManager.AddMoveSuccessCallaback(ChangePositionCard);
            return;
        }

        // The desk follows the dealer chair's current pointer; with no dealer chair it is not
        // repositioned.
        if(chairManager.GetDealerChair() != null) {
            tmpValue = chairManager.GetDealerChair().CurrentChairPointer;
            ShowDesk(tmpValue);
        }
        
        // Hands are reset before reassigning because units are handed out again from index 0.
        foreach (HandCard currentHandCard in handsCard)
        {
            currentHandCard.ResetCard();
        }

        // Card units are reassigned from index 0 in playerCards order, and each card is spaced 0.3
        // apart. A player whose chair pointer is 0 is skipped.
        foreach (PlayerData playerData in playerCards)
        {
            value = chairManager.GetChairPointer(playerData.chairNumber);
            if (value == 0)
            {
                continue;
            }

            int valueIndex = value-1;
            handsCard[valueIndex].chairNumber = playerData.chairNumber;
            handsCard[valueIndex].qty = playerData.card_length;

            for (var k = 0; k < playerData.card_length; k++)
            {
                handsCard[valueIndex].SetCard(cardUnits[newIndexCard]);
                cardUnits[newIndexCard].StopMove();
                cardUnits[newIndexCard].transform.SetParent(chairManager.chairsMember[playerData.chairNumber - 1].chair.cardGroupContent.transform);
                cardUnits[newIndexCard].transform.SetSiblingIndex(chairManager.chairsMember[playerData.chairNumber - 1].chair.cardGroupContent.transform.childCount);
                // The true flag goes only to the local player's chair; every other chair gets
                // false.
                if (playerData.chairNumber == chairManager.MyChairNumber)
                {
                    cardUnits[newIndexCard].SetData(playerData.chairNumber, k + 1, handsCard[valueIndex], deffX, true, m_card_mode);
                }
                else
                {
                    cardUnits[newIndexCard].SetData(playerData.chairNumber, k + 1, handsCard[valueIndex], deffX, false, m_card_mode);
                }
                
                // A face and the chair's score are shown only when the k-th card is known; with 3
                // dealt but 2 known, the third unit gets no card set.
                if (playerData.cards != null &&
                    playerData.cards.Count>k)
                {
                    cardUnits[newIndexCard].SetCard(playerData.cards[k], GetSprite(playerData.cards[k].Name), true);
                    chairManager.ShowScore(playerData.chairNumber, deffX);
                }

                // Each unit is moved into its layout position, shown and popped up, with no deal
                // animation from the desk.
                cardUnits[newIndexCard].ChangePosition();
                cardUnits[newIndexCard].Display();
                cardUnits[newIndexCard].PopupCard();
                newIndexCard++;
                m_currentIndexCard++;
            }
        }
        isDrawing = false;
        isChanging = false;
    }

    /// <summary>
    /// Deals the first two cards round the table in two passes, one card per player per pass with
    /// the dealer last, so for players A and B and dealer D the order is A, B, D, A, B, D on units
    /// 0 to 5.
    /// </summary>
    public void DrawFirstRound(List<PlayerData> playerDataList)
    {
        List<PlayerData> nPlayerDataList = new List<PlayerData>();
        PlayerData dealerPlayerData = new PlayerData();
        List<Chair> chairsMember = new List<Chair>();
        int chair_pointer = 0;
        int currentCardPointer = 0, currentCardUnitPointer = 0 ;
        int orderCard = 0;
        // กำหนดระยะ card
        float deffX = 0.1f, deff = 0.00f;

        m_currentIndexCard = 0;
        chairsMember = chairManager.GetChairsSitting();
        if (chairsMember == null)
        {
            return;
        }

        for (int i = 0; i < playerDataList.Count; i++)
        {
            if (chairManager.DealerChairNumber == playerDataList[i].chairNumber)
            {
                dealerPlayerData = playerDataList[i];
            }
            else
            {
                nPlayerDataList.Add(playerDataList[i]);
            }
        }
        nPlayerDataList.Add(dealerPlayerData);

        // isDrawing is set before dealing and is cleared by Update once every dealt unit has
        // stopped moving, not by this method.
        isDrawing = true;
        foreach (HandCard currentHandCard in handsCard)
        {
            currentHandCard.ResetCard();
        }
        for (int i = 0; i < 2; i++)
        {
            foreach (PlayerData playerData in nPlayerDataList)
            {
                // During a layout change no card is dealt, but the player's data is still updated
                // below.
                if (!isChanging)
                {
                    chair_pointer = chairManager.GetChairPointer(playerData.chairNumber);
                    currentCardPointer = chair_pointer - 1;
                    if (chair_pointer == 0)
                    {
                        isDrawing = false;
                        return;
                    }

                    handsCard[currentCardPointer].chairNumber = playerData.chairNumber;
                    handsCard[currentCardPointer].qty = 2;
                    // Each card starts at the desk, turned 180 degrees on z, before MoveCard sends
                    // it toward its chair.
                    cardUnits[currentCardUnitPointer].transform.position = desk_obj.transform.position;
                    cardUnits[currentCardUnitPointer].transform.eulerAngles = new Vector3(0, 0, 180);
                    orderCard = i + 1;
                    if (chairManager.MyChairNumber == playerData.chairNumber)
                    {
                        cardUnits[currentCardUnitPointer].SetData(playerData.chairNumber, orderCard, handsCard[currentCardPointer], deff, true, m_card_mode);
                    }
                    else
                    {
                        cardUnits[currentCardUnitPointer].SetData(playerData.chairNumber, orderCard, handsCard[currentCardPointer], deff, false, m_card_mode);
                    }
                    cardUnits[currentCardUnitPointer].Display();
                    cardUnits[currentCardUnitPointer].MoveCard();
                    // SetParent with one argument keeps the unit's world position, so reparenting
                    // into the chair's group doesn't pull it off the desk.
                    cardUnits[currentCardUnitPointer].transform.SetParent(chairManager.chairsMember[playerData.chairNumber - 1].chair.cardGroupContent.transform);
                    cardUnits[currentCardUnitPointer].transform.SetSiblingIndex(chairManager.chairsMember[playerData.chairNumber - 1].chair.cardGroupContent.transform.childCount);
                    handsCard[currentCardPointer].SetCard(cardUnits[currentCardUnitPointer]);
        
                    // The fourth SetData argument grows by 0.1 per card dealt: 0 for the first,
                    // 0.1 for the second, up to 0.5 for the sixth.
                    deff += deffX;
                    currentCardUnitPointer++;
                    m_currentIndexCard++;
                }
                UpdateCardData(playerData);
            }
        }
    }

    /// <summary>
    /// Deals the third card (order 3) to one player from the next unused unit, continuing
    /// m_currentIndexCard from the first round: after three players got two cards each it takes
    /// unit 6.
    /// </summary>
    public void DrawSecondCard(PlayerData playerData)
    {
        List<Chair> chairsMember = new List<Chair>();
        int orderCard = 3;
        int chair_pointer = 0;
        int currentCardPointer = 0;

        chairsMember = chairManager.GetChairsSitting();
        if (chairsMember == null)
        {
            return;
        }

        // A chair that already holds an order-3 card is left alone, so a repeated request does not
        // deal twice.
        if (CheckHaveCard(playerData.chairNumber, orderCard))
        {
            return;
        }
        isDrawing = true;

        if (!isChanging)
        {
            chair_pointer = chairManager.GetChairPointer(playerData.chairNumber);
            currentCardPointer = chair_pointer - 1;
            if (chair_pointer == 0)
            {
                isDrawing = false;
                return;
            }

            handsCard[currentCardPointer].chairNumber = playerData.chairNumber;
            handsCard[currentCardPointer].qty = 3;
            handsCard[currentCardPointer].onReplacement = true;
            cardUnits[m_currentIndexCard].transform.position = desk_obj.transform.position;
            cardUnits[m_currentIndexCard].transform.eulerAngles = new Vector3(0, 0, 180);
            cardUnits[m_currentIndexCard].transform.GetChild(0).gameObject.SetActive(true);

            // The local player and opponents get different deal sounds and a different SetData
            // flag; the fourth argument is fixed at 0.2.
            if (chairManager.MyChairNumber == playerData.chairNumber)
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_card deal player");
                cardUnits[m_currentIndexCard].SetData(playerData.chairNumber, orderCard, handsCard[currentCardPointer], 0.2f, true, m_card_mode);
            }
            else
            {
                FENRARIXSoundManager.Instance.PlaySFX("SFX_card deal opponent");
                cardUnits[m_currentIndexCard].SetData(playerData.chairNumber, orderCard, handsCard[currentCardPointer], 0.2f, false, m_card_mode);
            }
            cardUnits[m_currentIndexCard].MoveCard();
            cardUnits[m_currentIndexCard].transform.SetParent(chairManager.chairsMember[playerData.chairNumber - 1].chair.cardGroupContent.transform);
            cardUnits[m_currentIndexCard].transform.SetSiblingIndex(chairManager.chairsMember[playerData.chairNumber - 1].chair.cardGroupContent.transform.childCount);
            handsCard[currentCardPointer].SetCard(cardUnits[m_currentIndexCard]);
        }
        

        UpdateCardData(playerData);
        // The counter advances after the data update, so the next third card takes the following
        // unit.
        m_currentIndexCard++;
    }

    /// <summary>
    /// Puts known faces on units already dealt to this chair without replacing faces already set.
    /// Cards are matched by order: the first card looks for order 1, and cardIndex moves on
    /// whenever a matching unit is found, whether or not it already had data.
    /// </summary>
    public void SetMyCard(PlayerData playerData)
    {
        int cardIndex = 1;
        int chair_pointer = 0;
        if (playerData.cards != null)
        {
            chair_pointer = chairManager.GetChairPointer(playerData.chairNumber);
            if (chair_pointer == 0)
            {
                return;
            }
            int valueIndex = chair_pointer - 1;
            handsCard[valueIndex].chairNumber = playerData.chairNumber;
            foreach (Card card in playerData.cards)
            {
                // If no unit carries the current order, cardIndex does not advance and that card
                // gets no unit; with three cards but only orders 1 and 2 dealt, the third card
                // finds none.
                foreach (CardUnit cardUnit in cardUnits)
                {
                    if (cardUnit.HaveOwener && cardUnit.ChairNumber == playerData.chairNumber && cardIndex == cardUnit.Order)
                    {
                        
                        if (!cardUnit.HaveData)
                        {
                            chair_pointer = chairManager.GetChairPointer(playerData.chairNumber);
                            if (chair_pointer == 0)
                            {
                                return;
                            }
                            // Passes false as the last argument, where the layout methods pass
                            // true.
                            cardUnit.SetCard(card, GetSprite(card.Name), false);
                            cardIndex++;
                            break;
                        }
                        else
                        {
                            cardIndex++;
                            break;
                        }
                    }
                }
            }
            
            // Data and score card are recorded whether or not any unit took a face.
            UpdateCardData(playerData);
            AddScoreCard(playerData.scoreCard);
            
        }
    }

    /// <summary>
    /// Same as SetMyCard, for a list of players. A player whose chair pointer is 0 is skipped.
    /// </summary>
    public void SetPlayersCard( List<PlayerData> playerDataList ) {
        int cardIndex = 1;
        int chair_pointer = 0;

        foreach (PlayerData playerData in playerDataList ){
            if (playerData.cards != null)
            {
                // Order matching restarts at 1 for each player.
                cardIndex = 1;
                chair_pointer = chairManager.GetChairPointer(playerData.chairNumber);
                if (chair_pointer == 0)
                {
                    continue;
                }
                int valueIndex = chair_pointer - 1;
                handsCard[valueIndex].chairNumber = playerData.chairNumber;
                foreach (Card card in playerData.cards)
                {
                    foreach (CardUnit cardUnit in cardUnits)
                    {
                        if (cardUnit.HaveOwener && cardUnit.ChairNumber == playerData.chairNumber && cardIndex == cardUnit.Order)
                        {
                            if (!cardUnit.HaveData)
                            {
                                if (chair_pointer == 0)
                                {
                                    return;
                                }
                                cardUnit.SetCard(card, GetSprite(card.Name), false);
                                cardIndex++;
                                break;
                            }
                            else
                            {
                                cardIndex++;
                                break;
                            }
                        }
                    }
                }
            // Here the score card is added before UpdateCardData, the reverse of SetMyCard.
            AddScoreCard(playerData.scoreCard);
            UpdateCardData(playerData);
            }
        }
    }

    /// <summary>
    /// Opens only the local player's hand, and nothing when MyChairNumber is 0; its score card is
    /// looked up by chair, and the delegate passes the ScoreCard that OpenCard hands back on to
    /// ShowResult.
    /// </summary>
    public void OpenMyHandCard()
    {
        if (chairManager.MyChairNumber != 0)
        {
            foreach (HandCard handCard in handsCard)
            {
                if (chairManager.MyChairNumber == handCard.chairNumber)
                {
                    handCard.OpenCard(GetScoreCard(chairManager.MyChairNumber), delegate (ScoreCard scoreCard) {
                        chairManager.ShowResult(scoreCard);
                    });
                }
            }
        }
    }

    /// <summary>
    /// Skipped entirely during a layout change; otherwise each listed player's hand is opened with
    /// the score card carried in that player's data.
    /// </summary>
    public void OpenPlayersPokCard(List<PlayerData> playerDatasList) {
        if (!isChanging) {
            foreach( PlayerData playerData in playerDatasList ) {
                foreach (HandCard handCard in handsCard ) {
                    if( handCard.chairNumber == playerData.chairNumber ) {
                        handCard.OpenCard(playerData.scoreCard, delegate (ScoreCard scoreCard) {
                            chairManager.ShowResult(scoreCard);
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens each hand that has a collected score card with the same chair number; the pick-up
    /// sound plays at most once per call however many hands open.
    /// </summary>
    public void OpenAllCard()
    {
        bool haveSound = false;
        if (!isChanging && !isChanging)
        {
            foreach (HandCard handCard in handsCard)
            {
                foreach (ScoreCard scoreCard in scoreCards)
                {
                    if (handCard.chairNumber == scoreCard.chairNumber)
                    {
                        if (!haveSound)
                        {
                            FENRARIXSoundManager.Instance.PlaySFX("SFX_card pick up");
                            haveSound = true;
                        }
                        
                        handCard.OpenCard(scoreCard, delegate (ScoreCard sc) {
                            chairManager.ShowResult(sc);
                        });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Clears every unit dealt to this chair, whatever its order.
    /// </summary>
    public void MeDiscard(int chairNumber)
    {
        foreach (CardUnit cardUnit in cardUnits)
        {
            if (chairNumber == cardUnit.ChairNumber)
            {
                cardUnit.Clear();
            }
        }
    }

    public void HideAllCard()
    {
        foreach (CardUnit cardUnit in cardUnits)
        {
            cardUnit.Hide();
        }
    }

    /// <summary>
    /// Sends every unit back to the desk and restarts the unit counter, so the next deal uses the
    /// pool from index 0 again.
    /// </summary>
    public void BackToDesk() {
        foreach (CardUnit cardUnit in cardUnits)
        {
            cardUnit.MoveBack(uiCard.transform, desk_obj.transform);
        }
        m_currentIndexCard = 0;
    }

    /// <summary>
    /// Removes from playerCards each entry whose chair matches any listed player; i-- after
    /// RemoveAt rechecks the index the next entry shifted into, so chairs [2, 2, 5] with chair 2
    /// removed leave [5].
    /// </summary>
    public void ClearPlayerCard( List<PlayerData> playerDataList ) {
        if(playerCards != null && playerCards.Count > 0) {
            foreach( PlayerData playerData in playerDataList ) {
                for( int i = 0; i < playerCards.Count; i++ ) {
                    if(playerCards[i].chairNumber == playerData.chairNumber) {
                        playerCards.RemoveAt(i);
                        i--;
                    }
                }
            }
        }
    }


    /// <summary>
    /// Builds a sprite name from rank and suit: id 11 with suit 4 gives J_S. An id outside 1–13
    /// gives back_card, and a suit outside 1–4 adds no suffix.
    /// </summary>
    public static string GetCardName(int id, int suit)
    {
        string imgName;
        switch (id)
        {
            case 1: imgName = "A"; break;
            case 2: imgName = "2"; break;
            case 3: imgName = "3"; break;
            case 4: imgName = "4"; break;
            case 5: imgName = "5"; break;
            case 6: imgName = "6"; break;
            case 7: imgName = "7"; break;
            case 8: imgName = "8"; break;
            case 9: imgName = "9"; break;
            case 10: imgName = "10"; break;
            case 11: imgName = "J"; break;
            case 12: imgName = "Q"; break;
            case 13: imgName = "K"; break;

            //backcard
            default: imgName = "back_card";  break;
        }

        switch (suit)
        {
            case 1: imgName += "_C"; break;
            case 2: imgName += "_D"; break;
            case 3: imgName += "_H"; break;
            case 4: imgName += "_S"; break;
            case 0:break;
        }
        return imgName;
    }

    /// <summary>
    /// Point value of a rank: 1–9 count as their number, while 10 to 13 and any other id count 0,
    /// so id 7 gives 7 and id 12 gives 0.
    /// </summary>
    public static int GetCardPoint(int id)
    {
        int imgName;
        switch(id)
        {
            case 1: imgName = 1; break;
            case 2: imgName = 2; break;
            case 3: imgName = 3; break;
            case 4: imgName = 4; break;
            case 5: imgName = 5; break;
            case 6: imgName = 6; break;
            case 7: imgName = 7; break;
            case 8: imgName = 8; break;
            case 9: imgName = 9; break;
            case 10: imgName = 0; break;
            case 11: imgName = 0; break;
            case 12: imgName = 0; break;
            case 13: imgName = 0; break;

            //backcard
            default: imgName = 0; break;
        }
        return imgName;
    }

    /// <summary>
    /// Display label for a result; a NORMAL result with 0 points has its own label, and other
    /// NORMAL points and unknown types become the point number followed by a unit word.
    /// </summary>
    public static string GetScoreCardName( ScoreCard scoreCard ) {
        string scoreName = string.Empty;
        switch (scoreCard.type)
        {
            case CardResultType.NORMAL:
                if (scoreCard.scorePoint == 0)
                {
                    scoreName = "แต้มบอด";
                }
                else
                {
                    scoreName = scoreCard.scorePoint + " แต้ม";
                }
                break;
            case CardResultType.STRAIGHT:
                scoreName = "ไพ่เรียง";
                break;
            case CardResultType.ROYAL:
                scoreName = "ไพ่เซียน";
                break;
            case CardResultType.KIND:
                scoreName = "ไพ่ตอง";
                break;
            case CardResultType.POKEIGHT:
                scoreName = "ไพ่ป๊อกแปด";
                break;
            case CardResultType.POKNINE:
                scoreName = "ไพ่ป๊อกเก้า";
                break;
            default:
                scoreName = scoreCard.scorePoint + "แต้ม";
                break;
        }
        return scoreName;
    }

    /// <summary>
    /// Maps codes 1–6 to result types; 0, 7 or any other code falls back to NORMAL.
    /// </summary>
    public static CardResultType GetCardResultType(int type)
    {
        switch (type)
        {
            case 1: return CardResultType.NORMAL;
            case 2: return CardResultType.STRAIGHT;
            case 3: return CardResultType.ROYAL;
            case 4: return CardResultType.KIND;
            case 5: return CardResultType.POKEIGHT;
            case 6: return CardResultType.POKNINE;
            default: return CardResultType.NORMAL;
        }
    }

    
}
