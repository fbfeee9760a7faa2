/*
 * Callbacks AdMobAds raises for banner, interstitial and rewarded video results.
 */
namespace MyLibs
{
    /// <summary>
    /// AdMobAds' outcomes.
    /// </summary>
    public interface IOnAdMobAds
    {
        /// <summary>
        /// Banners report only a failed load; a successful banner load has no callback.
        /// </summary>
        void AdMobOnAdFailedToLoadBanner();
        void AdMobOnAdLoadedInterstitial();
        void AdMobOnAdFailedToLoadInterstitial();
        void AdMobOnAdClosedInterstitial();
        void AdMobVideoLoaded();
        void AdMobVideoLoadFailed();
        void AdMobVideoFinished(bool isReward);
    }
}
