/*
 * Keeps one persistent object holding the session's shared state: run mode, platform, connection
 * data, flags for the lobby, room and VJ flows, command-line values, and cached lists of items,
 * shop, news, inbox and achievements behind plain get/set properties. Other code reaches it
 * through Instance, which finds or creates the object and marks it to survive scene loads. Awake
 * makes the first copy the instance, destroys later copies once one is initialized, and records
 * the platform.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using FENRARIXCommonLibrary20;
using Facebook.Unity;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Analytics;


public class GameManager : MonoBehaviour {
    /// <summary>
    /// Cached singleton, set either by GetInstance or by the first Awake to run.
    /// </summary>
    private static GameManager instance;

    public const string KEYACCOUNTTYPEID = "GAMEACCOUNTTYPEID";
    public const string KEYACCOUNTID = "GAMEACCOUNTID";
    public const string KEYACCOUNTNAME = "GAMEACCOUNTNAME";
    public const string KEYACCOUNTGENDER = "GAMEACCOUNTGENDER";
    public const string KEYACCOUNTPROFILEPIC = "GAMEACCOUNTPROFILEPIC";

    public const string KEYACCOUNT_FIRST_PLAY = "KEYACCOUNT_FIRST_PLAY";

    public const string KEYNEWSDATE = "GAMENEWSDATE";
    public const string KEYACCOUNTUID = "GAMEACCOUNTUID";


    //
    //   ENUM
    //
    public enum RunModeType
    {
        TEST,
        COMMANDLINE,
        NORMAL,
        TESTING,
        LOCAL,
        TEST_CHARM
    };

    /// <summary>
    /// Defaults to NORMAL; being public, it can be changed in the Inspector.
    /// </summary>
    public RunModeType runMode = GameManager.RunModeType.NORMAL;
    [HideInInspector]
    public AccountType AccountPlatform;
    [HideInInspector]
    public PlatformType Platform;
    public string version = "2.7";

    //initialized
    [HideInInspector]
    public ConnectionData lobbyConnectionData; //lobby or player
    [HideInInspector]
    public ConnectionData roomConnectionData;
    [HideInInspector]
    public bool isVJMode = false;
    [HideInInspector]
    public bool isLogout = false;
    [HideInInspector]
    public bool isStartGame = false;
    [HideInInspector]
    public bool inLobby = false;
    [HideInInspector]
    public bool inRoomGamePlay = false;
    [HideInInspector]
    public bool inChallengeVJ = false;
    [HideInInspector]
    public bool inPlayerChallengeVJGamePlay = false;
    [HideInInspector]
    public bool isConnectingLobby = false;
    [HideInInspector]
    public bool isConnectingRoom = false;
    [HideInInspector]
    public bool isCreateVJRoom = false;
    [HideInInspector]
    public bool isJoiningVJGameplayRoom = false;
    [HideInInspector]
    public bool isJoiningGameplayRoom = false;
    [HideInInspector]
    public bool isJoiningVJVeiwRoom = false;
    [HideInInspector]
    public bool haveUpdateUserData = false;
    [HideInInspector]
    public bool haveLoadedAssetBundle = false;
    [HideInInspector]
    public bool inTutorial = false;

    //command line
    public static readonly string COMMAND_CONFIGMODE = "-configMode";
	public static readonly string COMMAND_LOGINTYPE = "-loginType";
	public static readonly string COMMAND_LOGINACCOUNT = "-login";
    public static readonly string COMMAND_PLAYER_NAME = "-player_name";
    public static readonly string COMMAND_TARGET = "-target";
    public string[] commandline;

    //data
    private PlayerData myPlayerData = new PlayerData();
	[HideInInspector]
	public Color imgColor;

    //manage player
    [HideInInspector]
    public List<FENRARIXFacebookFriendData> Friends = new List<FENRARIXFacebookFriendData>();
    [HideInInspector]
    public Dictionary<string, Texture2D> FacebookImgs = new Dictionary<string, Texture2D>();
    [HideInInspector]
    public Dictionary<string, Sprite> FacebookSprites = new Dictionary<string, Sprite>();
    [HideInInspector]
    public Dictionary<string, Sprite> PlayerSprites = new Dictionary<string, Sprite>();
    [HideInInspector]
    public Dictionary<string, Texture2D> PlayerImgs = new Dictionary<string, Texture2D>();
    [HideInInspector]
    public List<Texture2D> facebookTx2dList = new List<Texture2D>();

	//command line value
	[HideInInspector] public string command_configMode = "defualt";
	[HideInInspector] public string command_loginType = "defualt";
    [HideInInspector] public string command_target = string.Empty;

    //data gameplay and vj
    public RoomGroupBO roomGroupBO = new RoomGroupBO();
    public List<VJRoomData> vjRoomDataList = new List<VJRoomData>();
    public List<RoomData> roomDataList = new List<RoomData>();
    public List<RoomGroupConfig> roomGroupConfigList = new List<RoomGroupConfig>();
    public GameRoomDataBO gameplayRoomBO;
    public VJRoomBO vjRoomViewBO;

    //data
    private List<ItemBO> inventory = new List<ItemBO>();
    private List<ItemboxBO> itemboxBOList = new List<ItemboxBO>();
    private List<ItempackBO> itempackBOList = new List<ItempackBO>();
    private List<ItemBO> shop = new List<ItemBO>();
    private List<ExpTableBO> expTableList = new List<ExpTableBO>();
    private List<DailyRewardBO> dialyRewardList = new List<DailyRewardBO>();
    private List<NewsBO> newsBOList = new List<NewsBO>();
    
    private List<InboxBO> inboxBOList = new List<InboxBO>();
    private List<AchievementBO> achievementBOList = new List<AchievementBO>();
    private List<FeaturesBO> featuresBOList = new List<FeaturesBO>();
    public List<InapperchaseBO> InApps = new List<InapperchaseBO>();

    // get instance
    public static GameManager Instance {
        get {
            return GetInstance();
        }
    }

    /// <summary>
    /// Returns the cached instance, or one found in the scene, or a new GameObject named
    /// GameManager with this component. AddComponent runs Awake at once, which already sets
    /// instance to the new component while the static field is still null; the assignment here then
    /// stores the same object.
    /// </summary>
    public static GameManager GetInstance ()
    {
        if (instance == null) {
            instance = GameObject.FindObjectOfType (typeof(GameManager)) as GameManager;
            if (instance == null) {
                GameObject obj = new GameObject ("GameManager");
                instance = obj.AddComponent<GameManager> ();
                DontDestroyOnLoad (obj);
            } else {
                // DontDestroyOnLoad is given the component, and Unity applies it to the whole
                // GameObject.
                DontDestroyOnLoad (instance);
            }
        }
        return instance;
    }

    // get | set

    public PlayerData Me {
        get { return myPlayerData; }
        set { myPlayerData = value; }
    }

    public List<ItemBO> Inventory {
        get { return inventory; }
        set { inventory = value; }
    }

    public List<ItemboxBO> Itemboxs {
        get { return itemboxBOList; }
        set { itemboxBOList = value; }
    }

    public List<ItempackBO> Itempacks {
        get { return itempackBOList; }
        set { itempackBOList = value; }
    }

    public List<ItemBO> Shop {
        get { return shop; }
        set { shop = value; }
    }

    /// <summary>
    /// Linear search by item_id; returns null when the shop has no such item.
    /// </summary>
    public ItemBO GetItemShop (int item_id)
    {
        foreach(ItemBO item in shop) {
            if (item.item_id == item_id) {
                return item;
            }
        }
        return null;
    }

    public List<ExpTableBO> ExpTable {
        get { return expTableList; }
        set { expTableList = value; }
    }

    public List<DailyRewardBO> DialyRewardList {
        get { return dialyRewardList; }
        set { dialyRewardList = value; }
    }

    public List<NewsBO> News {
        get { return newsBOList; }
        set { newsBOList = value; }
    }

    public List<InboxBO> Inboxs {
        get { return inboxBOList; }
        set { inboxBOList = value; }
    }

    public List<AchievementBO> Achievements {
        get { return achievementBOList; }
        set { achievementBOList = value; }
    }

    public List<FeaturesBO> Features {
        get { return featuresBOList; }
        set { featuresBOList = value; }
    }

    //
    // Mono Behavior
    //
    private bool isInitialized =false;
    /// <summary>
    /// A second GameManager is destroyed only if the existing instance has finished Awake;
    /// otherwise it is kept but not made the instance. Destroy takes effect at the end of the
    /// frame, so the platform lines below still run on a copy being destroyed.
    /// </summary>
    void Awake ()
    {
        if (instance != null) {
            if(instance.isInitialized) {
                Destroy(this.gameObject);
            }
        } else {
            instance = this;
            DontDestroyOnLoad (this.gameObject);
        }
        // detect platform
        if (Application.platform == RuntimePlatform.IPhonePlayer) {
            Platform = PlatformType.IOS;
        } else if (Application.platform == RuntimePlatform.Android) {
            Platform = PlatformType.ANDROID;
        } else if(Application.platform == RuntimePlatform.WindowsEditor) {
            Platform = PlatformType.ANDROID;
        }

        // Marks the singleton as initialized, even when this Awake runs on a different object;
        // later copies check this flag.
        instance.isInitialized = true;
    }

    /// <summary>
    /// Looks up an item's asset name in Shop by item_id; returns an empty string when no shop item
    /// matches or when Inventory is null.
    /// </summary>
    public string GetAssetItemPathName(int item_id) {
        if(Inventory != null) {
            foreach (ItemBO item in Shop)
            {
                if (item.item_id == item_id)
                {
                    return item.asset_name;
                }
            }
        }
        return string.Empty;
    }
}
