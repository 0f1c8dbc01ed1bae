using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using UnityAds = UnityEngine.Advertisements.Advertisement;
using UnityAdsResult = UnityEngine.Advertisements.ShowResult;
using GoogleN = GoogleMobileAds.Api;
using MediationN = GoogleMobileAds.Api.Mediation;

using IxrarixFrame.Managers;

[Serializable]
public class AdsSystem_PriorityData
{
    public List<AdsSystem_AdsData> ads_priorities;
}

[Serializable]
public class AdsSystem_AdsData
{
    public int id;
    public string ads_name;
    public int priority;
}

public class AdsManager : MonoBehaviour
{
    //===============================
    //**       Singleton         **
    private static AdsManager _instance;
    public static AdsManager Instance
    {
        get { return GetInstance(); }
    }
    public static AdsManager GetInstance()
    {
        if (_instance == null)
        {
            // Reuses a manager already in the scene before creating a new one, so only one
            // instance is kept across scene loads.
            _instance = FindObjectOfType<AdsManager>();
            if (_instance == null)
            {
                //--- Create NEW ---//
                GameObject instance = new GameObject("AdsManger");
                _instance = instance.AddComponent<AdsManager>();
                DontDestroyOnLoad(instance);
            }
            else
            {
                //--- Set this object to DontDestroy ---//
                DontDestroyOnLoad(_instance);
            }
        }
        return _instance;
    }
    //===============================

    private void Awake()
    {
        GetInstance();
        // A second copy created by a scene load destroys its own GameObject, but the rest of Awake
        // still runs for it.
        if (this != _instance)
        {
            Destroy(gameObject);
        }

        if (_gameManager == null)
        {
            _gameManager = GameManager.GetInstance();    
        }
    }

    #region At Value Declaration
    // The ad networks' order is a config file; a setting moves it (the server stand-in serves one).
    public static string setting_priorityFilePath = System.Environment.GetEnvironmentVariable("GAME_ADS_CONFIG_URL") ?? "http://127.0.0.1:7003/config/AdsPriority";

    [Header("Unity Ads")]
    [SerializeField] private string unityAds_androidGameId = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    [SerializeField] private string unityAds_iosGameId = "YOUR_UNITY_ADS_IOS_GAME_ID";
    [SerializeField] private bool unityAds_testMode = false;
    private UnityEngine.Advertisements.ShowOptions unityAds_Option = new UnityEngine.Advertisements.ShowOptions();

    [Space(10)]
    [Header("AdMob")]
    [SerializeField] private string adMob_iosAppId = "YOUR_ADMOB_IOS_APP_ID";
    [SerializeField] private string adMob_androidAppId = "YOUR_ADMOB_ANDROID_APP_ID";
    [SerializeField] private bool adMob_testMode = false;
    private string adMob_liveBannerId = "YOUR_ADMOB_BANNER_ID";
    private string adMob_liveInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    private string adMob_liveRewardedVideoId = "YOUR_ADMOB_REWARDED_VIDEO_ID";
    private string adMob_testBannerId = "YOUR_ADMOB_BANNER_ID";
    private string adMob_testInterstitialId = "YOUR_ADMOB_INTERSTITIAL_ID";
    private string adMob_testRewardedVideoId = "YOUR_ADMOB_TEST_REWARDED_VIDEO_ID";
    private string adColony_interstitialZoneId = "YOUR_ADCOLONY_INTERSTITIAL_ZONE_ID";
    private string adColony_rewardedZoneId = "YOUR_ADCOLONY_REWARDED_ZONE_ID";
    private string adMob_bannerId = string.Empty;
    private string adMob_interstitialId = string.Empty;
    private string adMob_RewardedVideoId = string.Empty;
    private GoogleN.AdRequest adMob_bannerAdRequest = null;
    private GoogleN.AdRequest adMob_interstitialAdRequest = null;
    private GoogleN.AdRequest adMob_RewardedBasedVideoAdRequest = null;

    private GoogleN.InterstitialAd adMob_interstitial;
    private GoogleN.RewardBasedVideoAd adMob_rewardedBasedVideo;
    private Dictionary<string, BannerViewObject> adMob_bannerDict = new Dictionary<string, BannerViewObject>();
    #endregion

    private Coroutine _openAdsCoroutine = null;
    private AdsSystem_PriorityData priorities;

    private AdsType _availableAds = AdsType.None;
    private AdsResult _adsResult = AdsResult.Unknown;
    private AdsResultCallBackMethod _callBack = null;
    private bool _isShowingAds = false;
    private bool _unityAdsInitialize = false;
    private bool _adMobInitialize = false;
    private bool _adMobVideoStarted = false;
    private bool _adMobRewardAvailability = false;
    private bool _adMobIsLoadingVideo = false;
    private bool _adMobIsLoadingInterstitial = false;
    private static int _playInterval = 2;

    public IEnumerator Initialize()
    {
        StartCoroutine(UnityAds_Initialize());

        yield return StartCoroutine(LoadPriorities());

        yield return StartCoroutine(AdMob_Initialize());
    }

    #region ADs System
    public void OpenAds(AdsResultCallBackMethod _successCallback = null)
    {
        // Only one ad flow at a time; a second call while one is running is dropped and its
        // callback is never invoked.
        if (_openAdsCoroutine != null) { return; }
        _openAdsCoroutine = StartCoroutine(Internal_OpenAds(_successCallback));
    }

    private IEnumerator Internal_OpenAds(AdsResultCallBackMethod _successCallback = null)
    {
        // The flag is set before the priority search so a handler that reports a result early,
        // such as the None case below, still ends the wait loop.
        _isShowingAds = true;
        _callBack = _successCallback;
        _adsResult = AdsResult.Unknown;
        _availableAds = AdsType.None;

        UI_LoadingPage.OpenPage(true);
        yield return StartCoroutine(SelectAdsByPriority());
        switch (_availableAds)
        {
            case AdsType.UnityAds:
                UnityAds_ShowRewardedVideo();
                break;
            case AdsType.AdMob:
                AdMob_ShowRewardedBasedVideo();
                break;
            case AdsType.None:
                // No network was ready, so this reports Fail at once and the wait loop below exits
                // on its first check.
                CallbackAdsResult(AdsResult.Fail);
                break;
        }

        // Polls once per frame until a result handler clears _isShowingAds; the callback and
        // cleanup below run only after that, so a show path that never reports a result keeps the
        // loading page open and blocks further OpenAds calls.
        while (_isShowingAds)
        {
			// Mute background sound while adMob is playing
			if (_adMobVideoStarted)
			{
				// -80 is applied every frame while the AdMob video is open, so a volume change
				// made elsewhere during playback is overridden on the next frame.
				FENRARIXSoundManager.Instance.SetMasterVolume(-80f);
			}
            yield return null;
        }

        UI_LoadingPage.ClosePage();
        // Volume is restored to 0 even when the ad never muted it.
        FENRARIXSoundManager.Instance.SetMasterVolume(0f);
        
        if(_callBack != null) { _callBack.Invoke(_adsResult); }

        // Cleared here so a reward flag from this show cannot turn a later close into Success.
        _adMobRewardAvailability = false;
        // Cleared last, so OpenAds ignores new requests until the callback has run.
        _openAdsCoroutine = null;
    }

    private AdsType GetAdsType(string _adsName)
    {
        // Matching ignores case, so "UnityAds" and "ADMOB" both match; a null name throws here.
        _adsName = _adsName.ToLower();
        switch (_adsName)
        {
            case "unityads": return AdsType.UnityAds;
            case "admob": return AdsType.AdMob;
            default: return AdsType.None;
        }
    }

    private IEnumerator LoadPriorities()
    {
        WWW www = new WWW(setting_priorityFilePath);
        yield return www;

        // A failed request or a body without ads_priorities sorts nothing; with no list loaded,
        // SelectAdsByPriority then finds no network.
        if (!string.IsNullOrEmpty(www.error)) { yield break; }
        try
        {
            priorities = JsonUtility.FromJson<AdsSystem_PriorityData>(www.text);
        }
        catch (ArgumentException)
        {
            priorities = null;
        }
        if (priorities == null || priorities.ads_priorities == null) { yield break; }
        // Sorts ascending, so the entry with the smallest priority number is tried first; entries
        // with equal priority keep no guaranteed order because List.Sort is not stable.
        priorities.ads_priorities.Sort(delegate (AdsSystem_AdsData a, AdsSystem_AdsData b)
        {
            if (a.priority == b.priority) { return 0; }
            if (a.priority < b.priority) { return -1; }
            return 1;
        });
    }

    /// <summary>
    /// Picks the first entry in sorted order whose network is ready right now and leaves
    /// _availableAds as None if none is; unknown names are skipped.
    /// </summary>
    private IEnumerator SelectAdsByPriority()
    {
        if (priorities == null || priorities.ads_priorities == null) { yield break; }
        for (int i = 0; i < priorities.ads_priorities.Count; i++)
        {
            AdsType selectedAds = GetAdsType(priorities.ads_priorities[i].ads_name);
            bool available = false;

            switch (selectedAds)
            {
                case AdsType.UnityAds:
                    available = UnityAds_IsReady();
                    break;
                case AdsType.AdMob:
                    // AdMob only counts as available once it is initialized, not once a video is
                    // loaded; an unloaded video is reported as Fail when the show is attempted.
                    available = _adMobInitialize;
                    break;
                default:
                    break;
            }

            if (available)
            {
                _availableAds = selectedAds;
                yield break;
            }
            else { continue; }
        }
    }
    #endregion

    #region AdMob
    /// <summary>
    /// BannerView that tracks its own load state so ShowBanner can decide between showing and
    /// re-requesting.
    /// </summary>
    private class BannerViewObject : GoogleN.BannerView
    {
        public BannerViewObject(string adUnitId, GoogleN.AdSize adSize, GoogleN.AdPosition adPosition) : base(adUnitId, adSize, adPosition)
        {
            IsLoaded = false;
            IsLoading = false;
            SetupHandleEvents();
        }

        public BannerViewObject(string adUnitId, GoogleN.AdSize adSize, int x, int y) : base(adUnitId, adSize, x, y)
        {
            IsLoaded = false;
            IsLoading = false;
            SetupHandleEvents();
        }

        public bool IsLoaded { get; private set; }
        public bool IsLoading { get; private set; }
        public void LoadBannerAd(GoogleN.AdRequest request)
        {
            // Set before LoadAd so AdMob_RequestBanner skips a second request until a loaded or
            // failed event clears it.
            IsLoading = true;
            LoadAd(request);
        }

        private void SetupHandleEvents()
        {
            OnAdLoaded += new EventHandler<EventArgs>(HandleOnAdLoaded);
            OnAdFailedToLoad += new EventHandler<GoogleN.AdFailedToLoadEventArgs>(HandleOnAdFailedToLoad);
            OnAdOpening += new EventHandler<EventArgs>(HandleOnAdOpened);
            OnAdClosed += new EventHandler<EventArgs>(HandleOnAdClosed);
            OnAdLeavingApplication += new EventHandler<EventArgs>(HandleOnAdLeaveApplication);
        }

        private void HandleOnAdLoaded(object sender, EventArgs args)
        {
            IsLoaded = true;
            IsLoading = false;
        }

        private void HandleOnAdFailedToLoad(object sender, GoogleN.AdFailedToLoadEventArgs args)
        {
            IsLoaded = false;
            IsLoading = false;
        }

        private void HandleOnAdOpened(object sender, EventArgs args)
        {
        }

        private void HandleOnAdClosed(object sender, EventArgs args)
        {
        }

        private void HandleOnAdLeaveApplication(object sender, EventArgs args)
        {
        }
    }

    public void CreateBanner(string _name)
    {
        // Creates nothing when the name is already taken or AdMob is not initialized, so callers
        // get no error in those cases.
        if (Internal_CheckBannerStatus(_name) && _adMobInitialize)
        {
            // Screen diagonal in inches from pixels and dpi; for example 1080x1920 at 480 dpi
            // gives 2.25 by 4 inches, about 4.6 inches, which gets the standard Banner. A dpi of 0
            // makes this infinite and selects Leaderboard.
            float sizeX = Screen.width / Screen.dpi;
            float sizeY = Screen.height / Screen.dpi;
            float deviceSize = Mathf.Sqrt(Mathf.Pow(sizeX, 2) + Mathf.Pow(sizeY, 2));

            Debug.Log("Request Create Banner with device size : " + deviceSize + " inches");
            if (deviceSize >= 6.5f)
            {
                CreateBanner(_name, GoogleN.AdSize.Leaderboard, GoogleN.AdPosition.Bottom);
            }
            else
            {
                CreateBanner(_name, GoogleN.AdSize.Banner, GoogleN.AdPosition.Bottom);
            }
        }
    }

    public void CreateBanner(string _name, GoogleN.AdSize _size, GoogleN.AdPosition _position)
    {
        if (Internal_CheckBannerStatus(_name) && _adMobInitialize)
        {
            var _bannerView = new BannerViewObject(adMob_bannerId, _size, _position);
            Internal_CreateBanner(_name, _bannerView);
        }
    }

    public void CreateBanner(string _name, GoogleN.AdSize _size, int _positionX, int _positionY)
    {
        if (Internal_CheckBannerStatus(_name) && _adMobInitialize)
        {
            var _bannerView = new BannerViewObject(adMob_bannerId, _size, _positionX, _positionY);
            Internal_CreateBanner(_name, _bannerView);
        }
    }

    public void CreateBanner(string _name, int _sizeX, int _sizeY, int _positionX, int _positionY)
    {
        if (Internal_CheckBannerStatus(_name) && _adMobInitialize)
        {
            var _bannerView = new BannerViewObject(adMob_bannerId, new GoogleN.AdSize(_sizeX, _sizeY), _positionX, _positionY);
            Internal_CreateBanner(_name, _bannerView);
        }
    }

    public void CreateBanner(string _name, RectTransform _bannerRect, RectTransform _rootCanvas, RenderMode _canvasRenderMode)
    {
        if (Internal_CheckBannerStatus(_name) && _adMobInitialize)
        {
            Vector2 _posForCreate;
            int _width, _height, _posX, _posY;
            // Scales pixel sizes against a 320 dpi reference; for example at 480 dpi the ratio is
            // 0.667.
            float _ratio = (320f / Screen.dpi);

            // Converts the rect size from canvas units to ad units through the screen to canvas
            // ratio, the dpi ratio and a factor of 0.5.
            _width = Mathf.RoundToInt(_bannerRect.rect.size.x * Screen.width * _ratio * 0.5f / _rootCanvas.sizeDelta.x);
            _height = Mathf.RoundToInt(_bannerRect.rect.size.y * Screen.height * _ratio * 0.5f / _rootCanvas.sizeDelta.y);
            if (_canvasRenderMode == RenderMode.ScreenSpaceOverlay)
            {
                _posForCreate = Camera.main.ScreenToViewportPoint(_bannerRect.position);
            }
            else
            {
                _posForCreate = Camera.main.WorldToViewportPoint(_bannerRect.position);
            }
            // Viewport y grows upward while the banner offset is measured from the top, so y is
            // flipped.
            _posForCreate.y = 1 - _posForCreate.y;

            _posX = Mathf.RoundToInt(_posForCreate.x * Screen.width * 0.5f * _ratio);
            _posY = Mathf.RoundToInt(_posForCreate.y * Screen.height * 0.5f * _ratio);
            var _bannerView = new BannerViewObject(adMob_bannerId, new GoogleN.AdSize(_width, _height), _posX, _posY);
            Internal_CreateBanner(_name, _bannerView);
        }
    }

    private void Internal_CreateBanner(string _name, BannerViewObject _bannerViewObj)
    {
        // Dictionary.Add throws on a duplicate name; the public overloads check the name first to
        // avoid that.
        adMob_bannerDict.Add(_name, _bannerViewObj);
        AdMob_RequestBanner(_bannerViewObj);
        // Created banners start hidden until ShowBanner is called.
        _bannerViewObj.Hide();
    }

    private bool Internal_CheckBannerStatus(string _name)
    {
        BannerViewObject _view;
        // A missing name leaves _view null, so absent and stored-null entries both count as free.
        adMob_bannerDict.TryGetValue(_name, out _view);
        if(_view == null) { return true; }
        else { return false; }
    }

    public bool ShowBanner(string _name)
    {
        BannerViewObject _view;
        adMob_bannerDict.TryGetValue(_name, out _view);
        if (_view != null)
        {
            if (_view.IsLoaded) { _view.Show(); }
            else { AdMob_RequestBanner(_view); }
            // Returns true when the banner exists, whether or not it was shown.
            return true;
        }
        else { return false; }    
    }

    public void CloseBanner(string _name)
    {
        BannerViewObject _view;
        adMob_bannerDict.TryGetValue(_name, out _view);
        if (_view != null)
        {
            _view.Hide();
        }
    }

    public void DestroyBanner(string _name)
    {
        BannerViewObject _view;
        adMob_bannerDict.TryGetValue(_name, out _view);
        if (_view != null)
        {
            _view.Destroy();
            // Removed after Destroy so the name can be used again by CreateBanner.
            adMob_bannerDict.Remove(_name);
        }
    }

    /// <summary>
    /// This is the single place that ends the wait loop in Internal_OpenAds.
    /// </summary>
    private void CallbackAdsResult(AdsResult result)
    {
        _adsResult = result;
        _isShowingAds = false;
    }
    #endregion

    #region UnityAds
    private IEnumerator UnityAds_Initialize()
    {
        if (UnityAds.isSupported)
        {
            // The iOS game id is used on iOS and the Android game id on other platforms.
#if UNITY_IOS
            string gameId = unityAds_iosGameId;
#else
            string gameId = unityAds_androidGameId;
#endif

            UnityAds.Initialize(gameId, unityAds_testMode);
        }

        // Waits until either the SDK reports initialized or an ad is ready.
        while (!UnityAds.isInitialized && !UnityAds.IsReady())
        {
            yield return null;
        }

        if (unityAds_Option != null)
        {
            unityAds_Option.resultCallback = UnityAds_CallBack;
        }

        _unityAdsInitialize = true;
    }

    private bool UnityAds_IsReady()
    {
        return _unityAdsInitialize && UnityAds.isInitialized && UnityAds.IsReady();
    }

    private void UnityAds_ShowRewardedVideo()
    {
        if (UnityAds.IsReady())
        {
            UnityAds.Show(unityAds_Option);
        }
    }

    private void UnityAds_CallBack(UnityAdsResult _result)
    {
        switch (_result)
        {
            case UnityAdsResult.Finished:
                CallbackAdsResult(AdsResult.Success);
                break;
            case UnityAdsResult.Failed:
                CallbackAdsResult(AdsResult.Fail);
                break;
            case UnityAdsResult.Skipped:
                CallbackAdsResult(AdsResult.Skip);
                break;
        }
    }
    #endregion

    #region AdMob
    private IEnumerator AdMob_Initialize()
    {
        // Guarded so event handlers are not subscribed twice on the shared rewarded video
        // instance.
        if (_adMobInitialize == false)
        {
            // The iOS app id is used on iOS and the Android app id on other platforms.
#if UNITY_IOS
            string appId = adMob_iosAppId;
#else
            string appId = adMob_androidAppId;
#endif

            if (adMob_testMode)
            {
                adMob_bannerId = adMob_testBannerId;
                adMob_interstitialId = adMob_testInterstitialId;
                adMob_RewardedVideoId = adMob_testRewardedVideoId;
            }
            else
            {
                adMob_bannerId = adMob_liveBannerId;
                adMob_interstitialId = adMob_liveInterstitialId;
                adMob_RewardedVideoId = adMob_liveRewardedVideoId;
            }

            GoogleN.MobileAds.Initialize(appId);
            MediationN.AppLovin.AppLovin.Initialize();

            if (adMob_rewardedBasedVideo == null)
            {
                adMob_rewardedBasedVideo = GoogleN.RewardBasedVideoAd.Instance;
            }

            // Reward based video ad whose have to be control when define ad type.
            adMob_rewardedBasedVideo.OnAdLoaded += AdMob_HandleRewardedBasedVideoLoaded;
            adMob_rewardedBasedVideo.OnAdFailedToLoad += AdMob_HandleRewardedBasedVideoFailToLoad;
            adMob_rewardedBasedVideo.OnAdOpening += AdMob_HandleRewardedBasedVideoOpened;
            adMob_rewardedBasedVideo.OnAdStarted += AdMob_HandleRewardedBasedVideoStarted;
            adMob_rewardedBasedVideo.OnAdRewarded += AdMob_HandleRewardedBasedVideoRewarded;
            adMob_rewardedBasedVideo.OnAdClosed += AdMob_HandleRewardedBasedVideoClosed;
            adMob_rewardedBasedVideo.OnAdLeavingApplication += AdMob_HandleRewardedBasedVideoLeftApplication;

            // Preloads both ad kinds so the first show does not wait for a request.
            AdMob_RequestRewardedBasedVideo();
            AdMob_RequestInterstitial();

            _adMobInitialize = true;
        }

        yield break;
    }

    private GoogleN.AdRequest AdMob_CreateAdRequest()
    {
        GoogleN.AdRequest request = new GoogleN.AdRequest.Builder()
                .AddKeyword("game").Build();
        return request;
    }

    private GoogleN.AdRequest AdMob_CreateAdRequest(MediationN.MediationExtras mediationExtras)
    {
        GoogleN.AdRequest request = new GoogleN.AdRequest.Builder()
                .AddKeyword("game").AddMediationExtras(mediationExtras).Build();
        return request;
    }

    private MediationN.MediationExtras AdMob_CreateMediationExtras(string zoneId)
    {
        MediationN.AdColony.AdColonyMediationExtras mediationExtra = new MediationN.AdColony.AdColonyMediationExtras();
        // Falls back to a fixed id when no GameManager is available; _gameManager.Me must not be
        // null here.
        mediationExtra.SetUserId(_gameManager != null ? _gameManager.Me.uid.ToString() : "unknown_id");
        mediationExtra.SetZoneId(zoneId);
        mediationExtra.SetShowPrePopup(false);
        mediationExtra.SetShowPostPopup(false);
        mediationExtra.SetTestMode(adMob_testMode);

        return mediationExtra;
    }

    private void AdMob_RequestBanner(BannerViewObject _bannerViewObj)
    {
        if(_bannerViewObj != null && _bannerViewObj.IsLoading == false)
        {
            // One request is built once and reused for every banner.
            if (adMob_bannerAdRequest != null)
            {
                _bannerViewObj.LoadBannerAd(adMob_bannerAdRequest);
            }
            else
            {
                adMob_bannerAdRequest = AdMob_CreateAdRequest();
                _bannerViewObj.LoadBannerAd(adMob_bannerAdRequest);
            }
        }
    }

    private void AdMob_RequestRewardedBasedVideo()
    {
        // Prevents overlapping loads; the flag is cleared only by the loaded or failed handlers.
        if(_adMobIsLoadingVideo == false)
        {
            _adMobIsLoadingVideo = true;
            if (adMob_RewardedBasedVideoAdRequest != null)
            {
                adMob_rewardedBasedVideo.LoadAd(adMob_RewardedBasedVideoAdRequest, adMob_RewardedVideoId);
            }
            else
            {
                MediationN.MediationExtras ext = AdMob_CreateMediationExtras(adColony_rewardedZoneId);
                adMob_RewardedBasedVideoAdRequest = AdMob_CreateAdRequest(ext);
                adMob_rewardedBasedVideo.LoadAd(adMob_RewardedBasedVideoAdRequest, adMob_RewardedVideoId);
            }
        }
    }

    private void AdMob_RequestInterstitial()
    {
        if (_adMobIsLoadingInterstitial == false)
        {
            _adMobIsLoadingInterstitial = true;
            if (adMob_interstitial != null)
            {
                // The old interstitial is destroyed before a replacement is created, because each
                // instance is loaded once.
                adMob_interstitial.Destroy();
            }

            adMob_interstitial = new GoogleN.InterstitialAd(adMob_interstitialId);
            
            // Interstitial ad whose have to be control when define ad type.
            adMob_interstitial.OnAdLoaded += AdMob_HandleOnInterstitialLoaded;
            adMob_interstitial.OnAdClosed += AdMob_HandleOnInterstitialClosed;
            adMob_interstitial.OnAdFailedToLoad += AdMob_HandleOnInterstitialFailedToLoad;

            if (adMob_interstitialAdRequest != null)
            {
                adMob_interstitial.LoadAd(adMob_interstitialAdRequest);
            }
            else
            {
                MediationN.MediationExtras ext = AdMob_CreateMediationExtras(adColony_interstitialZoneId);
                adMob_interstitialAdRequest = AdMob_CreateAdRequest(ext);
                adMob_interstitial.LoadAd(adMob_interstitialAdRequest);
            }
        }        
    }

    private void AdMob_ShowRewardedBasedVideo()
    {
        if (_adMobInitialize && adMob_rewardedBasedVideo.IsLoaded())
        {
            adMob_rewardedBasedVideo.Show();
        }
        else
        {
            // Reports Fail first so the waiting flow ends, then requests a new video for the next
            // attempt.
            CallbackAdsResult(AdsResult.Fail);
            AdMob_RequestRewardedBasedVideo();
        }
    }

    private void AdMob_ShowInterstitial()
    {
        if (_adMobInitialize && adMob_interstitial.IsLoaded())
        {
            adMob_interstitial.Show();
        }
        else
        {
            AdMob_RequestInterstitial();
        }
    }

    // Event calback of rewardedBaseVideo
    private void AdMob_HandleRewardedBasedVideoLoaded(object sender, EventArgs args)
    {
        _adMobVideoStarted = false;
        _adMobIsLoadingVideo = false;
    }

    private void AdMob_HandleRewardedBasedVideoFailToLoad(object sender, GoogleN.AdFailedToLoadEventArgs args)
    {
        _adMobIsLoadingVideo = false;
        Debug.Log("HandleRewardedBasedVideoFailToLoad event received with message : " + args.Message);
    }

    private void AdMob_HandleRewardedBasedVideoOpened(object sender, EventArgs args)
    {
        _adMobVideoStarted = true;
        // Reset on open so a reward from an earlier show is not counted for this one.
        _adMobRewardAvailability = false;
    }

    private void AdMob_HandleRewardedBasedVideoStarted(object sender, EventArgs args)
    {
    }

    private void AdMob_HandleRewardedBasedVideoRewarded(object sender, GoogleN.Reward args)
    {
        // Only the reward event makes a close count as Success; closing without it counts as Skip.
        _adMobRewardAvailability = true;
    }

    private void AdMob_HandleRewardedBasedVideoClosed(object sender, EventArgs args)
    {
        _adMobVideoStarted = false;

        // Reward towards player
        if(_adMobRewardAvailability)
        {
            CallbackAdsResult(AdsResult.Success);
        }
        else
        {
            CallbackAdsResult(AdsResult.Skip);
        }

        // Loads the next video right after close so a later OpenAds can find one ready.
        AdMob_RequestRewardedBasedVideo();
    }

    private void AdMob_HandleRewardedBasedVideoLeftApplication(object sender, EventArgs args)
    {
    }

    // Event calback of Interstitial
    private void AdMob_HandleOnInterstitialLoaded(object sender, EventArgs args)
    {
        _adMobIsLoadingInterstitial = false;
    }

    private void AdMob_HandleOnInterstitialFailedToLoad(object sender, GoogleN.AdFailedToLoadEventArgs args)
    {
        _adMobIsLoadingInterstitial = false;
        Debug.Log("HandleOnInterstitialFailedToLoad event received with message : " + args.Message);
    }

    private void AdMob_HandleOnInterstitialClosed(object sender, EventArgs args)
    {
        // Each closed interstitial is replaced with a freshly loaded one.
        AdMob_RequestInterstitial();
    }
    #endregion

    private static int _backToLobbyCount = 0;
    private GameManager _gameManager;
    public void AutoPlayInterstitialAd(CallBackMethod _callBeforeCloseAds = null)
    {
        // The counter is static and shared; with _playInterval of 2 an interstitial is attempted
        // on every second call.
        _backToLobbyCount++;
        if(_backToLobbyCount >= _playInterval)
        {
            _backToLobbyCount = 0;
            AdMob_ShowInterstitial();
        }

        // The callback runs right away and does not wait for the interstitial to close.
        if (_callBeforeCloseAds != null) { _callBeforeCloseAds.Invoke(); }
    }
}
