/*
 * Holds table settings, phase flags and the list of players at the table, along with the local
 * player in myPlayer. Player entries are keyed by uid: AddPlayerData ignores a uid already held.
 * The two update methods copy fields from the incoming data onto the matching entry, and onto
 * myPlayer when the uid is the local player's.
 */
using LitJson;
using System.Collections.Generic;
using UnityEngine;

public class GameplayManagerBase : FENRARIXBase {
    protected int min_bet;
    protected int max_bet;
    protected int min_buyin;
    protected int max_buyin;

    protected bool isOpeningBuyin;
    protected bool isBetting;
    protected bool isTurning;
    protected bool isMeSuccessGamble;
    protected bool isGoingToLobby;
    protected bool isStanding;

    protected int startTime;
    protected bool onStartTime;
    protected int m_chairNumberCurrentTurn;

    protected PlayerData myPlayer;
    protected GameRoomDataBO gameRoomDataBO;

    public StateGameType PhaseTable {
        get {
            return phaseTable;
        }
    }
    protected StateGameType phaseTable;
    protected bool isFirstSit = true;
    protected bool isFirstBet = true;

    public int MinBet {
        get {
            return min_bet;
        }
    }

    protected List<PlayerData> m_playerDataList = new List<PlayerData>();

    protected override void Awake() {
        base.Awake();
    }
    /// <summary>
    /// Appends only when no entry has this uid; on a duplicate, the entry already held is kept, not
    /// the new one.
    /// </summary>
    public void AddPlayerData(PlayerData playerData) {
        bool haveAdd = false;
        if (m_playerDataList != null) {
            foreach (PlayerData playerdata in m_playerDataList) {
                if (playerdata.uid == playerData.uid) {
                    haveAdd = true;
                }
            }
            if (haveAdd == false) {
                m_playerDataList.Add(playerData);
            }
        }
        else {
            m_playerDataList = new List<PlayerData>();
            m_playerDataList.Add(playerData);
        }
    }
    /// <summary>
    /// Removes the first entry with this uid and stops.
    /// </summary>
    protected void ClearPlayerData(int uid) {
        for (int i = 0; i < m_playerDataList.Count; i++) {
            if (m_playerDataList[i].uid == uid) {
                m_playerDataList.RemoveAt(i);
                i--;
                return;
            }
        }
    }
    /// <summary>
    /// myPlayer is updated inside the loop, so it changes only when the list has at least one
    /// entry. It also takes no cost here, while the matching list entry does.
    /// </summary>
    protected void UpdateStatusPlayerData(PlayerData playerData) {
        for (int i = 0; i < m_playerDataList.Count; i++) {
            if (playerData.uid == myPlayer.uid) {
                myPlayer.isPlay = playerData.isPlay;
                myPlayer.buyin = playerData.buyin;
                myPlayer.chairNumber = playerData.chairNumber;
                myPlayer.play_life = playerData.play_life;
            }
            if (m_playerDataList[i].uid == playerData.uid) {
                m_playerDataList[i].isPlay = playerData.isPlay;
                m_playerDataList[i].cost = playerData.cost;
                m_playerDataList[i].buyin = playerData.buyin;
                m_playerDataList[i].chairNumber = playerData.chairNumber;
                m_playerDataList[i].play_life = playerData.play_life;
            }
        }
    }
    /// <summary>
    /// Copies cost and buyin, matching by uid the same way as the status update.
    /// </summary>
    protected void UpdateWalletPlayerData(PlayerData playerData) {
        for (int i = 0; i < m_playerDataList.Count; i++) {
            if (playerData.uid == myPlayer.uid) {
                myPlayer.cost = playerData.cost;
                myPlayer.buyin = playerData.buyin;
            }
            if (m_playerDataList[i].uid == playerData.uid) {
                m_playerDataList[i].cost = playerData.cost;
                m_playerDataList[i].buyin = playerData.buyin;
            }
        }
    }
}
