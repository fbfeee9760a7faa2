using UnityEngine;

/// <summary>
/// Key for publish game, you need use real network to get money
/// </summary>
public class ConfigKeyAds : MonoBehaviour
{
    /// <summary>
    /// The Header and Space attributes only group the fields in the Inspector and change no values.
    /// </summary>
    [Header("AdMob Android")]
    // Key for AdMob Android Banner
    public string KEY_ADMOB_ANDROID_BANNER = string.Empty;

    // Key for AdMob Android InterStitial
    public string KEY_ADMOB_ANDROID_INTERSTITIAL = string.Empty;

    // Key for AdMob Android Advanced
    public string KEY_ADMOB_ANDROID_ADVANCED = string.Empty;

    // Key for AdMob Android Video Reward
    public string KEY_ADMOB_ANDROID_VIDEO_REWARDED = string.Empty;

    [Space]
    [Header("AdMob IOS")]
    // Key for AdMob IOS Banner
    public string KEY_ADMOB_IOS_BANNER = string.Empty;

    // Key for AdMob IOS InterStitial
    public string KEY_ADMOB_IOS_INTERSTITIAL = string.Empty;

    // Key for AdMob IOS Advanced
    public string KEY_ADMOB_IOS_ADVANCED = string.Empty;

    // Key for AdMob IOS Video Reward
    public string KEY_ADMOB_IOS_VIDEO_REWARDED = string.Empty;

    [Space]
    [Header("Facebook Android")]
    // Key for Facebook Android Banner
    public string KEY_FACEBOOK_ANDROID_BANNER = string.Empty;

    // Key for Facebook Android InterStitial
    public string KEY_FACEBOOK_ANDROID_INTERSTITIAL = string.Empty;

    // Key for Facebook Android Advanced
    public string KEY_FACEBOOK_ANDROID_ADVANCED = string.Empty;

    // Key for Facebook Android Video Reward
    public string KEY_FACEBOOK_ANDROID_VIDEO_REWARDED = string.Empty;

    [Space]
    [Header("Facebook IOS")]
    // Key for Facebook IOS Banner
    public string KEY_FACEBOOK_IOS_BANNER = string.Empty;

    // Key for Facebook IOS InterStitial
    public string KEY_FACEBOOK_IOS_INTERSTITIAL = string.Empty;

    // Key for Facebook IOS Advanced
    public string KEY_FACEBOOK_IOS_ADVANCED = string.Empty;

    // Key for Facebook IOS Video Reward
    public string KEY_FACEBOOK_IOS_VIDEO_REWARDED = string.Empty;
}
