using MyLibs;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System;



public class ManageAdsGame : MonoBehaviour, IOnAdMobAds, IOnUnityAds
{
    private const string TAG = "ManageAdsGame";

    public static ManageAdsGame instance = null;

    [Header("AdMob")]
    [Space]
    public string ADMOB_APP_ID_ANDROID;
    public string ADMOB_APP_ID_IOS;

    [Header("Unity")]
    [Space]
    public string UNITY_GAME_ID_ANDROID;
    public string UNITY_GAME_ID_IOS;

    [Header("Setting")]
    [Space]

    public bool testAd;
    public bool isDebug = false;

    public Text text;
    public AdSizeBanner adSizeBanner = AdSizeBanner.BANNER;
    public AdPositionBanner adPositionBanner = AdPositionBanner.BOTTOM;

    [Header("Config Manage Ad")]
    [Space]
    public string SEVER_END_POINT = "http://203.0.113.10/";
    public string PATH_API = "Game/API/MANAGE_ADS_GAME/";

    public int timeOutLoadVideoUnity = 10;

    [SerializeField]
    private IHttpBinInterface httpService;

    private string messageDebug = String.Empty;

    private AdMobAds adMobAds;

    private UnityAds unityAds;

    private MyLibs.AdNetwork[] adNetworks;

    private System.Collections.Generic.Dictionary<string, MyLibs.AdNetwork> dictionaryAdNetwork;

    private MyLibs.Priority priority;

    private string[] priorityBanner;
    private string[] priorityInterstitial;
    private string[] priorityNative;
    private string[] priorityVideo;

    private static bool created = false;

    private bool removeAds;

    public delegate void CallBackInterstitialCompleted();

    private CallBackInterstitialCompleted callBackInterstitialCompleted;

    private MyLibs.IOVideoManageAdsGame _videoManageAdsGame;

    public void SetVideoManageAdsGame(IOVideoManageAdsGame videoManageAdsGame)
    {
        _videoManageAdsGame = videoManageAdsGame;
    }

    // AdNetwork tiếp theo sẽ hiển thị nếu các AdNetwork priority trước đó show Ad về sẽ failed
    private int indexBanner = 0;
    private int indexInterstitial = 0;
    private int indexVideo = 0;

    private void Awake()
    {
        // The scene loaded again brings a second copy: the first one stays in charge.
        if (created)
        {
            Destroy(this.gameObject);
            return;
        }
        instance = this;
        DEBUG.Init(text, isDebug);
        dictionaryAdNetwork = new System.Collections.Generic.Dictionary<string, MyLibs.AdNetwork>();
        if (!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
            DEBUG.Log("Awake : DontDestroyOnLoad object " + this.gameObject);
        }
    }

    // Init AdMob và Unity
    private void InitManageAdsGame()
    {
        string appID = string.Empty;
        string gameID = string.Empty;

#if UNITY_ANDROID
        appID = ADMOB_APP_ID_ANDROID;
        gameID = UNITY_GAME_ID_ANDROID;
#elif UNITY_IOS
        appID = ADMOB_APP_ID_IOS;
        gameID = UNITY_GAME_ID_IOS;
#else
        appID = "unexpected_platform";
        gameID = "unexpected_platform";
#endif

        // A config without AdMob leaves adMobAds null; the other networks are still set up.
        MyLibs.AdNetwork adMobNetwork;
        if (dictionaryAdNetwork.TryGetValue(ListAdNetwork.ADMOB, out adMobNetwork))
        {
            adMobAds = new AdMobAds(this, appID, adMobNetwork, this);
        }
        unityAds = new UnityAds(this, gameID, this, timeOutLoadVideoUnity);
    }

    private void Start()
    {
        Retrofit.RetrofitAdapter builder = new Retrofit.RetrofitAdapter.Builder()
        .SetEndpoint(SEVER_END_POINT + PATH_API)
        .Build();
        httpService = builder.Create<IHttpBinInterface>();

        UniRx.IObservable<HttpBinResponse> data = httpService.Get(Application.identifier);
        data
        .SubscribeOn(Scheduler.ThreadPool)
        .ObserveOn(Scheduler.MainThread)
        .Subscribe(result =>
        {
            messageDebug = "Get manage ad SUCCESS";
            DEBUG.Log(messageDebug);

            HandleData(result);
        },
        error =>
        {
            messageDebug = "Get manage ad FAIL";
            DEBUG.LogError(messageDebug);
        });
    }

    private void HandleData(HttpBinResponse result)
    {
        if (result != null)
        {
            adNetworks = result.data.advertisement.adNetwork;

            foreach (MyLibs.AdNetwork adNetwork in adNetworks)
            {
                if (adNetwork != null)
                {
                    dictionaryAdNetwork.Add(adNetwork.nameAdNetwork, adNetwork);
                }
            }

            priority = result.data.advertisement.priority;

            priorityBanner = priority.banner.Split(',');
            priorityInterstitial = priority.interstitial.Split(',');
            priorityNative = priority.native.Split(',');
            priorityVideo = priority.video.Split(',');

            DEBUG.Log(TAG, "priority.banner = " + priority.banner);
            DEBUG.Log(TAG, "priority.interstitial = " + priority.interstitial);
            DEBUG.Log(TAG, "priority.native = " + priority.native);
            DEBUG.Log(TAG, "priority.video = " + priority.video);

            DEBUG.Log(TAG, "priorityBanner = " + priorityBanner.Length);
            DEBUG.Log(TAG, "priorityInterstitial = " + priorityInterstitial.Length);
            DEBUG.Log(TAG, "priorityNative = " + priorityNative.Length);
            DEBUG.Log(TAG, "priorityVideo = " + priorityVideo.Length);

        }
        else
        {
            DEBUG.LogError(string.Empty);
            return;
        }

        messageDebug = "HandleData: List AdNetwork";
        DEBUG.Log(messageDebug);
        foreach (MyLibs.AdNetwork adNetwork in adNetworks)
        {
            messageDebug = adNetwork.GetString();
            DEBUG.Log(messageDebug);
        }

        InitManageAdsGame();

        LoadBanner();
        LoadInterstitial();
        LoadVideo();
    }

    /// <summary>
    /// Load banner theo se thứ tự ưu tiên AdNetwork trong file json
    /// </summary>
    public void LoadBanner()
    {
        // Kiểm tra nếu mua RemoveAds thì không cho hiển thị banner nữa
        if (removeAds)
        {
            DEBUG.LogError("LoadBanner : RemoveAds = " + removeAds);
            return;
        }

        if (adNetworks != null)
        {
            DEBUG.LogError("BANNER", "indexBanner = " + indexBanner);
            string banner = priorityBanner[indexBanner];
            if (banner.Length > 0)
            {
                MyLibs.AdNetwork adNetwork;
                dictionaryAdNetwork.TryGetValue(banner, out adNetwork);
                if (adNetwork == null)
                {
                    DEBUG.LogError(TAG, "LoadBanner nameAdNetwork not match dictionaryAdNetwork (Tên AdNetwork ưu tiên không có trong list AdNetwork)");
                    DEBUG.LogError(TAG, "LoadBanner : Failed and return");
                    return;
                }

                if (banner.Equals(ListAdNetwork.ADMOB))
                {
                    adMobAds.LoadBanner(adSizeBanner, adPositionBanner);
                }
                else if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.FACEBOOK))
                {

                }
                else if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.VUNGLE))
                {

                }
            }
            else
            {
                // Nếu AdNetwork không có key banner thì LoadBanner lại ở SubID tiếp theo
                // Kiểm tra nếu index lớn hơn số nguồn ưu tiên thì return để tránh lặp mãi
                if (!CheckIndexBanner())
                {
                    return;
                }

                // Nếu index không lớn hơn số nguồn ưu tiên thì load ad tiếp theo
                LoadBanner();
            }
        }
    }
    private bool CheckIndexBanner()
    {
        indexBanner++;
        if (indexBanner >= adNetworks.Length)
        {
            messageDebug = "indexBanner >= adNetworks.Length Return";
            DEBUG.Log(messageDebug);

            return false;
        }
        if (indexBanner >= priorityBanner.Length)
        {
            messageDebug = "indexBanner >= priorityBanner.Length Return \t indexBanner = " + indexBanner + " priorityBanner.Length = " + priorityBanner.Length;
            DEBUG.Log(messageDebug);

            return false;
        }
        return true;
    }
    public void LoadInterstitial()
    {
        // Kiểm tra nếu mua RemoveAds thì không cho hiển thị interstitial nữa
        if (removeAds)
        {
            DEBUG.Log(TAG, "LoadInterstitial removeAds = true");
            return;
        }

        if (adNetworks != null)
        {
            string interstitial = priorityInterstitial[indexInterstitial];
            if (interstitial.Length > 0)
            {
                MyLibs.AdNetwork adNetwork;
                dictionaryAdNetwork.TryGetValue(interstitial, out adNetwork);
                if (adNetwork == null)
                {
                    DEBUG.LogError(TAG, "LoadInterstitial nameAdNetwork not match dictionaryAdNetwork (Tên AdNetwork ưu tiên không có trong list AdNetwork)");
                    DEBUG.LogError(TAG, "LoadInterstitial : Failed and return");
                    return;
                }
                if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.ADMOB))
                {
                    DEBUG.Log(TAG, "Start LoadInterstitial AdMob");
                    adMobAds.LoadInterstitial();
                }
                else if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.FACEBOOK))
                {

                }
                else if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.VUNGLE))
                {

                }
                else
                {
                    DEBUG.LogError(TAG, "LoadInterstitial : Failed");
                }
            }
            else
            {
                // Kiểm tra nếu index lớn hơn số nguồn ưu tiên thì return để tránh lặp mãi
                if (!CheckIndexInterstitial())
                {
                    return;
                }

                // Nếu index không lớn hơn số nguồn ưu tiên thì load ad tiếp theo
                LoadInterstitial();
            }
        }
    }

    public void ShowInterstitial(int maxRandom, CallBackInterstitialCompleted callBackInterstitialCompleted)
    {
        int random = UnityEngine.Random.Range(0, (maxRandom + 1));
        if (random == 0)
        {
            ShowInterstitial(callBackInterstitialCompleted);
        }
        else
        {
            callBackInterstitialCompleted.Invoke();
        }
    }

    public void ShowInterstitial(CallBackInterstitialCompleted callBackInterstitialCompleted)
    {
        // Kiểm tra nếu mua RemoveAds thì không cho hiển thị interstitial nữa
        if (removeAds)
        {
            if (callBackInterstitialCompleted != null)
            {
                callBackInterstitialCompleted.Invoke();
            }
            return;
        }

        if (adNetworks == null || indexInterstitial >= adNetworks.Length)
        {
            DEBUG.LogError(TAG, "ShowInterstitial : Failed indexInterstitial >= adNetworks.Length");
            if (callBackInterstitialCompleted != null)
            {
                callBackInterstitialCompleted.Invoke();
            }
            return;
        }
        if (priorityInterstitial == null || indexInterstitial >= priorityInterstitial.Length)
        {
            DEBUG.LogError(TAG, "ShowInterstitial : Failed indexInterstitial >= priorityInterstitial.Length");
            if (callBackInterstitialCompleted != null)
            {
                callBackInterstitialCompleted.Invoke();
            }
            return;
        }
        this.callBackInterstitialCompleted = callBackInterstitialCompleted;
        string interstitial = priorityInterstitial[indexInterstitial];
        if (interstitial.Length > 0)
        {
            if (interstitial.Equals(ListAdNetwork.ADMOB) && adMobAds != null)
            {
                adMobAds.ShowInterstitial();
                return;
            }
            else if (interstitial.Equals(ListAdNetwork.FACEBOOK))
            {

            }
        }
        // Nothing is shown here (no network, or one not handled), so the game goes on at once.
        if (callBackInterstitialCompleted != null)
        {
            callBackInterstitialCompleted.Invoke();
        }
    }

    private void LoadVideo()
    {
        if (adNetworks != null)
        {
            string video = priorityVideo[indexVideo];
            if (video.Length > 0)
            {
                MyLibs.AdNetwork adNetwork;
                dictionaryAdNetwork.TryGetValue(video, out adNetwork);
                if (adNetwork == null)
                {
                    DEBUG.LogError(TAG, "LoadVideo nameAdNetwork not match dictionaryAdNetwork (Tên AdNetwork ưu tiên không có trong list AdNetwork)");
                    DEBUG.LogError(TAG, "LoadVideo : Failed and return");
                    return;
                }
                if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.ADMOB))
                {
                    adMobAds.LoadVideo();
                }
                else if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.FACEBOOK))
                {
                    if (!CheckIndexVideo())
                    {
                        return;
                    }

                    DEBUG.Log(TAG, "LoadVideo ignore FACEBOOK index = " + indexVideo);

                    LoadVideo();
                }
                else if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.UNITY))
                {
                    DEBUG.Log(TAG, "Start UNITY index = " + indexVideo);

                    unityAds.LoadVideo(UnityAds.PLACEMENT_ID_REWARDED_VIDEO);
                }
                else if (adNetwork.nameAdNetwork.Equals(ListAdNetwork.VUNGLE))
                {
                    if (!CheckIndexVideo())
                    {
                        return;
                    }
                    DEBUG.Log(TAG, "LoadVideo ignore VUNGLE index = " + indexVideo);

                    LoadVideo();
                }
            }
            else
            {
                // Kiểm tra nếu index lớn hơn số nguồn ưu tiên thì return để tránh lặp mãi
                if (!CheckIndexVideo())
                {
                    return;
                }

                // Nếu index không lớn hơn số nguồn ưu tiên thì load ad tiếp theo
                LoadVideo();
            }
        }
    }

    public void ShowVideo()
    {
        if (adNetworks == null || priorityVideo == null)
        {
            if (_videoManageAdsGame != null)
            {
                _videoManageAdsGame.OnShowVideoFailed();
            }
            return;
        }
        // Past either list, or no loaded video on a handled network: the listener hears a failure.
        if (!IsVideoReady())
        {
            DEBUG.LogError(TAG, "ShowVideo : Failed");
            if (_videoManageAdsGame != null)
            {
                _videoManageAdsGame.OnShowVideoFailed();
            }
            return;
        }

        // Past the guard the network is AdMob or Unity, the only ones IsVideoReady can answer true for.
        string video = priorityVideo[indexVideo];
        if (video.Equals(ListAdNetwork.ADMOB))
        {
            adMobAds.ShowVideo();
        }
        else if (video.Equals(ListAdNetwork.UNITY))
        {
            unityAds.ShowVideo(UnityAds.PLACEMENT_ID_REWARDED_VIDEO);
        }
    }

    public bool IsVideoReady()
    {
        if (adNetworks == null || indexVideo >= adNetworks.Length)
        {
            return false;
        }
        if (priorityVideo == null || indexVideo >= priorityVideo.Length)
        {
            return false;
        }

        string video = priorityVideo[indexVideo];
        if (video.Length > 0)
        {
            // Ready only when the network has a video loaded; Facebook and others are not handled here.
            if (video.Equals(ListAdNetwork.ADMOB))
            {
               return adMobAds != null && adMobAds.IsVideoLoaded();
            }
            else if (video.Equals(ListAdNetwork.UNITY))
            {
                return unityAds.IsVideoReady(UnityAds.PLACEMENT_ID_REWARDED_VIDEO);
            }
        }
        return false;
    }

    public void AdMobOnAdLoadedInterstitial()
    {

    }

    public void AdMobOnAdClosedInterstitial()
    {
        indexInterstitial = 0;
        if (callBackInterstitialCompleted != null)
        {
            callBackInterstitialCompleted.Invoke();
        }
        LoadInterstitial();
    }

    public void AdMobOnAdFailedToLoadInterstitial()
    {
        messageDebug = "Load Interstitial AdMob failed";
        DEBUG.LogError(TAG, messageDebug);

        // Kiểm tra nếu fail thì gọi LoadInterstitial lại nếu chưa vượt quá số resource
        if (CheckIndexInterstitial())
        {
            messageDebug = "Call back LoadInterstitial with indexInterstitial = " + indexInterstitial;
            DEBUG.Log(TAG, messageDebug);

            LoadInterstitial();
        }
    }

    public bool IsInterstitialReady()
    {
        if (adNetworks == null || indexInterstitial >= adNetworks.Length)
        {
            return false;
        }
        if (priorityInterstitial == null || indexInterstitial >= priorityInterstitial.Length)
        {
            return false;
        }

        string interstitial = priorityInterstitial[indexInterstitial];
        if (interstitial.Length > 0)
        {
            if (interstitial.Equals(ListAdNetwork.ADMOB))
            {
                return true;
            }
            else if (interstitial.Equals(ListAdNetwork.FACEBOOK))
            {
                return true;
            }
            else if (interstitial.Equals(ListAdNetwork.UNITY))
            {
                return true;
            }
            else if (interstitial.Equals(ListAdNetwork.FACEBOOK))
            {
                return true;
            }
        }
        return false;
    }

    private bool CheckIndexInterstitial()
    {
        indexInterstitial++;
        if (indexInterstitial >= adNetworks.Length)
        {
            messageDebug = "indexInterstitial >= adNetworks.Length Return false";
            DEBUG.Log(TAG, messageDebug);

            return false;
        }
        if (indexInterstitial >= priorityInterstitial.Length)
        {
            messageDebug = "indexInterstitial >= priorityInterstitial.Length Return false";
            DEBUG.Log(TAG, messageDebug);

            return false;
        }
        return true;
    }

    private bool CheckIndexVideo()
    {
        indexVideo++;
        if (indexVideo >= adNetworks.Length)
        {
            messageDebug = "indexVideo >= adNetworks.Length Return false";
            DEBUG.Log(TAG, messageDebug);

            return false;
        }
        if (indexVideo >= priorityVideo.Length)
        {
            messageDebug = "indexVideo >= priorityVideo.Length Return false";
            DEBUG.Log(TAG, messageDebug);

            return false;
        }
        return true;
    }

    public void UnityVideoLoaded()
    {
    }

    public void UnityVideoFinished()
    {
        indexVideo = 0;
        DEBUG.Log("UnityVideoFinished : reset indexVideo = " + indexVideo);
        if (_videoManageAdsGame != null)
        {
            _videoManageAdsGame.OnShowVideoCompleted(true);
        }
        LoadVideo();
    }

    public void UnityVideoLoadFailed()
    {
        messageDebug = "Load Video Unity failed";
        DEBUG.LogError(TAG, messageDebug);

        if (!CheckIndexVideo())
        {
            return;
        }

        messageDebug = "Call back LoadVideo with indexVideo = " + indexVideo;
        DEBUG.Log(TAG, messageDebug);

        LoadVideo();
    }

    public void UnityVideoSkiped()
    {
        // A skipped video ends without reward; the listener still hears that it is over.
        if (_videoManageAdsGame != null)
        {
            _videoManageAdsGame.OnShowVideoCompleted(false);
        }
    }

    /// <summary>
    /// ADMOB
    /// </summary>
    public void AdMobOnAdLoadedBanner()
    {

    }

    public void AdMobOnAdClosedBanner()
    {
    }

    public void AdMobOnAdFailedToLoadBanner()
    {
        messageDebug = "Load Banner AdMob failed";
        DEBUG.LogError(TAG, messageDebug);

        // Kiểm tra nếu fail thì gọi LoadBanner lại nếu chưa vượt quá số resource
        if (!CheckIndexBanner())
        {
            return;
        }

        messageDebug = "Call back LoadBanner with indexBanner = " + indexBanner;
        DEBUG.Log(TAG, messageDebug);

        LoadBanner();
    }

    public void AdMobVideoLoaded()
    {

    }

    public void AdMobVideoFinished(bool isReward)
    {
        indexVideo = 0;
        DEBUG.Log(TAG, "AdMobOnAdClosedVideo : reset indexVideo = " + indexVideo);

        if (_videoManageAdsGame != null)
        {
            _videoManageAdsGame.OnShowVideoCompleted(isReward);
        }
        else
        {
            DEBUG.Log(TAG, "AdMobOnAdClosedVideo : _videoManageAdsGame = null");
        }

        DEBUG.Log(TAG, "AdMobOnAdClosedVideo : _videoManageAdsGame = " + _videoManageAdsGame);

        LoadVideo();
    }

    public void AdMobVideoLoadFailed()
    {
        messageDebug = "Load Video AdMob failed";
        DEBUG.LogError(TAG, messageDebug);

        if (!CheckIndexVideo())
        {
            return;
        }

        messageDebug = "Call back LoadVideo with indexVideo = " + indexVideo;
        DEBUG.Log(TAG, messageDebug);

        LoadVideo();
    }

    public void ClearLog()
    {
        DEBUG.ClearLog();
    }

    public void RemoveAds(bool removeAds)
    {
        if (!removeAds)
        {
            return;
        }
        this.removeAds = removeAds;

        if (adMobAds != null)
        {
            adMobAds.RemoveBanner();
        }
    }
}
