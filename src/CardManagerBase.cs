/*
 * Keeps the card sprites and two per-chair stores for a card game table: score cards and player
 * card data, each keyed by chairNumber. When no sprites are set in the inspector, Awake loads one
 * sprite per card name from Desk plus a card back, and GetSprite later finds them by sprite name.
 * AddScoreCard and UpdateCardData both replace a chair's existing entry or append a new one, so
 * each chair should hold at most one entry. The getters return the first match or null.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class CardManagerBase : FENRARIXBase
{
    [Header("SPRITE")]
    public Sprite[] cardsSprite;
    [Header("OBJECT")]
    public GameObject desk_obj;
    public GameObject uiCard;
    public GameObject cardPrefab;
    public HandCard[] handsCard;


    [Header("TRANSFORM")]
    public Transform[] desksPosition;

    protected Desk desk;
    public bool IsDrawing
    {
        get
        {
            return isDrawing;
        }
    }
    public bool IsChanging
    {
        get
        {
            return isChanging;
        }
    }
    protected bool isDrawing;
    protected bool isChanging;

    protected List<PlayerData> playerCards = new List<PlayerData>();
    protected List<ScoreCard> scoreCards = new List<ScoreCard>();
    protected override void Awake()
    {
        base.Awake();

        desk = new Desk();

        // Sprites set in the inspector win. Otherwise the array gets one slot per card name plus
        // one more, and the card back goes in the last slot, so with 52 names the back sits at
        // index 52.
        if (cardsSprite == null || cardsSprite.Length <= 0)
        {
            cardsSprite = new Sprite[desk.cardsName.Count + 1];
            for (int i = 0; i < desk.cardsName.Count; i++)
            {
                cardsSprite[i] = FENRARIXResourcesManager.Instance.GetSprite("Texture/GamePlay/Card/" + desk.cardsName[i]);
            }
            cardsSprite[desk.cardsName.Count] = FENRARIXResourcesManager.Instance.GetSprite("Texture/GamePlay/Card/back_card");
        }
    }
    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// Scans linearly by sprite name and returns the first match, or null when no sprite has that
    /// name.
    /// </summary>
    public Sprite GetSprite(string name)
    {
        for (int i = 0; i < cardsSprite.Length; i++)
        {
            if (cardsSprite[i].name == name)
            {
                return cardsSprite[i];
            }
        }
        return null;
    }
    public ScoreCard GetScoreCard(int chairNumber)
    {
        if (scoreCards != null && scoreCards.Count > 0)
        {
            foreach (var scoreCard in scoreCards)
            {
                if(chairNumber == scoreCard.chairNumber)
                {
                    return scoreCard;
                }
            }
        }
        return null;
    }
    public List<ScoreCard> GetScoreCards()
    {
        return scoreCards;
    }
    /// <summary>
    /// Upserts by chairNumber: an entry for the same chair is overwritten in place, null slots are
    /// skipped, and a new chair is appended. An empty list is replaced by a new one holding just
    /// this card.
    /// </summary>
    public void AddScoreCard(ScoreCard scoreCard)
    {
        if (scoreCards != null && scoreCards.Count > 0)
        {
            bool wasHave = false;
            for (int i = 0; i < scoreCards.Count; i++)
            {
                if (scoreCards[i] == null)
                {
                    continue;
                }
                if (scoreCard.chairNumber == scoreCards[i].chairNumber)
                {
                    scoreCards[i] = scoreCard;
                    wasHave = true;
                    break;
                }
            }
            if (!wasHave)
            {
                scoreCards.Add(scoreCard);
            }
        }
        else
        {
            scoreCards = new List<ScoreCard>();
            scoreCards.Add(scoreCard);
        }
    }
    /// <summary>
    /// Removes only the first score card with this chair number; an unknown chair leaves the list
    /// as it is.
    /// </summary>
    public void RemoveScoreCard(int chairNumber)
    {
        if (scoreCards != null && scoreCards.Count > 0)
        {
            for (int i = 0; i < scoreCards.Count; i++)
            {
                if (chairNumber == scoreCards[i].chairNumber)
                {
                    scoreCards.RemoveAt(i);
                    i++;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Copies the incoming data into an entry of its own rather than storing the caller's object.
    /// card_length and scoreCard are always overwritten, but the cards list is replaced only when
    /// the incoming list has cards, so a null or empty list keeps the cards already held.
    /// </summary>
    public void UpdateCardData(PlayerData playerData)
    {
        /// Check to update card already existed
        if (playerCards == null)
        {
            playerCards = new List<PlayerData>();
        }
        if (playerCards.Count > 0)
        {
            foreach (var playerCard in playerCards)
            {
                if (playerCard.chairNumber == playerData.chairNumber)
                {
                    playerCard.card_length = playerData.card_length;
                    playerCard.scoreCard = playerData.scoreCard;
                    if (playerData.cards != null && playerData.cards.Count > 0)
                    {
                        playerCard.cards = new List<Card>();
                        for (int i = 0; i < playerData.cards.Count; i++)
                        {
                            playerCard.cards.Add(playerData.cards[i]);
                        }
                    }
                    return;
                }
            }
        }

        /// Add new card
        PlayerData playerCardAdd = new PlayerData();
        playerCardAdd.chairNumber = playerData.chairNumber;
        playerCardAdd.card_length = playerData.card_length;
        playerCardAdd.scoreCard = playerData.scoreCard;
        if (playerData.cards != null && playerData.cards.Count > 0)
        {
            playerCardAdd.cards = new List<Card>();
            foreach (var card in playerData.cards)
            {
                playerCardAdd.cards.Add(card);
            }
        }
        playerCards.Add(playerCardAdd);
    }
    /// <summary>
    /// Applies each entry in order, so a chair listed twice ends with the values of its last entry.
    /// </summary>
    public void UpdateCardData(List<PlayerData> playerDataList)
    {
        foreach (PlayerData playerData in playerDataList)
        {
            UpdateCardData(playerData);
        }
    }
}
