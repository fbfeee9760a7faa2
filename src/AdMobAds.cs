using GoogleMobileAds.Api;
using MyLibs;
using System;
using UnityEngine;

/// <summary>
/// Wraps one ad network's banner, interstitial and rewarded video and forwards their outcomes to
/// the IOnAdMobAds listener; every listener call is guarded, so a null listener is allowed.
/// </summary>
public class AdMobAds
{
    private const string TAG = "AdMobAds";

    /// <summary>
    /// All config AdMobAds manage by ManageAdsGame
    /// </summary>
    private ManageAdsGame manageAdsGame;

    /// <summary>
    /// Event handle ad by Admob
    /// </summary>
    private IOnAdMobAds onAdMob;

    /// <summary>
    /// Banner view for ad Banner from Admob
    /// </summary>
    private GoogleMobileAds.Api.BannerView bannerView;

    /// <summary>
    /// Interstitial for ad Interstitial from Admob
    /// </summary>
    private GoogleMobileAds.Api.InterstitialAd interstitial;

    /// <summary>
    /// Reward Based Video for ad Reward Ads Based from Admob
    /// </summary>
    private GoogleMobileAds.Api.RewardBasedVideoAd rewardBasedVideo;

    /// <summary>
    /// Contain all network id
    /// </summary>
    private AdNetwork adNetwork;

    /// <summary>
    /// Check is init load Interstitial one
    /// </summary>
    private bool isInitLoadInterstitial;

    /// <summary>
    /// Check is init load Reward Based Video one
    /// </summary>
    private bool isInitLoadVideo;

    /// <summary>
    /// Check video is passed
    /// </summary>
    private bool isVideoReward;

    /// <summary>
    /// Init AdMobAds component
    /// </summary>
    /// <param name="manageAdsGame">Config ads</param>
    /// <param name="appId">App id</param>
    /// <param name="adNetwork">All network id</param>
    /// <param name="onAdMob">Event handle Ads</param>
    public AdMobAds(ManageAdsGame manageAdsGame, string appId, AdNetwork adNetwork, IOnAdMobAds onAdMob)
    {
        this.manageAdsGame = manageAdsGame;

        // Initialize runs before any ad object is built, because banners, interstitials and videos
        // are only created in the Load methods that come after construction.
        GoogleMobileAds.Api.MobileAds.Initialize(appId);

        // The stored AdNetwork is the caller's object, so the test-key swap below writes into that
        // same object the caller holds.
        this.adNetwork = adNetwork;

        this.onAdMob = onAdMob;

        // If test ad is true then replace key ads into key test ads
        if (manageAdsGame.testAd)
        {
            DEBUG.LogWarning(TAG, "Test Ad : Active");

            DEBUG.LogWarning(TAG, "Replace all key AdMob into key test");

            // Only banner, interstitial, native and video are swapped; any other field of
            // AdNetwork keeps its configured value while test mode is on.
            this.adNetwork.banner = KeyTestAdMob.banner;

            this.adNetwork.interstitial = KeyTestAdMob.interstitial;

            this.adNetwork.native = KeyTestAdMob.native;

            this.adNetwork.video = KeyTestAdMob.video;

            DEBUG.LogWarning(TAG, "Key AdMob\n" + this.adNetwork.GetString());
        }
    }

    /// <summary>
    /// Load an advertisement Banner from Admob
    /// </summary>
    /// <param name="adSizeBanner">AdSize banner for AdMob</param>
    /// <param name="adPositionBanner">AdPosition banner for AdMob</param>
    public void LoadBanner(AdSizeBanner adSizeBanner, AdPositionBanner adPositionBanner)
    {
        // Convert AdSizeBanner Custom to AdSize of AdMob
        AdSize adSize;

        switch(adSizeBanner)
        {
            case AdSizeBanner.BANNER:
                adSize = AdSize.Banner;
                break;

            case AdSizeBanner.SMART_BANNER:
            default:
                adSize = AdSize.SmartBanner;
                break;
        }

        // Convert AdPositionBanner Custom to AdPosition of AdMob
        AdPosition adPosition;

        switch(adPositionBanner)
        {
            case AdPositionBanner.TOP:
                adPosition = AdPosition.Top;
                break;

            case AdPositionBanner.BOTTOM:
            default:
                adPosition = AdPosition.Bottom;
                break;
        }
            
        // A banner loaded before is taken down first, so it can't stay on screen out of reach.
        RemoveBanner();

        // Create a banner with the requested size and position.
        bannerView = new BannerView(adNetwork.banner, adSize, adPosition);

        // Called when an ad request has successfully loaded.
        bannerView.OnAdLoaded += HandleOnAdLoadedBanner;

        // Called when an ad request failed to load.
        bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoadBanner;

        // Called when an ad is clicked.
        bannerView.OnAdOpening += HandleOnAdOpenedBanner;

        // Called when the user returned from the app after an ad click.
        bannerView.OnAdClosed += HandleOnAdClosedBanner;

        // Called when the ad click caused the user to leave the application.
        bannerView.OnAdLeavingApplication += HandleOnAdLeavingApplicationBanner;

        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();

        // Load the banner with the request.
        bannerView.LoadAd(request);

        // The editor on macOS reports a banner failure straight after requesting, so game flow
        // that waits for a result keeps going there.
        if (Application.platform == RuntimePlatform.OSXEditor && onAdMob != null)
        {
            onAdMob.AdMobOnAdFailedToLoadBanner();
        }
    }

    public void HandleOnAdLoadedBanner(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleOnAdLoadedBanner event received");
    }

    public void HandleOnAdFailedToLoadBanner(object sender, AdFailedToLoadEventArgs args)
    {
        DEBUG.LogError(TAG, "HandleOnAdFailedToLoadBanner event received with message: " + args.Message);
    }
        
    public void HandleOnAdOpenedBanner(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleOnAdOpenedBanner event received");
    }

    public void HandleOnAdClosedBanner(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleOnAdClosedBanner event received");
    }

    public void HandleOnAdLeavingApplicationBanner(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleOnAdLeavingApplicationBanner event received");
    }

    /// <summary>
    /// Remove current Ads Banner
    /// </summary>
    public void RemoveBanner()
    {
        if (bannerView != null)
        {
            // The field still refers to the destroyed view after this, so a second call destroys
            // it again.
            bannerView.Destroy();
        }
    }

    /// <summary>
    /// Load an advertisement Interstitial from Admob
    /// </summary>
    public void LoadInterstitial()
    {
        // A loaded interstitial is reported at once and not requested again; the listener gets the
        // same callback as a fresh load.
        if (interstitial != null && interstitial.IsLoaded())
        {
            if (onAdMob != null)
            {
                onAdMob.AdMobOnAdLoadedInterstitial();
            }
        }
        else
        {
            // An InterstitialAd is used once: it and its handlers are set up here, reused by later
            // calls until it is shown, and built anew after its close clears the flag.
            if (!isInitLoadInterstitial)
            {
                // Initialize an InterstitialAd.
                interstitial = new InterstitialAd(adNetwork.interstitial);

                // Called when an ad request has successfully loaded.
                interstitial.OnAdLoaded += HandleOnAdLoadedInterstitial;

                // Called when an ad request failed to load.
                interstitial.OnAdFailedToLoad += HandleOnAdFailedToLoadInterstitial;

                // Called when an ad is shown.
                interstitial.OnAdOpening += HandleOnAdOpenedInterstitial;

                // Called when the ad is closed.
                interstitial.OnAdClosed += HandleOnAdClosedInterstitial;

                // Called when the ad click caused the user to leave the application.
                interstitial.OnAdLeavingApplication += HandleOnAdLeavingApplicationInterstitial;

                isInitLoadInterstitial = true;
            }

            AdRequest request = new AdRequest.Builder().Build();

            if (interstitial != null)
            {
                interstitial.LoadAd(request);
            }

            // Here the editor on macOS reports a failure even though a request was just sent, so
            // the listener may later also get a loaded callback.
            if (Application.platform == RuntimePlatform.OSXEditor && onAdMob != null)
            {
                onAdMob.AdMobOnAdFailedToLoadInterstitial();
            }
        }
    }

    public void HandleOnAdLoadedInterstitial(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleAdLoadedInterstitial event received");

        if (onAdMob != null)
        {
            onAdMob.AdMobOnAdLoadedInterstitial();
        }
    }

    public void HandleOnAdFailedToLoadInterstitial(object sender, AdFailedToLoadEventArgs args)
    {
        DEBUG.LogError(TAG, "HandleFailedToReceiveAdInterstitial event received with message: " + args.Message);

        if (onAdMob != null)
        {
            onAdMob.AdMobOnAdFailedToLoadInterstitial();
        }
    }

    public void HandleOnAdOpenedInterstitial(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleAdOpenedInterstitialevent received");
    }

    public void HandleOnAdClosedInterstitial(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleAdClosedInterstitial event received");

        // A shown interstitial can't load again, so the next load makes a new one.
        isInitLoadInterstitial = false;

        if (onAdMob != null)
        {
            onAdMob.AdMobOnAdClosedInterstitial();
        }
    }

    public void HandleOnAdLeavingApplicationInterstitial(object sender, EventArgs args)
    {
        // This call passes no TAG, unlike the other log calls.
        DEBUG.Log("HandleAdLeavingApplicationInterstitial event received");
    }

    /// <summary>
    /// Show current Interstitial if is ready
    /// </summary>
    public void ShowInterstitial()
    {
        // When nothing is loaded, the listener is told the ad closed, so the game resumes as
        // though an ad had been shown and dismissed.
        if (interstitial != null && interstitial.IsLoaded())
        {
            interstitial.Show();
        }
        else
        {
            if (onAdMob != null)
            {
                onAdMob.AdMobOnAdClosedInterstitial();
            }
        }
    }

    /// <summary>
    /// Load an advertisement Reward Based Video from Admob
    /// </summary>
    public void LoadVideo()
    {
        // RewardBasedVideoAd.Instance is shared, so handlers are attached only once; attaching
        // them again on each load would repeat every reward and close callback.
        if (!isInitLoadVideo)
        {
            rewardBasedVideo = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;

            // Called when an ad request has successfully loaded.
            rewardBasedVideo.OnAdLoaded += HandleRewardBasedVideoLoaded;

            // Called when an ad request failed to load.
            rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoFailedToLoad;

            // Called when an ad is shown.
            rewardBasedVideo.OnAdOpening += HandleRewardBasedVideoOpened;

            // Called when the ad starts to play.
            rewardBasedVideo.OnAdStarted += HandleRewardBasedVideoStarted;

            // Called when the user should be rewarded for watching a video.
            rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;

            // Called when the ad is closed.
            rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;

            // Called when the ad click caused the user to leave the application.
            rewardBasedVideo.OnAdLeavingApplication += HandleRewardBasedVideoLeftApplication;

            isInitLoadVideo = true;
        }

        AdRequest request = new AdRequest.Builder().Build();

        // ShowVideo calls IsLoaded on rewardBasedVideo without a null check, so LoadVideo has to
        // run at least once before ShowVideo.
        rewardBasedVideo.LoadAd(request, adNetwork.video);

        // Here the editor on macOS reports a failed video load right after the request is sent.
        if (Application.platform == RuntimePlatform.OSXEditor && onAdMob != null)
        {
            onAdMob.AdMobVideoLoadFailed();
        }
    }

    /// <summary>
    /// Called when an ad request has successfully loaded.
    /// </summary>
    /// <param name="sender">Ads sender</param>
    /// <param name="args">Argument</param>
    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleRewardBasedVideoLoaded event received");

        if (onAdMob != null)
        {
            onAdMob.AdMobVideoLoaded();
        }
    }
        

    /// <summary>
    /// Called when an ad request failed to load.
    /// </summary>
    /// <param name="sender">Ads sender</param>
    /// <param name="args">Failed to load argument</param>
    public void HandleRewardBasedVideoFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        DEBUG.LogError(TAG, "HandleRewardBasedVideoFailedToLoad event received with message: " + args.Message);

        if (onAdMob != null)
        {
            onAdMob.AdMobVideoLoadFailed();
        }
    }
        

    /// <summary>
    /// Called when an ad is shown.
    /// </summary>
    /// <param name="sender">Ads sender</param>
    /// <param name="args">Argument</param>
    public void HandleRewardBasedVideoOpened(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleRewardBasedVideoOpened event received");
    }
        

    /// <summary>
    /// Called when the ad starts to play.
    /// </summary>
    /// <param name="sender">Ads sender</param>
    /// <param name="args">Argument</param>
    public void HandleRewardBasedVideoStarted(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleRewardBasedVideoStarted event received");

        // Clear success status
        isVideoReward = false;
    }
        
    /// <summary>
    /// Called when the ad is closed.
    /// </summary>
    /// <param name="sender">Ads sender</param>
    /// <param name="args">Argument</param>
    public void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleRewardBasedVideoClosed event received");

        if (onAdMob != null)
        {
            // The listener learns the reward only at close, through the flag. If the rewarded
            // event never fired after the start, it gets false.
            onAdMob.AdMobVideoFinished(isVideoReward);
        }
    }
        

    /// <summary>
    /// Called when the user should be rewarded for watching a video.
    /// </summary>
    /// <param name="sender">Ads sender</param>
    /// <param name="args">Argument</param>
    public void HandleRewardBasedVideoRewarded(object sender, GoogleMobileAds.Api.Reward args)
    {
        string type = args.Type;

        double amount = args.Amount;

        // Type and amount are only logged, and the listener receives just this true or false.
        isVideoReward = true;

        DEBUG.Log(TAG, "HandleRewardBasedVideoRewarded event received for " + amount.ToString() + " " + type);
    }
        

    /// <summary>
    /// Called when the ad click caused the user to leave the application.
    /// </summary>
    /// <param name="sender">Ads sender</param>
    /// <param name="args">Argument</param>
    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args)
    {
        DEBUG.Log(TAG, "HandleRewardBasedVideoLeftApplication event received");
    }

    /// <summary>
    /// Whether a Reward Based Video is loaded and can be shown
    /// </summary>
    public bool IsVideoLoaded()
    {
        return rewardBasedVideo != null && rewardBasedVideo.IsLoaded();
    }

    /// <summary>
    /// Show current Reward Video if is ready
    /// </summary>
    public void ShowVideo()
    {
        // If nothing is loaded the call does nothing and no callback reaches the listener, so the
        // game has to handle the no-show case itself.
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }
}
