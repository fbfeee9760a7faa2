using UnityEngine;

/// <summary>
/// Key test for AdMob
/// </summary>
public class KeyTestAdMob : MonoBehaviour
{
    /// <summary>
    /// Key test for ad Banner
    /// </summary>
    public static readonly string banner = "ca-app-pub-3940256099942544/6300978111";

    /// <summary>
    /// Key test for ad Interstitial
    /// </summary>
    public static readonly string interstitial = "ca-app-pub-3940256099942544/1033173712";

    /// <summary>
    /// Key test for ad Reward Video
    /// </summary>
    public static readonly string video = "ca-app-pub-3940256099942544/5224354917";

    /// <summary>
    /// Key test for ad Advanced
    /// </summary>
    public static readonly string advanced = "ca-app-pub-3940256099942544/2247696110";

    /// <summary>
    /// Key test for ad NativeExpress
    /// </summary>
    public static readonly string native = "ca-app-pub-3940256099942544/2793859312";
}
