/*
 * Keeps the table's seats in step with the game state: it seats and stands players, rotates every
 * chair so the local player's seat lands on myChairPointerMask, and pushes buy-in, bet, status,
 * score, charm and popup updates to individual Chair components. Chair numbers are 1-based and map
 * to chairsMember index number - 1. Each chair's CurrentChairPointer is the seat position it
 * currently shows. FadeChair or ChangePosition records each chair's new position in
 * m_chairMovingContain, FadeBack reverses that rotation, and Update fires a one-shot callback once
 * every recorded move reports done. GetChairsSitting rebuilds the cached m_chairs list, ordered
 * from the seat after the dealer, which most per-chair display methods search.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// maximumChair, dealerChairNumber, myChairNumber, NormalizeChairNumber and GetPopupReceiveChip are
/// inherited members used throughout.
/// </summary>
public class ChairManager : ChairManagerBase
{

    [Header("Chair list")]
    public ChairMember[] chairsMember;

    [Header("Only Player challenge vj scene")]
    public VJChair vjChair;

    [Header("POINTER")]
    public int myChairPointerMask;


    [Header("NODE")]
    public int[] normalNodePosition;
    public int[] vjNodePosition;

    private GamePlayManager gamePlayManager;
    private CardManager cardManager;
    private ChipManager chipManager;

    /// <summary>
    /// Set only by SitChair and cleared only by FadeBack when it stands the local chair.
    /// </summary>
    private bool amSitting = false;

    public bool AmSitting
    {
        get
        {
            return amSitting;
        }
    }

    public delegate void MoveSuccessCallback();

    /// <summary>
    /// One-shot: Update invokes it once after all moves finish and then drops it.
    /// </summary>
    private MoveSuccessCallback moveSuccessCallback;

    //Parameter contains when Player was sitting 
    private Chair m_myChair = null;
    /// <summary>
    /// Cached dealer chair; GetChairsSitting resets it to null so the next GetDealerChair looks it
    /// up again.
    /// </summary>
    private Chair m_dealerChair = null;
    /// <summary>
    /// Direction of the last rotation; FadeBack flips it so chairs retrace their path.
    /// </summary>
    private MovePath.DirectionType m_direction = MovePath.DirectionType.Clockwise;

    //PRIVATE VARIABLE
    private Dictionary<int, int> m_chairMovingContain = new Dictionary<int, int>();
    /// <summary>
    /// Seat positions already handed out during one rotation, so no two chairs are given the same
    /// position.
    /// </summary>
    private List<int> m_reservedPositionChair = new List<int>();
    /// <summary>
    /// Seated chairs in play order after the dealer, rebuilt by GetChairsSitting.
    /// </summary>
    private List<Chair> m_chairs = new List<Chair>();

    /// <summary>
    /// Finds the manager objects when they are not assigned, then gives each chair its number and
    /// home node.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        if (gamePlayManager == null)
        {
            gamePlayManager = FindObjectOfType<GamePlayManager>();
        }

        if (cardManager == null)
        {
            cardManager = FindObjectOfType<CardManager>();
        }

        if (chipManager == null)
        {
            chipManager = FindObjectOfType<ChipManager>();
        }

        m_myChair = null;
        // When no list is assigned, chairs are looked up by GameObject name "Chair1" to "ChairN";
        // a missing object makes GetComponent throw.
        if (chairsMember == null || chairsMember.Length < 0)
        {
            chairsMember = new ChairMember[maximumChair];
            for (var i = 0; i < maximumChair; i++)
            {
                var chair = GameObject.Find("Chair" + (i + 1)).GetComponent<Chair>();
                chairsMember[i].chair = chair;
            }
        }
        // InitChair gets the 1-based chair number and that slot's node from normalNodePosition.
        for (var i = 0; i < maximumChair; i++)
        {
            chairsMember[i].chair.InitChair(i + 1, normalNodePosition[i]);
        }

        // chairNodePositionID is the node a chair is sent to when another chair is rotated onto
        // this slot's position.
        for (var i = 0; i < chairsMember.Length; i++)
        {
            chairsMember[i].chairNodePositionID = normalNodePosition[i];
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {
        // Runs every frame; since the callback is cleared after firing, listeners must register
        // again for the next move.
        if (isMoveSuccess() && moveSuccessCallback != null)
        {
            moveSuccessCallback();
            moveSuccessCallback = null;
        }
    }

    /// <summary>
    /// Returns true and records the position when it is not yet reserved. On an empty or null list
    /// the position is added first and then found, so that call records it but returns false.
    /// </summary>
    bool ReserveMoveChair(int chairPosition)
    {
        if (m_reservedPositionChair == null || m_reservedPositionChair.Count == 0)
        {
            m_reservedPositionChair = new List<int>();
            m_reservedPositionChair.Add(chairPosition);
        }
        foreach (var position in m_reservedPositionChair)
        {
            if (position == chairPosition)
            {
                return false;
            }
        }
        m_reservedPositionChair.Add(chairPosition);
        return true;
    }

    /// <summary>
    /// Starts an empty reservation list for a new rotation.
    /// </summary>
    void ClearReserveMoveChair()
    {
        m_reservedPositionChair = null;
        m_reservedPositionChair = new List<int>();
    }

    /// <summary>
    /// m_chairMovingContain maps chair number to target position; with no entries nothing is
    /// moving, so this reports true.
    /// </summary>
    public bool isMoveSuccess()
    {

        if (m_chairMovingContain == null || m_chairMovingContain.Count == 0) return true;

        foreach (KeyValuePair<int, int> entry in m_chairMovingContain)
        {
            if (!chairsMember[entry.Key - 1].chair.IsMoveDone)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Needs a dealer set (non-zero) and at least two chairs in the cached seated list.
    /// </summary>
    public bool IsCanPlay()
    {
        if (dealerChairNumber == 0)
        {
            return false;
        }
        if (m_chairs.Count > 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Lazily resolves and caches the chair matching myChairNumber; returns null when that chair is
    /// not among the seated ones, and retries on the next call.
    /// </summary>
    public Chair GetMyChair()
    {
        if (m_myChair == null)
        {
            if (m_chairs == null || m_chairs.Count <= 0)
            {
                GetChairsSitting();
            }
            foreach (Chair chair in m_chairs)
            {
                if (chair.Number == myChairNumber)
                {
                    m_myChair = chair;
                    return m_myChair;
                }
            }
        }
        return m_myChair;
    }

    /// <summary>
    /// Same lazy lookup as GetMyChair, keyed on dealerChairNumber.
    /// </summary>
    public Chair GetDealerChair()
    {
        Chair dealerChair = null;
        if (m_dealerChair == null)
        {
            if (m_chairs == null || m_chairs.Count <= 0)
            {
                GetChairsSitting();
            }
            foreach (var chair in m_chairs)
            {
                if (chair.Number == dealerChairNumber)
                {
                    dealerChair = chair;
                    m_dealerChair = dealerChair;
                    return dealerChair;
                }
            }
        }
        return m_dealerChair;
    }

    /// <summary>
    /// Precondition: dealerChairNumber is between 1 and chairsMember.Length; at 0 the index is -1
    /// and this throws.
    /// </summary>
    public int GetDealerPointer()
    {
        return chairsMember[dealerChairNumber - 1].chair.CurrentChairPointer;
    }

    /// <summary>
    /// Refreshes the cache when it is empty; GetChairsSitting returns null when nobody sits, which
    /// gives 0 here.
    /// </summary>
    public int GetSittingCount()
    {
        int countSitting = 0;
		if (m_chairs == null || m_chairs.Count <= 0)
        {
            if (GetChairsSitting() == null)
            {
                return countSitting;
            }
			return GetChairsSitting().Count;
        }
        return m_chairs.Count;
    }

    /// <summary>
    /// Searches by Chair.Number rather than by index; returns 0 when no chair has that number.
    /// </summary>
    public int GetChairPointer(int chairNumber)
    {
        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == chairNumber)
            {
                return member.chair.CurrentChairPointer;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns null when no chair has that number.
    /// </summary>
    public Transform GetChairTransform(int chairNumber)
    {
        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == chairNumber)
            {
                return member.chair.transform;
            }
        }

        return null;
    }

    /// <summary>
    /// Always rebuilds, because m_chairs is replaced with an empty list first, so the cached-return
    /// path at the end is not reached. It also clears the dealer cache. Returns null and leaves
    /// m_chairs empty when nobody sits.
    /// </summary>
    public List<Chair> GetChairsSitting()
    {
        List<Chair> tempList = new List<Chair>();
        List<Chair> finalList = new List<Chair>();
        m_chairs = new List<Chair>();
        m_dealerChair = null;
        int count = 0;
        int max_count = 0;

        if (m_chairs == null || m_chairs.Count <= 0)
        {
            foreach (ChairMember member in chairsMember)
            {
                if (member.chair.IsSitting)
                {
                    tempList.Add(member.chair);
                }
            }
            if (tempList.Count < 1)
            {
                return null;
            }

            // Walks seat numbers upward from the seat after the dealer, relying on
            // NormalizeChairNumber to keep them in 1..maximumChair. With dealer 3 and chairs 1, 3
            // and 5 seated the order is 5, 1, 3, so the dealer comes last. With dealerChairNumber
            // 0 the walk starts at 1.
            max_count = tempList.Count;
            count = dealerChairNumber;
            count = count + 1;
            count = NormalizeChairNumber(count);

            while (tempList.Count > 0)
            {
                for (int i = 0; i < tempList.Count; i++)
                {
                    if (count == tempList[i].Number)
                    {
                        finalList.Add(tempList[i]);
                        tempList.Remove(tempList[i]);
                        break;
                    }
                }
                count = count + 1;
                count = NormalizeChairNumber(count);

            }
            m_chairs = finalList;
            return finalList;
        }
        finalList = m_chairs;
        return finalList;
    }

    /// <summary>
    /// Delegates are combined, so several listeners can wait for the same move.
    /// </summary>
    public void AddMoveSuccessCallaback(MoveSuccessCallback callback)
    {
        moveSuccessCallback += callback;
    }
    public void RemoveMoveSuccessCallaback(MoveSuccessCallback callback)
    {
        // Delegate equality only holds when the stored delegate is exactly this one, so nothing is
        // removed while other callbacks are combined with it.
        if (moveSuccessCallback == callback)
            moveSuccessCallback -= callback;
    }
    
    /// <summary>
    /// Animated rotation. The parameter, not the inherited myChairNumber, picks the chair to
    /// rotate; that chair goes to myChairPointerMask and every other chair shifts with it in the
    /// same direction.
    /// </summary>
    public void FadeChair(int myChairNumber)
    {
        int chairPointer = chairsMember[myChairNumber - 1].chair.CurrentChairPointer;
        int chairPointerTemp = chairsMember[myChairNumber - 1].chair.CurrentChairPointer;
        int distanceFadeClockwise = 0;
        int distanceFadeAntiClockwise = 0;
        int distanceMove = 0;
        int belongPositionIdOfMine = 0;
        int maximumMove = maximumChair;


        // Starts a fresh move map; isMoveSuccess and FadeBack both read it.
        m_chairMovingContain = new Dictionary<int, int>();
        ClearReserveMoveChair();
        // Position 5 is marked taken before any neighbour is placed, so the loops below never give
        // it to another chair.
        ReserveMoveChair(5);


        // Chair Clockwise case
        while (chairPointerTemp != myChairPointerMask)
        {
            // Counts steps down to the mask, wrapping from 1 to maximumChair; the next loop counts
            // steps upward.
            chairPointerTemp--;
            distanceFadeClockwise++;
            if (chairPointerTemp < 1)
            {
                chairPointerTemp = maximumChair;
            }
        }
        chairPointerTemp = chairsMember[myChairNumber - 1].chair.CurrentChairPointer;
        // Chair Anti	Clockwise case
        while (chairPointerTemp != myChairPointerMask)
        {
            chairPointerTemp++;
            distanceFadeAntiClockwise++;

            if (chairPointerTemp > maximumChair)
            {
                chairPointerTemp -= maximumChair;
            }
        }

        // Takes the shorter way round. With maximumChair 9, mask 5 and pointer 2, the downward
        // count is 6 and the upward count is 3, so the move is 3 steps Clockwise to position 5.
        // Clockwise here means rising pointer numbers, and a tie also goes Clockwise.
        if (distanceFadeClockwise > distanceFadeAntiClockwise)
        {
            distanceMove = distanceFadeAntiClockwise;
            // Pointer plus the upward distance, after wrapping, always lands on
            // myChairPointerMask.
            belongPositionIdOfMine = NormalizeChairNumber(chairPointer + distanceMove);
            m_direction = MovePath.DirectionType.Clockwise;
        }
        else if (distanceFadeClockwise < distanceFadeAntiClockwise)
        {
            distanceMove = distanceFadeClockwise;
            belongPositionIdOfMine = NormalizeChairNumber(chairPointer - distanceMove);
            m_direction = MovePath.DirectionType.AntiClockwise;
        }
        else if (distanceFadeClockwise == distanceFadeAntiClockwise)
        {
            distanceMove = distanceFadeAntiClockwise;
            belongPositionIdOfMine = NormalizeChairNumber(chairPointer + distanceMove);
            m_direction = MovePath.DirectionType.Clockwise;
        }

        // The own chair is added before the loop because each neighbour's target is derived from
        // the entry placed before it.
        m_chairMovingContain.Add(myChairNumber, belongPositionIdOfMine);
        bool anticlockWiseCheckDone = false;
        int belongPositionID;
        int tempInt = NormalizeChairNumber(myChairNumber - 1);
        int tempInt2 = NormalizeChairNumber(myChairNumber + 1);

        // Runs until all maximumChair chairs have an entry.
        while ((m_chairMovingContain.Count + 1) <= maximumMove)
        {
            if (m_direction == MovePath.DirectionType.AntiClockwise)
            {
                if (!m_chairMovingContain.ContainsKey(tempInt))
                {
                    // Each neighbour takes the first free position below the one given to the
                    // chair after it, so seating order around the table is kept.
                    belongPositionID = NormalizeChairNumber(m_chairMovingContain[NormalizeChairNumber(tempInt + 1)] - 1);
                    belongPositionID = NormalizeChairNumber(belongPositionID);
                    while (!ReserveMoveChair(belongPositionID))
                    {
                        belongPositionID = NormalizeChairNumber(belongPositionID - 1);
                    }
                    m_chairMovingContain.Add(tempInt, belongPositionID);
                    tempInt--;
                    tempInt = NormalizeChairNumber(tempInt);
                }
                else
                {
                    tempInt--;
                }
            }
            else if (m_direction == MovePath.DirectionType.Clockwise)
            {
                if (!m_chairMovingContain.ContainsKey(tempInt2))
                {
                    // Mirror of the downward walk: chair number + 1 takes the first free position
                    // above its predecessor's. In the 9-seat example, chairs 3, 4, 5 and so on get
                    // 6, 7, 8 and so on, each shifted by 3.
                    belongPositionID = NormalizeChairNumber(m_chairMovingContain[NormalizeChairNumber(tempInt2 - 1)] + 1);
                    while (!ReserveMoveChair(belongPositionID))
                    {
                        belongPositionID = NormalizeChairNumber(belongPositionID + 1);
                    }
                    m_chairMovingContain.Add(tempInt2, belongPositionID);
                    tempInt2++;
                    tempInt2 = NormalizeChairNumber(tempInt2);
                }
                else
                {
                    tempInt2++;
                }
            }
        }
        if (m_chairMovingContain.Count > 0)
        {
            foreach (KeyValuePair<int, int> entry in m_chairMovingContain)
            {
                // Each chair travels to the node of the slot whose number equals its new position,
                // and its pointer is updated to match.
                chairsMember[entry.Key - 1].chair.MoveTo(chairsMember[entry.Value - 1].chairNodePositionID, m_direction);
                chairsMember[entry.Key - 1].chair.CurrentChairPointer = entry.Value;
                chairsMember[entry.Key - 1].chair.ShowChair();
            }
        }
    }

    /// <summary>
    /// Same seat mapping as FadeChair, but chairs are placed at once with SetPosition instead of an
    /// animated MoveTo.
    /// </summary>
    public void ChangePosition(int myChairNumber)
    {
        bool anticlockWiseCheckDone = false;
        int chairDefaultPointer = chairsMember[myChairNumber - 1].chair.CurrentChairPointer;
        int chairPointer = chairsMember[myChairNumber - 1].chair.CurrentChairPointer;
        int distanceFadeClockwise = 0;
        int distanceFadeAntiClockwise = 0;
        int distanceMove = 0;
        int belongPositionIdOfMine = 0;
        int belongPositionID;
        Dictionary<int, int> idOfChairs = new Dictionary<int, int>();
        int maximumMove = maximumChair - 2;

        m_chairMovingContain = new Dictionary<int, int>();
        ClearReserveMoveChair();
        ReserveMoveChair(5);
        // Ends at maximumChair - 1, so the loop below, which runs while Count is at most that
        // value, also maps every chair.
        maximumMove++;
        // Chair Clockwise case
        while (chairPointer != myChairPointerMask)
        {
            chairPointer--;
            distanceFadeClockwise++;
            if (chairPointer < 1)
            {
                chairPointer = maximumChair;
            }
        }
        chairPointer = chairDefaultPointer;
        // Chair Anti	Clockwise case
        while (chairPointer != myChairPointerMask)
        {
            chairPointer++;
            distanceFadeAntiClockwise++;

            if (chairPointer > maximumChair)
            {
                chairPointer -= maximumChair;
            }
        }

        if (distanceFadeClockwise > distanceFadeAntiClockwise)
        {
            distanceMove = distanceFadeAntiClockwise;
            belongPositionIdOfMine = NormalizeChairNumber(chairDefaultPointer + distanceMove);
            m_direction = MovePath.DirectionType.Clockwise;
        }
        else if (distanceFadeClockwise < distanceFadeAntiClockwise)
        {
            distanceMove = distanceFadeClockwise;
            belongPositionIdOfMine = NormalizeChairNumber(chairDefaultPointer - distanceMove);
            m_direction = MovePath.DirectionType.AntiClockwise;
        }
        else if (distanceFadeClockwise == distanceFadeAntiClockwise)
        {
            distanceMove = distanceFadeAntiClockwise;
            belongPositionIdOfMine = NormalizeChairNumber(chairDefaultPointer + distanceMove);
            m_direction = MovePath.DirectionType.Clockwise;
        }

        m_chairMovingContain.Add(myChairNumber, belongPositionIdOfMine);
        // Maps position to node ID; positions must be distinct because Dictionary.Add throws on a
        // repeated key.
        idOfChairs.Add(belongPositionIdOfMine, chairsMember[belongPositionIdOfMine - 1].chairNodePositionID);
        int tempInt = NormalizeChairNumber(myChairNumber - 1);
        int tempInt2 = NormalizeChairNumber(myChairNumber + 1);
        while (m_chairMovingContain.Count <= maximumMove)


        {
            if (m_direction == MovePath.DirectionType.AntiClockwise)
            {
                if (!m_chairMovingContain.ContainsKey(tempInt))
                {
                    belongPositionID = NormalizeChairNumber(m_chairMovingContain[NormalizeChairNumber(tempInt + 1)] - 1);
                    belongPositionID = NormalizeChairNumber(belongPositionID);
                    while (!ReserveMoveChair(belongPositionID))
                    {
                        belongPositionID = NormalizeChairNumber(belongPositionID - 1);
                    }
                    m_chairMovingContain.Add(tempInt, belongPositionID);
                    idOfChairs.Add(belongPositionID, chairsMember[belongPositionID - 1].chairNodePositionID);
                    tempInt--;
                    tempInt = NormalizeChairNumber(tempInt);
                }
                else
                {
                    tempInt--;
                }
            }
            else if (m_direction == MovePath.DirectionType.Clockwise)
            {
                if (!m_chairMovingContain.ContainsKey(tempInt2))
                {
                    belongPositionID = NormalizeChairNumber(m_chairMovingContain[NormalizeChairNumber(tempInt2 - 1)] + 1);
                    while (!ReserveMoveChair(belongPositionID))
                    {
                        belongPositionID = NormalizeChairNumber(belongPositionID + 1);
                    }
                    m_chairMovingContain.Add(tempInt2, belongPositionID);
                    idOfChairs.Add(belongPositionID, chairsMember[belongPositionID - 1].chairNodePositionID);
                    tempInt2++;
                    tempInt2 = NormalizeChairNumber(tempInt2);
                }
                else
                {
                    tempInt2++;
                }
            }
        }
        if (m_chairMovingContain.Count > 0)
        {
            foreach (KeyValuePair<int, int> entry in m_chairMovingContain)
            {
                // Uses the node recorded for the chair's assigned position.
                chairsMember[entry.Key - 1].chair.SetPosition(idOfChairs[entry.Value]);
                chairsMember[entry.Key - 1].chair.CurrentChairPointer = entry.Value;
                chairsMember[entry.Key - 1].chair.ShowChair();
            }
        }
    }

    /// <summary>
    /// Searches only the seated cache; every chair with that uid stands and its score card is
    /// removed.
    /// </summary>
    public void PlayerStand(int uid)
    {
        foreach (Chair chair in m_chairs)
        {
            if (uid == chair.UID)
            {
                chair.Stand();
                cardManager.RemoveScoreCard(chair.Number);
            }
        }
    }

    public void MeStand()
    {
        // FadeBack must run while myChairNumber still names the local chair, since it uses that
        // number to stand it and clear amSitting.
        FadeBack();
        ShowChair();
        if (dealerChairNumber == myChairNumber)
        {
            dealerChairNumber = 0;
        }
        myChairNumber = 0;

        // Unity's object test, so a destroyed chair counts as absent.
        if (m_myChair)
        {
            m_myChair.Stand();
            cardManager.RemoveScoreCard(m_myChair.Number);
            m_myChair = null;
        }
    }

    /// <summary>
    /// Reverses the last rotation: every chair in the move map returns to its own slot node, and
    /// its pointer is reset to its own number, which is its home state.
    /// </summary>
    public void FadeBack()
    {
        if (m_direction == MovePath.DirectionType.AntiClockwise)
        {
            m_direction = MovePath.DirectionType.Clockwise;
        }
        else if (m_direction == MovePath.DirectionType.Clockwise)
        {
            m_direction = MovePath.DirectionType.AntiClockwise;
        }

        // The map is not cleared, so isMoveSuccess and the move callback track this return trip.
        if (m_chairMovingContain.Count > 0)
        {
            foreach (KeyValuePair<int, int> entry in m_chairMovingContain)
            {
                if (chairsMember[entry.Key - 1].chair.Number == myChairNumber)
                {
                    chairsMember[entry.Key - 1].chair.Stand();
                    amSitting = false;
                }
                chairsMember[entry.Key - 1].chair.MoveTo(chairsMember[entry.Key - 1].chairNodePositionID, m_direction);
                chairsMember[entry.Key - 1].chair.CurrentChairPointer = entry.Key;
            }
        }
    }

    /// <summary>
    /// Uses the stored myChairNumber; score cards and the seated cache are left untouched.
    /// </summary>
    public void ClearAllOtherPlayer()
    {
        foreach (var chairMember in chairsMember)
        {
            if (chairMember.chair.Number != myChairNumber)
            {
                chairMember.chair.Stand();
            }
        }
    }

    /// <summary>
    /// Takes the given data as the local player's seat. fadeMode selects the animated or the
    /// instant rotation.
    /// </summary>
    public void SitChair(PlayerData playerData, bool fadeMode = true)
    {
        // Once seated, a later call only refreshes that chair's data.
        if (AmSitting)
        {
            UpdateChair(playerData);
            return;
        }

        if (playerData.chairNumber > 0 && playerData.chairNumber <= maximumChair)
        {
            foreach (ChairMember member in chairsMember)
            {
                // An occupied or out-of-range seat leaves everything unchanged.
                if (member.chair.Number == playerData.chairNumber && !member.chair.IsSitting)
                {
                    member.chair.SetPlayerData(playerData);
                    member.chair.Sit();
                    if (playerData.isDealer)
                    {
                        dealerChairNumber = playerData.chairNumber;
                        member.chair.PopupDealer();
                    }
                    m_myChair = member.chair;

                    if (fadeMode)
                    {
                        FadeChair(playerData.chairNumber);
                    }
                    else
                    {
                        ChangePosition(playerData.chairNumber);
                    }
                    myChairNumber = playerData.chairNumber;
                    amSitting = true;
                    // After rotating, only empty chairs are hidden.
                    HideChair();
                }
            }
        }
    }

    /// <summary>
    /// Seats every chair that appears in the list without standing the others. If two entries share
    /// a number, the later one wins. The cache is rebuilt at the end.
    /// </summary>
    public void UpdateChair(List<PlayerData> playerDataList)
    {
        m_chairs = null;
        foreach (ChairMember member in chairsMember)
        {
            for (int i = 0; i < playerDataList.Count; i++ )
            {
                if (member.chair.Number == playerDataList[i].chairNumber)
                {
                    if (playerDataList[i].isDealer)
                    {
                        dealerChairNumber = playerDataList[i].chairNumber;
                    }
                    member.chair.SetPlayerData(playerDataList[i]);
                    member.chair.Sit();
                }
            }
        }
        GetChairsSitting();
    }
    /// <summary>
    /// Single-player form of the list overload.
    /// </summary>
    public void UpdateChair(PlayerData playerData)
    {
        m_chairs = null;
        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == playerData.chairNumber)
            {
                if (playerData.isDealer)
                {
                    dealerChairNumber = playerData.chairNumber;
                }
                member.chair.SetPlayerData(playerData);
                member.chair.Sit();
            }
        }
        GetChairsSitting();
    }

    /// <summary>
    /// The first pass clears the dealer flag on non-target chairs and returns as soon as it meets
    /// the target already flagged; otherwise the second pass flags the target. dealerChairNumber is
    /// set even when no chair matches.
    /// </summary>
    public void UpdateDealer(int chairNumber)
    {
        dealerChairNumber = chairNumber;

        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == chairNumber)
            {
                if (member.chair.IsDealer)
                {
                    return;
                }
            }
            else
            {
                if (member.chair.IsDealer)
                {
                    member.chair.SetDealer(false);
                }
            }
        }

        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == chairNumber)
            {
                member.chair.SetDealer(true);
                return;
            }
        }
        return;
    }

    public void HidePopupDealer()
    {
        foreach (ChairMember member in chairsMember)
        {
            member.chair.HideDealer();
        }
    }

    /// <summary>
    /// Re-shows the dealer popup only on chairs currently flagged as dealer.
    /// </summary>
    public void PopupDealer()
    {
        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.IsDealer)
            {
                member.chair.PopupDealer();
            }
        }
    }

    /// <summary>
    /// Each update method rebuilds the seated cache first, then applies the data to any chair with
    /// that number, seated or not.
    /// </summary>
    public void UpdateBuyin(List<PlayerData> playerDataLists)
    {
        GetChairsSitting();

        foreach (PlayerData playerData in playerDataLists)
        {
            foreach (ChairMember member in chairsMember)
            {
                if (member.chair.Number == playerData.chairNumber)
                {
                    member.chair.UpdateBuyin(playerData.buyin);
                }
            }
        }
    }

    public void UpdateBuyin(PlayerData playerData)
    {
        GetChairsSitting();

        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == playerData.chairNumber)
            {
                member.chair.UpdateBuyin(playerData.buyin);
            }
        }
    }

    public void UpdateBetChip(PlayerData playerData)
    {
        GetChairsSitting();

        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == playerData.chairNumber)
            {
                member.chair.UpdateBetChip(playerData.cost);
            }
        }
    }

    public void UpdatePlayLife(PlayerData playerData)
    {
        GetChairsSitting();

        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == playerData.chairNumber)
            {
                member.chair.UpdatePlayLife(playerData.play_life);
            }
        }
    }

    /// <summary>
    /// Only the chair number is read from the player data.
    /// </summary>
    public void RefreshStatus(PlayerData playerData)
    {
        GetChairsSitting();

        foreach (ChairMember member in chairsMember)
        {
            if (member.chair.Number == playerData.chairNumber)
            {
                member.chair.UpdateStatus();
            }
        }
    }

    public void RefreshStatus(List<PlayerData> playerDataLists)
    {
        GetChairsSitting();
        foreach (PlayerData playerData in playerDataLists)
        {
            foreach (ChairMember member in chairsMember)
            {
                if (member.chair.Number == playerData.chairNumber)
                {
                    member.chair.UpdateStatus();
                }
            }
        }
    }

    /// <summary>
    /// Only seated chairs are searched, and the first match wins.
    /// </summary>
    public void CountdownTurn(int chairNumber, int time)
    {
        foreach (Chair chair in m_chairs)
        {
            if (chair.Number == chairNumber)
            {
                chair.OpenCountdownTurn(time);
                return;
            }
        }
    }

    /// <summary>
    /// Chairs without player data are skipped before comparing uid.
    /// </summary>
    public void PopupBalloonChat(int uid, string message)
    {
        foreach (Chair chair in m_chairs)
        {
            if (chair.playerData != null)
            {
                if (chair.playerData.uid == uid)
                {
                    chair.PopupBalloonChat(message);
                }
            }
        }
    }

    /// <summary>
    /// Returns after the first match, so at most one chair shows the win: the first list entry that
    /// is seated. The delay is fixed at 0.2 seconds.
    /// </summary>
    public void ShowWinner(List<PlayerData> playerDataList)
    {
        foreach (PlayerData playerData in playerDataList)
        {
            foreach (Chair chair in m_chairs)
            {
                if (chair.Number == playerData.chairNumber)
                {
                    chair.ShowWin(0.2f);
                    return;
                }
            }
        }
    }

    public void ShowScore(int chairNumber, float delay)
    {
        foreach (Chair chair in m_chairs)
        {
            if (chair.Number == chairNumber)
            {
                chair.ShowScore(delay);
                return;
            }
        }
    }

    /// <summary>
    /// A null card is ignored; otherwise the card is stored on the matching seated chair and its
    /// score is shown.
    /// </summary>
    public void ShowResult(ScoreCard scoreCard, float delay = 0f)
    {
        if (scoreCard == null)
        {
            return;
        }

        foreach (Chair chair in m_chairs)
        {
            if (chair.Number == scoreCard.chairNumber)
            {
                chair.SetScoreCard(scoreCard);
                chair.ShowScore(delay);
                return;
            }
        }
    }

    public void ShowResult(List<ScoreCard> scoreCardList, float delay = 0f)
    {
        foreach (ScoreCard scoreCard in scoreCardList)
        {
            foreach (Chair chair in m_chairs)
            {
                if (chair.Number == scoreCard.chairNumber)
                {
                    chair.SetScoreCard(scoreCard);
                    chair.ShowScore(delay);
                    // Moves on to the next card, so each card reaches at most one chair; cards for
                    // unseated chairs are skipped.
                    break;
                }
            }
        }
    }

    public void HideScores()
    {
        foreach (Chair chair in m_chairs)
        {
            chair.HideScore();
        }
    }

    public void HideResult()
    {
        foreach (Chair chair in m_chairs)
        {
            chair.HideResult();
        }
    }

    /// <summary>
    /// Stops at the first seated chair with that number.
    /// </summary>
    public void HideTurn(int chairNumber)
    {
        foreach (Chair chair in m_chairs)
        {
            if (chair.Number == chairNumber)
            {
                chair.HideTurn();
                break;
            }
        }
    }

    /// <summary>
    /// Occupied chairs stay visible.
    /// </summary>
    public void HideChair()
    {
        foreach (ChairMember member in chairsMember)
        {
            if (!member.chair.IsSitting)
            {
                member.chair.HideChair();
            }
        }
    }
    public void ShowChair()
    {
        foreach (ChairMember member in chairsMember)
        {
            member.chair.ShowChair();
        }
    }

    /// <summary>
    /// chairNumber indexes chairsMember directly, unlike the Number-based searches. A popup is
    /// fetched even for 0, which shows nothing.
    /// </summary>
    public void ShowPopupReceiveChip(int chairNumber, int chip, bool haveDouble = false)
    {
        var popup = GetPopupReceiveChip();

        if (chip > 0)
        {
            chip = Mathf.Abs(chip);

            popup.gameObject.transform.position = chairsMember[chairNumber - 1].chair.transform.position;
            // Parenting the popup to the chair keeps it with the chair while it rotates.
            popup.gameObject.transform.SetParent(chairsMember[chairNumber - 1].chair.transform);
            popup.SetIncreaseChip(chip, haveDouble);
            popup.ShowPopup();
        }
        else if (chip < 0)
        {
            chip = Mathf.Abs(chip);

            popup.gameObject.transform.position = chairsMember[chairNumber - 1].chair.transform.position;
            popup.gameObject.transform.SetParent(chairsMember[chairNumber - 1].chair.transform);
            popup.SetDecreaseChip(chip);
            popup.ShowPopup();
        }
    }

    /// <summary>
    /// One popup is reused for all matches, so if several chairs share the uid it ends on the last
    /// one. A positive amount shows as a reward and a negative one as a loss.
    /// </summary>
    public void ShowPopupGotRewardWheel(int uid, int chip)
    {
        var popup = GetPopupReceiveChip();
        for (int i = 0; i < chairsMember.Length; i++)
        {
            if (chairsMember[i].chair.UID == uid)
            {
                if (chip > 0)
                {
                    chip = Mathf.Abs(chip);

                    popup.gameObject.transform.position = chairsMember[i].chair.transform.position;
                    popup.gameObject.transform.SetParent(chairsMember[i].chair.transform);
                    popup.SetGotReward(chip);
                    popup.ShowPopup();
                }
                else if (chip < 0)
                {
                    chip = Mathf.Abs(chip);

                    popup.gameObject.transform.position = chairsMember[i].chair.transform.position;
                    popup.gameObject.transform.SetParent(chairsMember[i].chair.transform);
                    popup.SetDecreaseChip(chip);
                    popup.ShowPopup();
                }
            }
        }
    }

    /// <summary>
    /// SetCharm is called even with null; a null item shows the charm button instead of the charm.
    /// </summary>
    public void UpdateCharmOnChair(int chairNumber, ItemBO itemBO)
    {
        for (int i = 0; i < m_chairs.Count; i++)
        {
            if (m_chairs[i].Number == chairNumber)
            {
                if (itemBO != null)
                {
                    m_chairs[i].SetCharm(itemBO);
                    m_chairs[i].PopupCharm();
                }
                else
                {
                    m_chairs[i].SetCharm(itemBO);
                    m_chairs[i].PopupCharmButton();
                }

            }
        }
    }

    /// <summary>
    /// Same as UpdateCharmOnChair but matched by player uid among the seated chairs.
    /// </summary>
    public void UpdateCharmOnChairWithUID(int uid, ItemBO itemBO)
    {
        for (int i = 0; i < m_chairs.Count; i++)
        {
            if (m_chairs[i].UID == uid)
            {
                if (itemBO != null)
                {
                    m_chairs[i].SetCharm(itemBO);
                    m_chairs[i].PopupCharm();
                }
                else
                {
                    m_chairs[i].SetCharm(itemBO);
                    m_chairs[i].PopupCharmButton();
                }

            }
        }
    }

    /// <summary>
    /// Clicks are ignored while seated; otherwise the seat is passed to GamePlayManager as a buy-in
    /// request.
    /// </summary>
    public void OnClickSelect(int chairNumber)
    {
        if (AmSitting)
        {
            return;
        }

        gamePlayManager.RequestBuyin(chairNumber);
    }

    /// <summary>
    /// Passes the tab selection and uid straight to GamePlayManager.
    /// </summary>
    public void OnClickedOpenProfile(int select_tab_profile, int uid)
    {
        gamePlayManager.RequestProfile(select_tab_profile, uid);
    }
}
