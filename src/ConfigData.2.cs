using UnityEngine;
using Script.Customize;

[CreateAssetMenu(menuName = "ConfigData", fileName = "ConfigData")]
public class ConfigData : ScriptableObject
{
    const string path = "Database/ConfigData";

    private static ConfigData instance;
    /// <summary>
    /// Lazily loaded from Resources; null if the asset is missing, which makes Database seeding
    /// throw.
    /// </summary>
    public static ConfigData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = Resources.Load<ConfigData>(path);
            }
            return instance;
        }
    }

    /// <summary>
    /// First-run defaults only. Live state is read from PlayerPrefs after seeding.
    /// </summary>
    public StarBallData[] StarBallDatas;
    public MissionBallData[] MissionBallDatas;
    public VideoBallData[] VideoBallDatas;
    public ChallengeBallData[] ChallengeBallData;
}
