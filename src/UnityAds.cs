/*
 * Wraps the Unity Ads API for one game id and reports outcomes to an IOnUnityAds listener. Loading
 * answers at once when the placement is ready, and otherwise initializes and checks again after a
 * delay; showing maps the show result to finished, skipped or failed calls. Coroutines are started
 * on the ManageAdsGame passed in, so that object must stay active for the delayed check to run.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class UnityAds
{
    private ManageAdsGame manageAdsGame;

    private string gameId;

    private MyLibs.IOnUnityAds onUnityAds;

    /// <summary>
    /// Seconds to wait before the single readiness check; the constructor overwrites this default.
    /// </summary>
    public int timeOutLoadVideoUnity = 10;

    public static string PLACEMENT_ID_REWARDED_VIDEO = "rewardedVideo";
    public static string PLACEMENT_ID_VIDEO = "video";

    public UnityAds(ManageAdsGame manageAdsGame, string gameId, MyLibs.IOnUnityAds onUnityAds, int timeOutLoadVideoUnity)
    {
        this.manageAdsGame = manageAdsGame;
        this.gameId = gameId;
        this.onUnityAds = onUnityAds;
        this.timeOutLoadVideoUnity = timeOutLoadVideoUnity;
    }

    /*
     * Load a reward video
     */
    public void LoadVideo(string placementId)
    {
        if (Advertisement.isSupported)
        {
            // Already ready: the listener hears loaded at once, with no Initialize and no wait.
            if (Advertisement.IsReady(placementId))
            {
                if (onUnityAds != null)
                {
                    onUnityAds.UnityVideoLoaded();
                }
                return;
            }

            // The second argument true is the test mode flag of Advertisement.Initialize.
            Advertisement.Initialize(gameId, true);

            // No ready event is awaited. After timeOutLoadVideoUnity seconds the readiness of this
            // placement is checked once, and a placement still not ready counts as a load failure.
            // The coroutine runs on ManageAdsGame because this class is not a MonoBehaviour.
            manageAdsGame.StartCoroutine(DelayForSeconds(timeOutLoadVideoUnity, timeDelay => HandleStartAfterDelay(timeDelay, placementId)));
        }
        else
        {
            // On an unsupported platform the failure is reported right away, letting ManageAdsGame
            // move on to its next video network.
            DEBUG.Log("LoadVideo : Unity Ads not support");
            if (onUnityAds != null)
            {
                onUnityAds.UnityVideoLoadFailed();
            }
        }
    }

    /*
     * Whether a video of this placement can be shown
    */
    public bool IsVideoReady(string placementId)
    {
        return Advertisement.IsReady(placementId);
    }

    /*
     * Show a reward video
    */
    public void ShowVideo(string placementId)
    {
        // When the placement is not ready nothing is shown and no listener call follows.
        if (Advertisement.IsReady(placementId))
        {
            ShowOptions options = new ShowOptions
            {
                resultCallback = HandleShowResult
            };
            Advertisement.Show(placementId, options);
        }
    }

    /*
     * Handle après show video
    */
    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            DEBUG.Log("Unity : Video completed - Offer a reward to the player");
            if (onUnityAds != null)
            {
                onUnityAds.UnityVideoFinished();
            }
        }
        else if (result == ShowResult.Skipped)
        {
            DEBUG.LogWarning("Unity : Video was skipped - Do NOT reward the player");
            if (onUnityAds != null)
            {
                onUnityAds.UnityVideoSkiped();
            }
        }
        else if (result == ShowResult.Failed)
        {
            // A failed show goes through the load-failure call, so ManageAdsGame advances its
            // video index just as after a failed load.
            DEBUG.LogError("Unity : Video failed to show");
            if (onUnityAds != null)
            {
                onUnityAds.UnityVideoLoadFailed();
            }
        }
    }

    public delegate void StartAfterDelay(int timeDelay);

    public IEnumerator DelayForSeconds(int timeDelay, StartAfterDelay startAfterDelay)
    {
        // WaitForSeconds counts scaled game time, so a time scale of zero holds the check back.
        yield return new WaitForSeconds(timeDelay);
        startAfterDelay.Invoke(timeDelay);
    }

    public void HandleStartAfterDelay(int timeDelay, string placementId)
    {
        DEBUG.Log("HandleStartAfterDelay timeDelay = " + timeDelay);
        if (Advertisement.IsReady(placementId))
        {
            if (onUnityAds != null)
            {
                onUnityAds.UnityVideoLoaded();
            }
            DEBUG.Log("Unity : Video loaded");
        }
        else
        {
            if (onUnityAds != null)
            {
                onUnityAds.UnityVideoLoadFailed();
            }
        }
    }
}
