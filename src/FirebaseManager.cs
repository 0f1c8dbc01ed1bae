/*
 * Keeps one persistent FirebaseManager that starts Firebase, then relays analytics calls and
 * push-message, token and dynamic-link events to the rest of the game. GetInstance finds or
 * creates the object and Awake destroys any duplicate, so only the registered instance initialises
 * Firebase. Initialisation checks dependencies, repairing them asynchronously if needed, then
 * enables analytics, subscribes to messaging and dynamic-link events and fires the initialize
 * listeners. SDK callbacks are forwarded to serialized UnityEvents that can be wired in the
 * Inspector, and OnDestroy undoes the subscriptions only when initialisation had completed.
 */
using UnityEngine;
using UnityEngine.Events;
using Firebase;
using Firebase.Analytics;
using Firebase.Messaging;
using Firebase.DynamicLinks;


public class FirebaseManager : FENRARIXBase
{
    public static FirebaseManager Instance
    {
        get { return GetInstance(); }
    }
    private static FirebaseManager _instance;
    private bool _isInitialized;
    private DependencyStatus _dependencyStatus = DependencyStatus.UnavailableOther;
    /// <summary>
    /// Empty until the SDK raises TokenReceived; callers reading Token earlier get an empty string.
    /// </summary>
    private string _token = string.Empty;

    private UnityEvent m_OnInitialize = new UnityEvent();

    [Header("Firebase Messaging Handle Event")]
    [Space(5)]
    [SerializeField]
    private FirebaseMessageReceivedEvent m_OnMessageReceived = new FirebaseMessageReceivedEvent();

    [Space(5)]
    [Header("Firebase Dynamic Link Handle Event")]
    [Space(5)]
    [SerializeField]
    private FirebaseDynamicLinkReceivedEvent m_OnDynamicLinkReceived = new FirebaseDynamicLinkReceivedEvent();

    public static FirebaseManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = FindObjectOfType<FirebaseManager>();
            if (_instance == null)
            {
                GameObject temp = new GameObject("FirebaseManager");
                _instance = temp.AddComponent<FirebaseManager>();
            }

            // Covers both the found and the newly created object, so the singleton survives scene
            // loads.
            DontDestroyOnLoad(_instance);
        }

        return _instance;
    }

    public bool IsInitialized
    {
        get { return _isInitialized; }
    }

    public string Token
    {
        get { return _token; }
    }

    public FirebaseMessageReceivedEvent onMessageReceived
    {
        // Assigning replaces the whole event, so listeners added to the previous instance stop
        // receiving callbacks; assigning null silences forwarding, which the null checks in the
        // handlers allow.
        set { m_OnMessageReceived = value; }
        get { return m_OnMessageReceived; }
    }

    public FirebaseDynamicLinkReceivedEvent onDynamicLinkReceived
    {
        set { m_OnDynamicLinkReceived = value; }
        get { return m_OnDynamicLinkReceived; }
    }

    protected override void Awake()
    {
        base.Awake();
        GetInstance();
        // If another FirebaseManager was registered first, this copy removes its own GameObject
        // before it can initialise Firebase a second time.
        if (this != _instance)
        {
            Destroy(gameObject);
            return;
        }

        if (!_isInitialized)
        {
            InitializeFirebase();
        }
    }

    void OnDestroy()
    {
        if (_isInitialized)
        {
            FirebaseAnalytics.SetAnalyticsCollectionEnabled(false);
            FirebaseMessaging.TokenReceived -= OnTokenReceived;
            FirebaseMessaging.MessageReceived -= OnMessageReceived;
            DynamicLinks.DynamicLinkReceived -= OnDynamicLinkReceived;
        }
    }

    private void InitializeFirebase()
    {
        _dependencyStatus = FirebaseApp.CheckDependencies();
        if (_dependencyStatus != DependencyStatus.Available)
        {
            // ContinueWith without a scheduler runs the continuation on a thread-pool thread, so
            // in this branch the components and any initialize listeners are set up off Unity's
            // main thread.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                _dependencyStatus = FirebaseApp.CheckDependencies();
                if (_dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebaseComponents();
                }
                else
                {
                    FENRARIXUnityDebug.Log("Could not resolve all Firebase dependencies: " + _dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebaseComponents();
        }
    }

    private void InitializeFirebaseComponents()
    {
        // Set before subscribing and invoking listeners so that AddInitializeListener calls made
        // from then on run the callback immediately instead of queuing it.
        _isInitialized = true;
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        FirebaseMessaging.TokenRegistrationOnInitEnabled = true;
        FirebaseMessaging.TokenReceived += OnTokenReceived;
        FirebaseMessaging.MessageReceived += OnMessageReceived;
        DynamicLinks.DynamicLinkReceived += OnDynamicLinkReceived;

        if (m_OnInitialize != null)
        {
            m_OnInitialize.Invoke();
        }
    }

    public void AddInitializeListener(UnityAction callback)
    {
        // Once initialised, the callback runs at once and is never stored, so
        // RemoveInitializeListener has nothing to remove for it.
        if (_isInitialized)
        {
            callback();
            return;
        }

        if (m_OnInitialize != null)
        {
            m_OnInitialize.AddListener(callback);
        }
    }

    public void RemoveInitializeListener(UnityAction callback)
    {
        if (m_OnInitialize != null)
        {
            m_OnInitialize.RemoveListener(callback);
        }
    }

    public void AnalyticsSetCurrentScene(string screenName, string screenClass)
    {
        FirebaseAnalytics.SetCurrentScreen(screenName, screenClass);
    }

    public void AnalyticsLogEvent(FirebaseAnalyticPackage package)
    {
        // With no containers the event is logged without parameters, and skipped entirely if the
        // name is null or empty; the parameter branch does not check the name.
        if(package.containersCount <= 0)
        {
            if(!string.IsNullOrEmpty(package.PackageName))
            {
                FirebaseAnalytics.LogEvent(package.PackageName);
            }
        }
        else {
            // containersCount sets the length, so with containersCount 2 only Contianers[0] and
            // Contianers[1] become parameters even if the list holds more.
            Parameter[] listParam = new Parameter[package.containersCount];
            for (int i = 0; i < listParam.Length; i++)
            {
                listParam[i] = new Parameter(package.Contianers[i].key, package.Contianers[i].value);
            }

            FirebaseAnalytics.LogEvent(package.PackageName, listParam);
        }
    }

    public void AnalyticsSetUserProperty(FirebaseAnalyticPackage package)
    {
        if (package.containersCount <= 0)
            return;

        for (int i = 0; i < package.containersCount; i++)
        {
            // Example: keys user_id and user_vip give one SetUserId call with the first value and
            // one SetUserProperty call for user_vip.
            if (package.Contianers[i].key.Equals(FirebaseAnalyticsDefine.prop_user_id))
            {
                FirebaseAnalytics.SetUserId(package.Contianers[i].value);
            }
            else
            {
                FirebaseAnalytics.SetUserProperty(package.Contianers[i].key, package.Contianers[i].value);
            }
        }
    }

    private void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
        FENRARIXUnityDebug.Log("Receive d Registration Token");
        this._token = token.Token;
    }

    private void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
        FENRARIXUnityDebug.Log("Received a new message from : " + e.Message.From);

        if (m_OnMessageReceived != null)
        {
            m_OnMessageReceived.Invoke(e);
        }
    }

    private void OnDynamicLinkReceived(object sender, ReceivedDynamicLinkEventArgs args)
    {
        FENRARIXUnityDebug.Log(System.String.Format("Received dynamic link {0}", args.ReceivedDynamicLink.Url.OriginalString));

        if (m_OnDynamicLinkReceived != null)
        {
            m_OnDynamicLinkReceived.Invoke(args);
        }
    }
}
