/*
 * Keeps the seating state for one host seat (chair 1) and a list of player chairs numbered from 2,
 * and passes game events to the matching seat object: sitting, standing, turn timers, scores, wins
 * and chip popups. Player chair N sits at chairUnits[N - 2] because Awake numbers the chairs that
 * way. The sit methods write player data into chairs and then rebuild m_chairs, the list of
 * sitting player chairs. Turn, score and result methods search only that list, while life, bet
 * chip and status updates scan every player chair. The host seat is never in m_chairs, so each
 * method that can reach it checks chair 1 on its own.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using DG.Tweening;

public class VJChairManager : ChairManagerBase
{
    [Header("VJ Seat or VJ Chair")]
    public VJSeat vjSeat;

    [Header("Players Chair")]
    public List<VJRoomChair> chairUnits;

    /// <summary>
    /// Found in the scene by Awake when not already set; PlayerStand uses it to remove a leaving
    /// player's score card.
    /// </summary>
    private VJCardManager cardManager;
    /// <summary>
    /// Host player's data, set only by VJSitChair. IsVJPlayer compares uids against it, and it
    /// stays null until someone takes chair 1.
    /// </summary>
    private PlayerData m_vjPlayerData;

    private bool isVJSitting = false;
    public bool IsVJSitting { get { return isVJSitting; } }

    private bool amSitting = false;
    public bool AmSitting { get { return amSitting; } }

    /// <summary>
    /// Sitting player chairs, without the host seat. GetChairsSitting replaces it with a fresh
    /// list, and PlayerStand removes entries from it directly.
    /// </summary>
    private List<VJRoomChair> m_chairs = new List<VJRoomChair>();

    /// <summary>
    /// True only when a dealer chair has been set and at least one player chair was sitting at the
    /// last rebuild. The host alone is not enough, because chair 1 is never in m_chairs.
    /// </summary>
    public bool IsCanPlay()
    {
        if (dealerChairNumber == 0)
            return false;
        if (m_chairs != null && m_chairs.Count >= 1)
            return true;
        return false;
    }

    protected override void Awake()
    {
        base.Awake();

        if (cardManager == null)
        {
            cardManager = GameObject.FindObjectOfType<VJCardManager>();
        }

        // Init Chair
        vjSeat.InitChair(1);
        // chairUnits[0] becomes chair 2, so with maximumChair 6 the loop numbers five chairs, 2 to
        // 6. chairUnits must hold at least maximumChair - 1 entries.
        for (int i = 0; i < maximumChair - 1; i++)
        {
            chairUnits[i].InitChair(i + 2);
        }
    }

    protected override void Start()
    {
        base.Start();
    }

    void Update()
    {

    }

    /// <summary>
    /// m_chairs is replaced with an empty list just before the check, so the scan of chairUnits for
    /// IsSitting chairs runs on every call. The returned list is the same object stored in
    /// m_chairs, so a caller that changes it changes the cache.
    /// </summary>
    public List<VJRoomChair> GetChairsSitting()
    {
        List<VJRoomChair> chairs = new List<VJRoomChair>();
        m_chairs = new List<VJRoomChair>();
        if (m_chairs == null || m_chairs.Count <= 0)
        {
            foreach (VJRoomChair roomChair in chairUnits)
            {
                if (roomChair.IsSitting)
                {
                    chairs.Add(roomChair);
                }
            }
            m_chairs = chairs;
            return chairs;
        }
        else
        {
            chairs = m_chairs;
        }
        return chairs;
    }

    /// <summary>
    /// Returns chairNumber itself when a player chair with that number exists, or 0 otherwise.
    /// Chair 1 gives 0 because the host seat is not in chairUnits.
    /// </summary>
    public int GetChairPointer(int chairNumber)
    {
        foreach (VJRoomChair roomChair in chairUnits)
        {
            if (roomChair.Number == chairNumber)
            {
                return roomChair.Number;
            }
        }
        return 0;
    }

    public bool IsVJPlayer(int uid)
    {
        if (m_vjPlayerData != null && m_vjPlayerData.uid == uid)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The last term means only chair 1 passes the check, and the host becomes the dealer.
    /// amSitting and isVJSitting are set to true whether or not the sitter is the local player;
    /// myChairNumber changes only for the local one.
    /// </summary>
    public void VJSitChair(PlayerData playerData)
    {
        if (playerData.chairNumber > 0 && playerData.chairNumber <= maximumChair && playerData.chairNumber == 1)
        {
            m_vjPlayerData = playerData;
            if (playerData.isMe)
            {
                myChairNumber = playerData.chairNumber;
            }
            dealerChairNumber = playerData.chairNumber;
            vjSeat.SetPlayerData(m_vjPlayerData);
            amSitting = true;
            isVJSitting = true;
        }
    }

    /// <summary>
    /// Checks the number against 1..maximumChair before routing it. Chair 1 goes to VJSitChair, and
    /// other numbers fill the matching free player chair with a popup. The sitting list is
    /// refreshed only on the player-chair path.
    /// </summary>
    public void SitChair(PlayerData playerData)
    {
        if (playerData.chairNumber > 0 && playerData.chairNumber <= maximumChair)
        {
            if (playerData.chairNumber == 1)
            {
                VJSitChair(playerData);
            }
            else
            {
                foreach (VJRoomChair roomChair in chairUnits)
                {
                    // An occupied chair is skipped, so a second sit on the same number keeps the
                    // first player. myChairNumber is set only for the local sitter.
                    if (roomChair.Number == playerData.chairNumber && !roomChair.IsSitting)
                    {
                        roomChair.SetPlayerData(playerData);
                        roomChair.Sit();
                        roomChair.PopupChair();
                        if (playerData.isMe)
                        {
                            myChairNumber = playerData.chairNumber;
                            amSitting = true;
                        }
                    }
                }
                GetChairsSitting();
            }
        }
    }

    /// <summary>
    /// Unlike SitChair, there is no range check, and an occupied chair is overwritten with the new
    /// player. The popup shows only when onPopup is true.
    /// </summary>
    public void PlayerSit(PlayerData playerData, bool onPopup = false)
    {
        // The cache is dropped here and rebuilt by GetChairsSitting on both paths, so it is not
        // left null after this call.
        m_chairs = null;
        if (playerData.chairNumber == 1)
        {
            dealerChairNumber = playerData.chairNumber;
            VJSitChair(playerData);
            GetChairsSitting();
            return;
        }

        foreach (VJRoomChair roomChair in chairUnits)
        {
            if (roomChair.Number == playerData.chairNumber)
            {
                roomChair.SetPlayerData(playerData);
                roomChair.Sit();
                if (onPopup)
                {
                    roomChair.PopupChair();
                }
            }
        }
        GetChairsSitting();
    }

    /// <summary>
    /// Applies a full list of players. dealerChairNumber ends as the last dealer seen in list
    /// order: for [chair 1, chair 3 with isDealer] it becomes 1 and then 3.
    /// </summary>
    public void UpdateChair(List<PlayerData> playerDataList)
    {
        m_chairs = null;

        for (int i = 0; i < playerDataList.Count; i++)
        {
            if (playerDataList[i].chairNumber == 1)
            {
                dealerChairNumber = playerDataList[i].chairNumber;
                VJSitChair(playerDataList[i]);
                continue;
            }

            foreach (VJRoomChair roomChair in chairUnits)
            {
                if (roomChair.Number == playerDataList[i].chairNumber)
                {
                    if (playerDataList[i].isDealer)
                    {
                        dealerChairNumber = playerDataList[i].chairNumber;
                    }
                    roomChair.SetPlayerData(playerDataList[i]);
                    roomChair.Sit();
                }
            }
        }
        GetChairsSitting();
    }

    /// <summary>
    /// Refreshes the sitting list, then updates life on every player chair whose number matches,
    /// sitting or not. Chair 1 finds no match here.
    /// </summary>
    public void UpdatePlayLife(PlayerData playerData)
    {
        GetChairsSitting();
        foreach (VJRoomChair roomChair in chairUnits)
        {
            if (roomChair.Number == playerData.chairNumber)
            {
                roomChair.UpdatePlayLife(playerData.play_life);
            }
        }
    }

    public void UpdateBetChip(PlayerData playerData)
    {
        GetChairsSitting();
        foreach (VJRoomChair roomChair in chairUnits)
        {
            if (roomChair.Number == playerData.chairNumber)
            {
                roomChair.UpdateBetChip(playerData);
            }
        }
    }

    /// <summary>
    /// Clears bet chips on every player chair, empty ones included, but not on the host seat.
    /// </summary>
    public void ClearBetChip()
    {
        GetChairsSitting();
        foreach (VJRoomChair roomChair in chairUnits)
        {
            roomChair.ClearBetChip();
        }
    }

    /// <summary>
    /// Each player entry updates the status of its player chair. Entries for chair 1 find nothing,
    /// so the host seat is not refreshed here.
    /// </summary>
    public void RefreshStatus(List<PlayerData> playerDataLists)
    {
        GetChairsSitting();
        foreach (PlayerData playerData in playerDataLists)
        {
            foreach (VJRoomChair roomChair in chairUnits)
            {
                if (roomChair.Number == playerData.chairNumber)
                {
                    roomChair.UpdateStatus();
                }
            }
        }
    }

    /// <summary>
    /// Wraps one player in a list so the list overload does the work.
    /// </summary>
    public void RefreshStatus(PlayerData playerData)
    {
        List<PlayerData> playerList = new List<PlayerData>();
        playerList.Add(playerData);
        RefreshStatus(playerList);
    }

    /// <summary>
    /// Looks only in the sitting list, so a player who is not cached, the host included, is
    /// ignored.
    /// </summary>
    public void PlayerStand(int uid)
    {
        foreach (VJRoomChair roomChair in m_chairs)
        {
            if (uid == roomChair.UID)
            {
                roomChair.Stand();
                cardManager.RemoveScoreCard(roomChair.Number);
                // The break right after this removal ends the foreach before its enumerator is
                // used again. Without it, the next step would throw InvalidOperationException.
                m_chairs.Remove(roomChair);
                break;
            }
        }
    }

    /// <summary>
    /// Chair 1's timer is on the host seat. Others, a dealer moved to a player chair too, are found
    /// only among sitting chairs, so a chair that is not cached gets no timer.
    /// </summary>
    public void CountdownTurn(int chairNumber, int time)
    {
        if (chairNumber == 1)
        {
            vjSeat.OpenCountdownTurn(time);
        }
        else
        {
            foreach (VJRoomChair roomChair in m_chairs)
            {
                if (roomChair.Number == chairNumber)
                {
                    roomChair.OpenCountdownTurn(time);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unlike CountdownTurn there is no break, so every cached chair with that number is hidden.
    /// </summary>
    public void HideTurn(int chairNumber)
    {
        if (chairNumber == 1)
        {
            vjSeat.HideTurn();
        }
        else
        {
            foreach (VJRoomChair roomChair in m_chairs)
            {
                if (roomChair.Number == chairNumber)
                {
                    roomChair.HideTurn();
                }
            }
        }
    }

    /// <summary>
    /// The skip compares with dealerChairNumber, not with chair 1. With the host as dealer, chair 1
    /// is skipped. If UpdateChair moved the dealer to chair 3, chair 3 is skipped and chair 1
    /// reaches the loop, where the host seat is never found, so nothing pauses either way.
    /// </summary>
    public void PauseCountdown(int chairNumber)
    {
        if (chairNumber == dealerChairNumber)
        {
        }
        else
        {
            foreach (VJRoomChair roomChair in m_chairs)
            {
                if (roomChair.Number == chairNumber)
                {
                    roomChair.PauseCountdown();
                }
            }
        }
    }

    /// <summary>
    /// Uses the same dealer skip and chair lookup as PauseCountdown, so a timer paused there
    /// resumes through the same path.
    /// </summary>
    public void ContinueCountdown(int chairNumber)
    {
        if (chairNumber == dealerChairNumber)
        {
        }
        else
        {
            foreach (VJRoomChair roomChair in m_chairs)
            {
                if (roomChair.Number == chairNumber)
                {
                    roomChair.ContinueCountdown();
                }
            }
        }
    }

    /// <summary>
    /// Acts on the first cached chair with that number. The host seat is not searched, so chair 1
    /// shows nothing.
    /// </summary>
    public void ShowScore(int chairNumber, float delay)
    {
        foreach (VJRoomChair roomChair in m_chairs)
        {
            if (roomChair.Number == chairNumber)
            {
                roomChair.ShowScore(delay);
                break;
            }
        }
    }

    /// <summary>
    /// Every sitting chair shows its score.
    /// </summary>
    public void ShowScoreAll(float delay)
    {
        foreach (VJRoomChair roomChair in m_chairs)
        {
            roomChair.ShowScore(delay);
        }
    }

    /// <summary>
    /// A null card is ignored. A card for chair 1 reaches the host seat after the loop, since no
    /// cached chair has that number.
    /// </summary>
    public void ShowResult(ScoreCard scoreCard, float delay = 0f)
    {
        if (scoreCard == null)
        {
            return;
        }

        foreach (VJRoomChair roomChair in m_chairs)
        {
            if (roomChair.Number == scoreCard.chairNumber)
            {
                roomChair.SetScoreCard(scoreCard);
                roomChair.ShowScore(delay);
            }
        }

        // Show Host
        if (scoreCard.chairNumber == 1)
        {
            vjSeat.SetScoreCard(scoreCard);
            vjSeat.ShowScore(delay);
        }
    }

    /// <summary>
    /// Runs the single-card steps for each card in list order, all with the same delay.
    /// </summary>
    public void ShowResult(List<ScoreCard> scoreCardList, float delay = 0f)
    {
        foreach (ScoreCard scoreCard in scoreCardList)
        {
            foreach (VJRoomChair roomChair in m_chairs)
            {
                if (roomChair.Number == scoreCard.chairNumber)
                {
                    roomChair.SetScoreCard(scoreCard);
                    roomChair.ShowScore(delay); 
                }
            }
            // Show Host
            if (scoreCard.chairNumber == 1)
            {
                vjSeat.SetScoreCard(scoreCard);
                vjSeat.ShowScore(delay);
            }
        }
    }

    /// <summary>
    /// The break after either call stops the inner loop, so each winner triggers one ShowWin rather
    /// than one per cached chair.
    /// </summary>
    public void ShowWinner(List<PlayerData> playerDataList)
    {
        foreach (PlayerData playerData in playerDataList)
        {
            foreach (VJRoomChair roomChair in m_chairs)
            {
                if (playerData.chairNumber == 1)
                {
                    vjSeat.ShowWin(1.0f);
                    break;
                }
                else if (roomChair.Number == playerData.chairNumber)
                {
                    roomChair.ShowWin(1.0f);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Hides scores on every cached player chair and then on the host seat; HideResult below
    /// follows the same order.
    /// </summary>
    public void HideScores()
    {
        foreach (VJRoomChair roomChair in m_chairs)
        {
            roomChair.HideScore();
        }
        vjSeat.HideScore();
    }

    public void HideResult()
    {
        foreach (VJRoomChair roomChair in m_chairs)
        {
            roomChair.HideResult();
        }
        vjSeat.HideResult();
    }

    /// <summary>
    /// Places a chip gain or loss popup on the host seat (chair 1) or on a player chair. Player
    /// chair N, a dealer's too, maps to chairUnits[N - 2].
    /// </summary>
    public void ShowPopupReceiveChip(int chairNumber, int chip, bool haveDouble = false)
    {
        // The popup is moved before it is parented. SetParent keeps world position by default, so
        // the popup lands on the seat, and SetAsLastSibling draws it above the seat's other
        // children.
        PopupReceiveChipUnit popupReceiveChip = GetPopupReceiveChip();
        if (chairNumber == 1)
        {
            popupReceiveChip.gameObject.transform.position = vjSeat.popupReceiveChipContent.transform.position;
            popupReceiveChip.gameObject.transform.SetParent(vjSeat.popupReceiveChipContent.transform);
            popupReceiveChip.transform.SetAsLastSibling();
        }
        else
        {
            popupReceiveChip.gameObject.transform.position = chairUnits[chairNumber - 2].transform.position;
            popupReceiveChip.gameObject.transform.SetParent(chairUnits[chairNumber - 2].transform);
            popupReceiveChip.transform.SetAsLastSibling();
        }

        // A positive chip shows a gain with the optional double flag, and a negative one shows a
        // loss of its absolute value, so -300 shows a decrease of 300. Zero places the popup but
        // never shows it.
        if (chip > 0)
        {
            chip = Mathf.Abs(chip);
            popupReceiveChip.SetIncreaseChip(chip, haveDouble);
            popupReceiveChip.ShowPopup();
        }
        else if (chip < 0)
        {
            chip = Mathf.Abs(chip);
            popupReceiveChip.SetDecreaseChip(chip);
            popupReceiveChip.ShowPopup();
        }
    }

    /// <summary>
    /// These panel calls do nothing when vjSeat is unassigned. Both hide variants hide the host's
    /// result before tweening the bar away.
    /// </summary>
    public void ShowVJCardBarPanel()
    {
        if (vjSeat != null) vjSeat.TweenShowTopPanel();
    }

    public void HideVJCardBarPanel()
    {
        if (vjSeat != null)
        {
            vjSeat.HideResult();
            vjSeat.TweenHideTopPanel();
        }
    }

    public void ScaleShowVJCardBarPanel()
    {
        if (vjSeat != null) vjSeat.TweenScaleShowVJCardBar();
    }

    public void ScaleHideVJCardBarPanel()
    {
        if (vjSeat != null)
        {
            vjSeat.HideResult();
            vjSeat.TweenScaleHideCardBar();
        }
    }

    public void ForceShowVJCardBarPanel()
    {
        if (vjSeat != null) vjSeat.ForceShowCardBar();
    }

    public void ForceHideVJCardBarPanel()
    {
        if (vjSeat != null) vjSeat.ForceHideCardBar();
    }
}
