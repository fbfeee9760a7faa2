using UnityEngine;

[CreateAssetMenu(fileName = "GameConfig", menuName = "GameConfig")]
public class GameConfig : ScriptableObject
{
    private const string path = "Database/GameConfig";
    private static GameConfig instance;

    /// <summary>
    /// Seconds between free gifts.
    /// </summary>
    public int TimeToGetFreeGift;
    /// <summary>
    /// Seconds before the game over video button shows again.
    /// </summary>
    public int TimeToShowVideoAds;
    /// <summary>
    /// Seconds before the daily challenge comes back.
    /// </summary>
    public int TimeToActiveChallengeDaily;
    public int STAR_VIDEO_FREE_GIFT;
    public int STAR_VIDEO_REWARDED;
    /// <summary>
    /// Chance in percent that a hoop carries a star.
    /// </summary>
    public int starPercent;
    /// <summary>
    /// Opens every ball at start.
    /// </summary>
    public bool TestMode;

    public static GameConfig Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<GameConfig>(path);
            }
            return instance;
        }
    }
}
