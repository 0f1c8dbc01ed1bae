using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Signs the player in and opens the server connections. Each login connects the lobby and sends
/// the lobby login once it is connected; ConnectToRoomServer does the same for a room. The lobby
/// address is a setting; a room's address comes from the lobby's join reply. Kept across scene
/// loads.
/// </summary>
public class FENRARIXConnectionManager : MonoBehaviour
{
    /// <summary>
    /// Lobby address settings (env GAME_LOBBY_HOST, GAME_LOBBY_PORT); tests may set them directly.
    /// </summary>
    public static string LobbyHost = Environment.GetEnvironmentVariable("GAME_LOBBY_HOST") ?? "127.0.0.1";
    public static int LobbyPort = ReadPort("GAME_LOBBY_PORT", 7001);

    /// <summary>
    /// Whether the device has a network. Nothing on the device side reports it, so it is a setting
    /// (tests turn it off); when it goes off, the internet-lost listeners fire.
    /// </summary>
    public static bool InternetReachable = true;

    private static FENRARIXConnectionManager instance;

    public static FENRARIXConnectionManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject gameObjectManager = new GameObject("FENRARIXConnectionManager");
                instance = gameObjectManager.AddComponent<FENRARIXConnectionManager>();
                DontDestroyOnLoad(gameObjectManager);
            }
            return instance;
        }
    }

    // The account of the last login, sent again by every later lobby or room login. Avatar and
    // birthday go out empty.
    private string accountId = string.Empty;
    private AccountType accountType = AccountType.NOTHING;
    private string accountName = string.Empty;
    private int accountSex;

    private bool isLobbyLoginPending;
    private bool isRoomLoginPending;
    private int roomId;
    private string roomPassword;

    private bool wasInternetReachable = true;
    private int totalLostConnection;

    private UnityAction<bool> onFacebookLoginFail;
    private UnityAction onFacebookLogout;
    private UnityAction onInternetConnectionLost;
    private UnityAction onLeaveTimeout;

    static int ReadPort(string name, int defaultPort)
    {
        int port;
        return int.TryParse(Environment.GetEnvironmentVariable(name), out port) ? port : defaultPort;
    }

    GameManager GM
    {
        get { return GameManager.Instance; }
    }

    void Update()
    {
        // The states report a connection only through Connected(), so the logins wait for it here.
        FENRARIXGameLobbyState lobby = FENRARIXGameLobbyState.Instance;
        if (isLobbyLoginPending && lobby.Connected())
        {
            isLobbyLoginPending = false;
            lobby.RequestLogin(GM.version, accountId, (int)accountType, accountName, accountSex, string.Empty, string.Empty, (int)GM.Platform);
        }

        FENRARIXGameRoomState room = FENRARIXGameRoomState.Instance;
        if (isRoomLoginPending && room.Connected())
        {
            isRoomLoginPending = false;
            room.RequestLoginRoomServer(accountId, (int)accountType, accountName, accountSex, string.Empty, string.Empty, (int)GM.Platform, roomId, roomPassword);
        }

        if (wasInternetReachable && !InternetReachable)
        {
            LostConnection();
        }
        wasInternetReachable = InternetReachable;
    }

    #region Login
    /// <summary>
    /// A returning guest keeps the id stored at registration; without one a new id is made.
    /// </summary>
    public void LoginGuest(string name)
    {
        if (!PlayerPrefs.HasKey(GameManager.KEYACCOUNTID))
        {
            PlayerPrefs.SetString(GameManager.KEYACCOUNTID, Guid.NewGuid().ToString("N"));
        }
        PlayerPrefs.SetInt(GameManager.KEYACCOUNTTYPEID, (int)AccountType.GUEST);
        Login(PlayerPrefs.GetString(GameManager.KEYACCOUNTID), AccountType.GUEST, name, PlayerPrefs.GetInt(GameManager.KEYACCOUNTGENDER));
    }

    public void RegisterGuest(string name, int gender)
    {
        PlayerPrefs.SetString(GameManager.KEYACCOUNTID, Guid.NewGuid().ToString("N"));
        PlayerPrefs.SetString(GameManager.KEYACCOUNTNAME, name);
        PlayerPrefs.SetInt(GameManager.KEYACCOUNTGENDER, gender);
        LoginGuest(name);
    }

    /// <summary>
    /// The Facebook id is not stored: KEYACCOUNTID stays the guest's. Only the account kind is
    /// kept, for the next auto login.
    /// </summary>
    public void LoginFacebook()
    {
        if (!FacebookSignIn.LogIn())
        {
            // The sign-in fails only when no user signs in: the player cancelled it.
            onFacebookLoginFail?.Invoke(true);
            return;
        }
        PlayerPrefs.SetInt(GameManager.KEYACCOUNTTYPEID, (int)AccountType.FACEBOOK);
        GM.Me.facebook_uid = FacebookSignIn.UserId;
        Login(FacebookSignIn.UserId, AccountType.FACEBOOK, FacebookSignIn.UserName, 0);
    }

    // Launch-argument logins (host and bot accounts) are not stored.
    public void LoginManual(string account, string playerName)
    {
        Login(account, AccountType.GUEST, playerName, 0);
    }

    public void LoginBot(string account)
    {
        Login(account, AccountType.GUEST, account, 0);
    }

    void Login(string id, AccountType type, string name, int sex)
    {
        accountId = id;
        accountType = type;
        accountName = name;
        accountSex = sex;
        GM.AccountPlatform = type;
        ConnectToLobbyServer();
    }

    /// <summary>
    /// Connects the lobby (if not connected yet) and logs in again with the last account.
    /// </summary>
    public void ConnectToLobbyServer()
    {
        isLobbyLoginPending = true;
        FENRARIXGameLobbyState.Instance.Connect(LobbyHost, LobbyPort);
    }

    public void ConnectToRoomServer(string ip, int port, int roomId, string password)
    {
        this.roomId = roomId;
        roomPassword = password;
        isRoomLoginPending = true;
        FENRARIXGameRoomState.Instance.Connect(ip, port);
    }

    public bool IsFBLogged
    {
        get { return FacebookSignIn.IsLoggedIn; }
    }

    public void LogoutFacebook()
    {
        FacebookSignIn.LogOut();
        if (GetCurrentAccountPlatform() == AccountType.FACEBOOK)
        {
            PlayerPrefs.DeleteKey(GameManager.KEYACCOUNTTYPEID);
        }
        onFacebookLogout?.Invoke();
    }

    /// <summary>
    /// Forgets the stored account, so the next guest login registers anew.
    /// </summary>
    public static void ClearRegis()
    {
        PlayerPrefs.DeleteKey(GameManager.KEYACCOUNTTYPEID);
        PlayerPrefs.DeleteKey(GameManager.KEYACCOUNTID);
        PlayerPrefs.DeleteKey(GameManager.KEYACCOUNTNAME);
        PlayerPrefs.DeleteKey(GameManager.KEYACCOUNTGENDER);
        PlayerPrefs.DeleteKey(GameManager.KEYACCOUNTPROFILEPIC);
    }

    public static AccountType GetCurrentAccountPlatform()
    {
        if (!PlayerPrefs.HasKey(GameManager.KEYACCOUNTTYPEID))
        {
            return AccountType.NOTHING;
        }
        return (AccountType)PlayerPrefs.GetInt(GameManager.KEYACCOUNTTYPEID);
    }
    #endregion Login

    #region Internet
    public bool IsConnectivityInternet
    {
        get { return InternetReachable; }
    }

    /// <summary>
    /// Losses so far; the listeners see the count before the loss they are told of.
    /// </summary>
    public int TotalLostConnection
    {
        get { return totalLostConnection; }
    }

    void LostConnection()
    {
        onInternetConnectionLost?.Invoke();
        totalLostConnection++;
    }

    /// <summary>
    /// Waits up to the given seconds for the network; calls onWorking if it is back, else reports
    /// the loss again.
    /// </summary>
    public void VetiflyInternet(float seconds, UnityAction onWorking)
    {
        StartCoroutine(WaitForInternet(seconds, onWorking));
    }

    IEnumerator WaitForInternet(float seconds, UnityAction onWorking)
    {
        float timeEnd = Time.time + seconds;
        while (!InternetReachable && Time.time < timeEnd)
        {
            yield return null;
        }

        if (InternetReachable)
        {
            onWorking?.Invoke();
        }
        else
        {
            LostConnection();
        }
    }

    public void OnLeaveTimeout()
    {
        onLeaveTimeout?.Invoke();
    }
    #endregion Internet

    #region Listener
    public void AddFacebookLoginFailHandle(UnityAction<bool> action) { onFacebookLoginFail += action; }
    public void RemoveFacebookLoginFailHandle(UnityAction<bool> action) { onFacebookLoginFail -= action; }
    public void AddFacebookLogoutEvent(UnityAction action) { onFacebookLogout += action; }
    public void RemoveFacebookLogoutHandle(UnityAction action) { onFacebookLogout -= action; }
    public void AddInternetConnectionLostEvent(UnityAction action) { onInternetConnectionLost += action; }
    public void RemoveInternetConnectionLost(UnityAction action) { onInternetConnectionLost -= action; }
    public void AddLeaveTimeout(UnityAction action) { onLeaveTimeout += action; }
    public void RemoveLeaveTimeout(UnityAction action) { onLeaveTimeout -= action; }
    #endregion Listener
}
