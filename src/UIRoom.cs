/*
 * One row in the lobby room list. SetData stores a room's fields and writes its id, bet, buy-in
 * range and seat count into the row's texts. OnClickedJoinRoom asks LobbyManager to join the room
 * by the stored roomId. LB and LBC find the scene's LobbyManager and UILobbyChannel on first use
 * and cache them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIRoom : MonoBehaviour
{
    private LobbyManager lobbyManager;

    /// <summary>
    /// FindObjectOfType returns null when no such object exists. The lookup is then repeated on
    /// every access until one is found.
    /// </summary>
    public LobbyManager LB
    {
        get
        {
            if (lobbyManager == null)
                lobbyManager = FindObjectOfType<LobbyManager>();

            return lobbyManager;
        }
    }

    private UILobbyChannel uiLobbyChanal;

    public UILobbyChannel LBC
    {
        get
        {
            if (uiLobbyChanal == null)
                uiLobbyChanal = FindObjectOfType<UILobbyChannel>();

            return uiLobbyChanal;
        }
    }

    //Inspector
    public Image barImage;

    public Text roomId_txt;
    public Text bet_txt;
    public Text range_txt;
    public Text playerSize_txt;

    /// <summary>
    /// Cell index given by UILobbyChannel, matching the row's position in its sorted room list.
    /// </summary>
    public int index;
    private int roomId;
    private int minBet;
    private int maxBet;
    private int minBuyin;
    private int maxBuyin;
    private int currentSittedSize;
    private int maxPlayerSize;
    private bool hasPassword;

    private void Start()
    {
    }

    public void SetData(int index, int roomId, int minBet, int maxBet, int minBuyin, int maxBuyin, int currentSittedSize, int maxPlayerSize, bool hasPassword, Sprite barSprite)
    {
        this.index = index;
        this.roomId = roomId;
        this.minBet = minBet;
        this.maxBet = maxBet;
        this.minBuyin = minBuyin;
        this.maxBuyin = maxBuyin;
        this.currentSittedSize = currentSittedSize;
        this.maxPlayerSize = maxPlayerSize;
        this.hasPassword = hasPassword;

        roomId_txt.text = roomId.ToString();

        if (maxBet == 0)
            bet_txt.text = FENRARIXHelper.ConvertShortCurrency(minBet, 4);
        else
            bet_txt.text = FENRARIXHelper.ConvertShortCurrency(minBet, 4);

        // Buy-in is shown as minimum/maximum, and seats as seated/maximum, for example 3/6.
        range_txt.text = FENRARIXHelper.ConvertShortCurrency(minBuyin, 4) + "/" + FENRARIXHelper.ConvertShortCurrency(maxBuyin, 4);
        playerSize_txt.text = currentSittedSize + "/" + maxPlayerSize;
        barImage.sprite = barSprite;
    }

    public void OnClickedJoinRoom()
    {
        // Joins using roomId, so SetData must have run first; before that roomId is 0.
        LB.JoinRoom(roomId);
    }
}
